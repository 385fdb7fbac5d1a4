using System;
using System.IO;
using System.Linq;
using P8Core.P8Input;
using SoomlaCode;
using UnityEngine;
using Xunit;

// The credit shop of the mobile game: ItemShopServer's MobileShop over SoomlaPurchaseServe and the billing stand-in,
// and a CurrencyPack row per pack whose buy button (BuyItemOnPress) is tapped through InputServer.
// The stand-in's balances are static (one process), so the tests compare balances before and after.
[Collection("Engine")]
public class ShopTests : IDisposable
{
	readonly RuntimePlatform _platform = Application.platform;
	readonly StringWriter _log = new StringWriter();
	readonly CurrencyPack[] _rows = new CurrencyPack[4];
	int _finished, _errors, _cantPurchase;

	static Mesh Quad()
	{
		Mesh m = new Mesh();
		m.vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1) };
		m.uv = new Vector2[4];
		return m;
	}

	/// <summary>A row of the credit shop: price, description, the credits drawing and its buy button.</summary>
	static CurrencyPack Row(int i)
	{
		CurrencyPack row = new GameObject("Pack" + i).AddComponent<CurrencyPack>();
		row.Price = new GameObject("Price").AddComponent<TextMesh>();
		row.Description = new GameObject("Description").AddComponent<TextMesh>();
		row.Draw = new GameObject("Draw");
		row.Draw.AddComponent<MeshFilter>().sharedMesh = Quad();
		row.Draw.AddComponent<MeshRenderer>();
		SpriteComponent sprite = row.Draw.AddComponent<SpriteComponent>();
		sprite.m_folderSpriteSheet = "Sprites";
		sprite.m_spriteSheetInfoName = "atlas.json";
		row.Credits = new[] { "credits_1.png", "credits_2.png", "credits_3.png" };
		GameObject buy = new GameObject("Buy" + i);
		buy.transform.position = new Vector3(2 * i - 3, 0, 0);
		buy.AddComponent<BoxCollider>();
		row.OnPressAction = buy.AddComponent<BuyItemOnPress>();
		return row;
	}

	public ShopTests()
	{
		Engine.Reset();
		Engine.Output = _log;
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid() + ".txt");
		Application.platform = RuntimePlatform.Android;
		Engine.RegisterScene("TShop", () => {
			new GameObject("Input").AddComponent<InputServer>();
			Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
			camera.orthographic = true;
			camera.transform.position = new Vector3(0, 0, -10);
			camera.tag = "MainCamera";
			new GameObject("ConfigServer").AddComponent<ConfigServer>();
			new GameObject("ItemShopServer").AddComponent<ItemShopServer>();
			for (int i = 0; i < _rows.Length; i++) _rows[i] = Row(i);
		});
		Engine.LoadNow("TShop");
		Engine.Step(Play.Step);
		CurrencyPackInfo[] packs = Shop.GetCurrencyPackInfo();
		for (int i = 0; i < _rows.Length; i++) _rows[i].mSetPack(packs[i]);
		Shop.OnFinishTransaction += () => _finished++;
		Shop.OnError += () => _errors++;
		Shop.OnCantPurchase += () => _cantPurchase++;
	}

	public void Dispose()
	{
		Application.platform = _platform;
		Engine.Reset();
		Engine.Output = Console.Out;
		File.Delete(PlayerPrefs.FilePath);
	}

	static IShop Shop { get { return ItemShopServer.SINGLETON.Shop; } }

	static bool NoAds { get { return ConfigServer.SINGLETON.PersistentBoard.SureGetBool(GLOBALS.NO_ADS); } }

	[Fact]
	public void CreditRowsShowShopAssetsPacks()
	{
		Assert.IsType<MobileShop<SoomlaPurchaseServe>>(Shop);
		Assert.Equal(new[] { ShopAssets.SOOT_15000_PACK_PRODUCT_ID, ShopAssets.SOOT_50000_PACK_PRODUCT_ID, ShopAssets.SOOT_200000_PACK_PRODUCT_ID, ShopAssets.SOOT_500000_PACK_PRODUCT_ID },
			_rows.Select(r => r.OnPressAction.ItemID));
		Assert.Equal(new[] { "credits_1.png", "credits_2.png", "credits_3.png", "credits_3.png" },
			_rows.Select(r => r.Draw.GetComponent<SpriteComponent>().CurrentFrame));
		Assert.Equal("+200,000", _rows[2].Description.text);
		Assert.Equal(1.99.ToString(), _rows[1].Price.text);   // no app store price came: the catalogue price
	}

	[Fact]
	public void UnpaidPurchaseLeavesTheBalanceAndRaisesTheShopsFailure()
	{
		int before = Shop.GetCurrencyBalance();

		Assert.True(Play.Tap("Buy0"));

		Assert.Equal(before, Shop.GetCurrencyBalance());
		Assert.False(Shop.InTransaction);
		Assert.Equal(1, _errors);     // the billing stand-in fails the purchase: the shop's OnError
		Assert.Equal(0, _finished);
		Assert.DoesNotContain("[Flurry] " + FLURRY_EVENTS.PLAYER_BUY_ITEM, _log.ToString());
		Assert.False(NoAds);
	}

	[Fact]
	public void PaidPurchaseDeliversThePackLogsTheBuyAndTurnsAdsOff()
	{
		int before = Shop.GetCurrencyBalance();
		Soomla.Store.SoomlaStore.CompleteNextPurchaseForTest();

		Assert.True(Play.Tap("Buy1"));

		Assert.Equal(before + 50000, Shop.GetCurrencyBalance());
		Assert.Contains("[Flurry] " + FLURRY_EVENTS.PLAYER_BUY_ITEM + " {" + FLURR_EVENTS_PARAMETERS.ITEM_ID + "=" + ShopAssets.SOOT_50000_PACK_PRODUCT_ID + "}", _log.ToString());
		Assert.Equal(1, _finished);
		Assert.True(NoAds);
	}

	[Fact]
	public void NoAdsPackGivesItsCreditsOnceAndIsThenRefused()
	{
		int before = Shop.GetCurrencyBalance();
		Soomla.Store.SoomlaStore.CompleteNextPurchaseForTest();

		Shop.BuyCurrencyPack(ShopAssets.SOOT_NOADS_15000_PACK_PRODUCT_ID);
		Assert.Equal(before + 15000, Shop.GetCurrencyBalance());

		Shop.BuyCurrencyPack(ShopAssets.SOOT_NOADS_15000_PACK_PRODUCT_ID);
		Assert.Equal(before + 15000, Shop.GetCurrencyBalance());
		Assert.Equal(1, _cantPurchase);
		Assert.False(Shop.InTransaction);
	}
}
