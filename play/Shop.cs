using UnityEngine;

/// <summary>The shop section of MenuIni (x +100) and the shop as a popup.</summary>
public static class Shop
{
	public const string SECTION = "SShop";
	/// <summary>The shop opened over a level's lose screen or the level preview; its close removes it.</summary>
	public const string POPUP = "SShopPopup";

	public static void Register()
	{
		Engine.RegisterScene(SECTION, BuildSection);
	}

	static void BuildSection()
	{
		GameObject root = new GameObject(SECTION);
		root.transform.position = new Vector3(100, 0, 0);
		Menus.SectionButton(root, "Back", new Vector3(-12, 8, 0), Menus.MAIN).AddComponent<BEscape>();
	}
}
