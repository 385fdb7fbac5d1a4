using UnityEngine;

/// <summary>The gallery section of MenuIni (x -100), its picture viewer, the new picture's alert and the credits roll.</summary>
public static class Gallery
{
	public const string SECTION = "SGallery";
	public const string CREDITS = "SCredits";
	public const string VIEWER = "SGalleryPic";
	public const string PIC_ALERT = "SPicAlert";
	/// <summary>The pictures, as PicPrefabServer and the localization name them: ships, Soot's crew, the enemies.</summary>
	static readonly string[] PICS = { "Ship0", "Ship1", "Ship2", "Ship3", "Ship4", "Soot", "Clint", "Prospero", "Egon", "Thief1", "Thief2", "Thief3", "Shadow", "Rex", "Deleter", "Speedy" };

	public static void Register()
	{
		Engine.RegisterScene(SECTION, BuildSection);
		Engine.RegisterScene(VIEWER, () => BuildViewer(VIEWER));
		Engine.RegisterScene(PIC_ALERT, () => BuildViewer(PIC_ALERT));
		Engine.RegisterScene(CREDITS, BuildCredits);
	}

	/// <summary>GalleryServer's pictures, inspector data of its object: one unlocks every 3 stars.</summary>
	public static void Pics(GalleryServer server)
	{
		server.Pics = new Pic[PICS.Length];
		for (int i = 0; i < PICS.Length; i++) {
			Pic pic = server.Pics[i] = server.gameObject.AddComponent<Pic>();
			pic.PicID = PICS[i];
			pic.StarsToUnlock = 3 * i;
			pic.PicType = i < 5 ? Pic.PicTypes.Ship : i < 9 ? Pic.PicTypes.Ally : Pic.PicTypes.Enemy;
		}
	}

	/// <summary>PicPrefabServer with a picture prefab in each of its fields (it reads them as it wakes).</summary>
	public static PicPrefabServer PicPrefabs(GameObject parent)
	{
		PicPrefabServer server = Prefabs.Child(parent, "PicPrefabServer", Vector3.zero).AddComponent<PicPrefabServer>();
		foreach (string id in PICS) {
			GameObject pic = new GameObject(id);
			Prefabs.Quad(pic, id);
			typeof(PicPrefabServer).GetField(id).SetValue(server, Engine.Prefab(pic));
		}
		return server;
	}

	/// <summary>The pictures' buttons, the statistics, the reset and back to the main section.</summary>
	static void BuildSection()
	{
		GameObject root = new GameObject(SECTION);
		root.transform.position = new Vector3(-100, 0, 0);
		Menus.SectionButton(root, "Back", new Vector3(-12, 8, 0), Menus.MAIN).AddComponent<BEscape>();
		for (int i = 0; i < PICS.Length; i++)
			PicButton(root, PICS[i], new Vector3(-9 + 6 * (i % 4), 5 - 4 * (i / 4), 0));
		ShowingStatistics statistics = root.AddComponent<ShowingStatistics>();
		statistics.StarsText = GameGui.Text(root, "Stars", new Vector3(14, 4, 0));
		statistics.MedalsText = GameGui.Text(root, "Medals", new Vector3(14, 2, 0));
		GameGui.Button(root, "Reset", new Vector3(14, -6, 0)).AddComponent<ResetUserData>();
	}

	/// <summary>A picture's button: its stars while locked; its name, type icon and NEW when unlocked, and then it opens the viewer.</summary>
	static void PicButton(GameObject parent, string pic, Vector3 at)
	{
		GameObject go = Prefabs.Child(parent, pic, at);
		Prefabs.Sprite(go, "gallery_off.png");
		go.AddComponent<BoxCollider>();
		LockUnlockButtonGallery button = go.AddComponent<LockUnlockButtonGallery>();
		button.Pic = pic;
		button.On = "gallery_on.png";
		button.Off = "gallery_off.png";
		button.LockCapsule = Prefabs.Child(go, "Lock", Vector3.zero);
		button.StarsText = GameGui.Text(button.LockCapsule, "StarsToUnlock", Vector3.zero);
		button.UnlockCapsule = Prefabs.Child(go, "Unlock", Vector3.zero);
		button.NameText = GameGui.Text(button.UnlockCapsule, "Name", new Vector3(0, -1, 0));
		button.NewText = GameGui.Text(button.UnlockCapsule, "NEW", new Vector3(0, 1, 0), "NEW").gameObject;
		button.Icon = Prefabs.Sprite(Prefabs.Child(button.UnlockCapsule, "Icon", Vector3.zero), "icon_gal_ship.png").gameObject;
		BLoadSubSceneOnUp open = go.AddComponent<BLoadSubSceneOnUp>();
		open.SceneToLoad = VIEWER;
		button.lockComponents = new Component[0];
		button.unlockComponents = new Component[] { open };
	}

	/// <summary>A picture over the screen, under its own camera that alone takes input: SetPicInfo shows SELECTED_GALLERY_PIC.</summary>
	static void BuildViewer(string name)
	{
		Camera camera;
		GameObject root = GameGui.Popup(name, new Vector3(0, 100, 0), 1f, -1, out camera);
		PicPrefabs(root);
		root.AddComponent<SetPicInfo>().Parent = Prefabs.Child(root, "Picture", Vector3.zero).transform;
		GameGui.Close(root, "Close", new Vector3(12, 8, 0));
	}

	/// <summary>The credits roll: ScriptingCredits shows the 12 sheets in turn and ends on the main menu; a tap shows SkipButton for 2 s, which goes back.</summary>
	static void BuildCredits()
	{
		Camera camera;
		GameObject root = Menus.Scene(CREDITS, out camera);
		ScriptingCredits credits = root.AddComponent<ScriptingCredits>();
		credits.SheetArray = new GameObject[12];
		for (int i = 0; i < credits.SheetArray.Length; i++) {
			GameObject sheet = credits.SheetArray[i] = Prefabs.Child(root, "Sheet" + i, Vector3.zero);
			Prefabs.Quad(sheet, sheet.name);
			TranslateOnEnable translate = sheet.AddComponent<TranslateOnEnable>();
			translate.Time = 5f;
			translate.TranslateVector = new Vector3(0, 2, 0);
			sheet.SetActive(false);
		}
		GameObject skip = Prefabs.Child(root, "Skip", Vector3.zero);
		skip.transform.localScale = new Vector3(40, 20, 1);
		skip.AddComponent<BoxCollider>();
		GameObject button = skip.AddComponent<SkipCredits>().SkipButton = GameGui.Button(root, "SkipButton", new Vector3(12, -8, -1));
		button.AddComponent<BGoBackOnUp>();
		button.SetActive(false);
	}
}
