using UnityEngine;

/// <summary>The gallery section of MenuIni (x -100), its picture viewer, the new picture's alert and the credits roll.</summary>
public static class Gallery
{
	public const string SECTION = "SGallery";
	public const string CREDITS = "SCredits";
	public const string VIEWER = "SGalleryPic";
	public const string PIC_ALERT = "SPicAlert";

	public static void Register()
	{
		Engine.RegisterScene(SECTION, BuildSection);
	}

	static void BuildSection()
	{
		GameObject root = new GameObject(SECTION);
		root.transform.position = new Vector3(-100, 0, 0);
		Menus.SectionButton(root, "Back", new Vector3(-12, 8, 0), Menus.MAIN).AddComponent<BEscape>();
	}
}
