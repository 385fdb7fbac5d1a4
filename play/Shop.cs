using UnityEngine;

/// <summary>
/// The shop: MenuIni's section (x +100), and the same shop as a popup over a level's lose screen or the level preview.
/// Over the shop, the offer (the no-ads goods; ShowOffer opens it 1.5 s after the shop while ads are on) and the free
/// credits (items that give credits for a visit, once, and the rewarded video). Each popup has its own camera, the
/// only one input goes through while it is open (DoNotPropagateInputRays), and a close that removes it.
/// </summary>
public static class Shop
{
	public const string SECTION = "SShop";
	/// <summary>The shop opened over a level's lose screen or the level preview; its close removes it.</summary>
	public const string POPUP = "SShopPopup";
	public const string OFFER = "SShopOffer";
	public const string FREE_CREDITS = "SFreeCredits";

	public static void Register()
	{
		Engine.RegisterScene(SECTION, BuildSection);
		Engine.RegisterScene(POPUP, BuildPopup);
		Engine.RegisterScene(OFFER, BuildOffer);
		Engine.RegisterScene(FREE_CREDITS, BuildFreeCredits);
	}

	static void BuildSection()
	{
		GameObject root = new GameObject(SECTION);
		root.transform.position = new Vector3(100, 0, 0);
		GameObject back = Menus.SectionButton(root, "Back", new Vector3(-12, 8, 0), Menus.MAIN);
		back.AddComponent<BEscape>();
		Build(root, back);
	}

	static void BuildPopup()
	{
		Camera camera;
		GameObject root = GameGui.Popup(POPUP, new Vector3(300, 0, 0), 5, -1, out camera);
		Build(root, GameGui.Close(root, "Close", new Vector3(-12, 8, 0)));
	}

	/// <summary>The shop: a row per credit pack, the wallet, the time to the next free credits, the free credits and the offer.</summary>
	static void Build(GameObject root, GameObject back)
	{
		root.AddComponent<DelayOn>().ObjectToDelay = back;
		root.AddComponent<ShowOffer>().OfferSubScene = OFFER;
		GameObject packs = Prefabs.Child(root, "Packs", Vector3.zero);
		packs.AddComponent<ShopOnAppear>().StartPositionVector_LS = new Vector3(0, -20, 0);
		Rows(root, packs, "Buy", false);
		GameGui.Wallet(root, new Vector3(12, 8, 0));
		GameGui.Text(root, "TimeLeft", new Vector3(12, 6, 0)).gameObject.AddComponent<TimeStampLeft>();
		GameObject free = Prefabs.Child(root, "FreeCreditsButtonManager", new Vector3(0, -8, 0));
		free.AddComponent<FreeCreditsButtonManager>();
		GameObject button = GameGui.Button(free, "FreeCredits", Vector3.zero);
		button.AddComponent<IsFreeItemsEnabled>();
		button.AddComponent<BLoadSubSceneOnUp>().SceneToLoad = FREE_CREDITS;
	}

	/// <summary>Four CurrencyPack rows (drawing, description, price, buy button) that CurrencyPacksManager fills, and its waiting sign.</summary>
	static void Rows(GameObject root, GameObject parent, string buy, bool goods)
	{
		CurrencyPacksManager manager = root.AddComponent<CurrencyPacksManager>();
		manager.Goods = goods;
		manager.Packs = new CurrencyPack[4];
		for (int i = 0; i < manager.Packs.Length; i++) {
			CurrencyPack row = Prefabs.Child(parent, "Pack" + (i + 1), new Vector3(0, 4 - 3 * i, 0)).AddComponent<CurrencyPack>();
			row.Draw = Prefabs.Sprite(Prefabs.Child(row.gameObject, "Draw", new Vector3(-6, 0, 0)), "credits_1.png").gameObject;
			row.Credits = new[] { "credits_1.png", "credits_2.png", "credits_3.png" };
			row.Description = GameGui.Text(row.gameObject, "Description", new Vector3(-2, 0, 0));
			row.Price = GameGui.Text(row.gameObject, "Price", new Vector3(2, 0, 0));
			row.OnPressAction = GameGui.Button(row.gameObject, buy + (i + 1), new Vector3(6, 0, 0)).AddComponent<BuyItemOnPress>();
			manager.Packs[i] = row;
		}
		manager.Waiting = Prefabs.Child(root, "Waiting", new Vector3(0, 0, -5));
		Prefabs.Quad(manager.Waiting, "Waiting");
		manager.Waiting.AddComponent<WaitingAnimation>();
		manager.Waiting.SetActive(false);
	}

	/// <summary>The offer: the no-ads goods of the store, and its close.</summary>
	static void BuildOffer()
	{
		Camera camera;
		GameObject root = GameGui.Popup(OFFER, new Vector3(500, 0, 0), 6, -1, out camera);
		GameGui.Close(root, "OfferClose", new Vector3(-12, 8, 0));
		Rows(root, root, "OfferBuy", true);
	}

	/// <summary>
	/// The free credits: FreeItemsManager places the items not used yet before its camera (MapCameraMovement), at
	/// x -60, 60, ... (two a column), y ±30, z far - 10; the camera stays within x 0 .. the items' width, z -1 .. 0.
	/// </summary>
	static void BuildFreeCredits()
	{
		Camera camera;
		GameObject root = GameGui.Popup(FREE_CREDITS, new Vector3(0, -300, 0), 7, -1, out camera);
		camera.transform.localPosition = Vector3.zero;
		camera.orthographicSize = 40f;
		camera.farClipPlane = 20f;
		FreeItemsManager manager = root.AddComponent<FreeItemsManager>();
		manager.CameraMovement = camera.gameObject.AddComponent<MapCameraMovement>();
		manager.AllFreeItems = new[] {
			FreeItemPrefab("Visit", "visit_studio", 200, "http://studio.example/index.php/en/games/germbusters", false),
			FreeItemPrefab("Video", "vungle_video", 100, null, true),
		};
		manager.Slider = Prefabs.Child(root, "Slider", new Vector3(0, 0, 9.5f));
		Prefabs.Quad(manager.Slider, "Slider");
		manager.NoItemsText = GameGui.Text(root, "NoItems", new Vector3(0, 0, 10), "NO ITEMS").gameObject;
		GameGui.Close(root, "FreeCreditsClose", new Vector3(0, 35, 10));
	}

	/// <summary>A free item's prefab: a visit of its URL, or the rewarded video when it has none.</summary>
	static FreeItem FreeItemPrefab(string name, string id, int credits, string url, bool reusable)
	{
		GameObject go = new GameObject(name);
		go.transform.localScale = new Vector3(20, 20, 1);
		Prefabs.Quad(go, name);
		go.AddComponent<BoxCollider>();
		FreeItem item = go.AddComponent<FreeItem>();
		item.ItemID = id;
		item.Credits = credits;
		item.Url = url;
		item.IsReusable = reusable;
		CurrencyFree currency = go.AddComponent<CurrencyFree>();
		currency.freeItem = item;
		currency.Description = GameGui.Text(go, "Description", new Vector3(0, -0.7f, 0));
		if (url != null)
			go.AddComponent<BFreeCreditsForVisit>().Item = item;
		else
			go.AddComponent<BPlayVungle>().Item = item;
		Engine.Prefab(go);
		return item;
	}
}
