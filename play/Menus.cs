using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// The game's start and its menus: the logo, MenuIni with its main section SMainMenu (the sections SGallery and
/// SShop are in Gallery.cs and Shop.cs), and the intro SIntro of the first run.
/// </summary>
public static class Menus
{
	public const string LOGO = "SLogo";
	public const string MENU = "MenuIni";
	public const string MAIN = "SMainMenu";
	public const string INTRO = "SIntro";
	public const string KING = "SKing";

	public static void Register()
	{
		Engine.RegisterScene(LOGO, BuildLogo);
		Engine.RegisterScene(MENU, BuildMenu);
		Engine.RegisterScene(MAIN, BuildMain);
		Engine.RegisterScene(INTRO, BuildIntro);
		Gallery.Register();
		Shop.Register();
		LevelMap.Register();
	}

	/// <summary>A scene's root with its clock and a camera at (0, 0, -10) over the menus.</summary>
	public static GameObject Scene(string name, out Camera camera)
	{
		GameObject root = new GameObject(name);
		Prefabs.Child(root, "TimeServer", Vector3.zero).AddComponent<TimeServer>();
		camera = Prefabs.Child(root, "MainCamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
		// The tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 10f;
		return root;
	}

	/// <summary>A slideshow of LogoSceneController going on to a scene.</summary>
	static LogoSceneController Slides(GameObject root, string sceneToGo, params string[] slides)
	{
		LogoSceneController controller = Prefabs.Child(root, "Slides", Vector3.zero).AddComponent<LogoSceneController>();
		controller.SceneToGo = sceneToGo;
		controller.Logos = new LogoSceneController.LogoInfo[slides.Length];
		for (int i = 0; i < slides.Length; i++) {
			GameObject slide = Prefabs.Child(root, slides[i], Vector3.zero);
			// Slides are 16:9. Each one shows for 2 seconds.
			slide.transform.localScale = new Vector3(16, 9, 1);
			Prefabs.Quad(slide, slides[i]);
			controller.Logos[i] = new LogoSceneController.LogoInfo { Time = 2f, Logo = slide };
		}
		return controller;
	}

	/// <summary>The studio's logo (western or Chinese by language, low-quality material when asked), then MenuIni.</summary>
	static void BuildLogo()
	{
		Camera camera;
		GameObject root = Scene(LOGO, out camera);
		LogoSceneController controller = Slides(root, MENU, "Logo");
		// The controller starts disabled. It is handed to LogoChanging through ToEnableArray
		// below.
		controller.enabled = false;
		// Slides made a single slide here, so index 0 is the logo.
		GameObject logo = controller.Logos[0].Logo;
		logo.AddComponent<SharedMaterialByQuality>().LowQualityMaterial = Prefabs.Material("logo_low");
		GameGui.Text(logo, "Tagline", new Vector3(0, -0.4f, 0), "Presents").gameObject.AddComponent<ShowOnLocalization>().Chinese = false;
		LogoChanging changing = root.AddComponent<LogoChanging>();
		changing.Logo = logo;
		changing.WesternLogo = Prefabs.Material("logo_western");
		changing.ChineseLogo = Prefabs.Material("logo_chinese");
		changing.ToEnableArray = new MonoBehaviour[] { controller };
	}

	/// <summary>The menus' host: its camera moves between the sections (SGallery at x -100, SShop at x +100).</summary>
	static void BuildMenu()
	{
		Camera camera;
		GameObject root = Scene(MENU, out camera);
		Prefabs.Particles(Prefabs.Child(root, "ParticlesServer", Vector3.zero));
		root.AddComponent<MainSectionManaging>().MainCamera = camera;
		root.AddComponent<CleanCoreScenesStack>();
		root.AddComponent<OnEscape>();
		root.AddComponent<SaveConfigOnStart>();
	}

	/// <summary>A button switching the main section, with an empty slide.</summary>
	public static GameObject SectionButton(GameObject parent, string name, Vector3 at, string section)
	{
		GameObject button = GameGui.Button(parent, name, at);
		BChangingMainSection changing = button.AddComponent<BChangingMainSection>();
		changing.SceneToLoad = section;
		// These are empty arrays, not null.
		changing.GOArrayRight = new GameObject[0];
		changing.GOArrayLeft = new GameObject[0];
		return button;
	}

	/// <summary>The main section: Play (the ship's take-off, then the level map), the gallery, the shop, rate, credits, mute and the wallet.</summary>
	static void BuildMain()
	{
		GameObject root = new GameObject(MAIN);
		GameObject play = GameGui.Button(root, "PlayButton", Vector3.zero);
		AnimationOnPlay animation = play.AddComponent<AnimationOnPlay>();
		animation.BlackShip = Prefabs.Child(root, "BlackShip", new Vector3(-12, 4, 1));
		animation.SmallShip = Prefabs.Child(root, "SmallShip", new Vector3(-12, -4, 1));
		animation.ISS = Prefabs.Child(root, "ISS", new Vector3(10, 6, 1));
		// The black ship starts where it is spawned and travels 24 units right.
		animation.StartPosBlackShip = new Vector3(-12, 4, 1);
		animation.EndPosBlackShip = new Vector3(12, 4, 1);
		animation.StartPosSmallShip = new Vector3(-12, -4, 1);
		animation.SceneToLoad = KING;
		play.AddComponent<BPlayAnimationMenu>().Script = animation;

		GameObject gallery = SectionButton(root, "GALLERY", new Vector3(-6, -5, 0), Gallery.SECTION);
		gallery.AddComponent<NewPicAlert>().ObjectNEW = GameGui.Text(gallery, "NEW", new Vector3(0, 0.6f, 0), "NEW").gameObject;
		GameObject shop = SectionButton(root, "SHOP", new Vector3(6, -5, 0), Shop.SECTION);
		shop.AddComponent<BLogEventOnShop>();
		GameObject rate = GameGui.Button(root, "RATE", new Vector3(0, -5, 0));
		rate.AddComponent<BGoToRate>();
		MenuButtonsManager manager = root.AddComponent<MenuButtonsManager>();
		manager.PlayButton = play;
		manager.GALLERY = gallery;
		manager.SHOP = shop;
		manager.RATE = rate;

		GameGui.Button(root, "Credits", new Vector3(-12, -8, 0)).AddComponent<BGoOnUp>().SceneToLoad = Gallery.CREDITS;
		root.AddComponent<PrepareSKing>();
		GameObject mute = GameGui.Button(root, "Mute", new Vector3(12, -8, 0));
		BMuteSound muteSound = mute.AddComponent<BMuteSound>();
		muteSound.Icon = mute;
		muteSound.VolumeOnIcon = Prefabs.Material("volume_on");
		muteSound.VolumeOffIcon = Prefabs.Material("volume_off");
		GameGui.Wallet(root, new Vector3(12, 8, 0));
	}

	/// <summary>The first run's intro: a few slides, then the level map.</summary>
	static void BuildIntro()
	{
		Camera camera;
		Slides(Scene(INTRO, out camera), KING, "Intro1", "Intro2", "Intro3");
	}
}
