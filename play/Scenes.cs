using P8Core;
using P8Core.P8Input;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code: the GameObjects, the project's components and the inspector values their
/// code reads. Unity keeps these as scene assets, which are not part of the scripts.
/// The servers that live from scene to scene are made first, then the first scene is loaded: the logo (Menus.cs),
/// or the scene named by play's argument. SGame loads its sub-scenes by name (GameGui.cs).
/// </summary>
public static class Scenes
{
	public const string GAME = "SGame";

	/// <summary>Registers the scenes, makes the persistent servers, and returns the scene to load first.</summary>
	public static string Register(string[] args)
	{
		Menus.Register();
		Tools.Register(args);
		Engine.RegisterScene(GAME, BuildGame);
		Engine.RegisterScene(GameGui.PRESENTATION, GameGui.BuildPresentation);
		Engine.RegisterScene(GameGui.HUD, GameGui.BuildHud);
		Engine.RegisterScene(GameGui.WIN, GameGui.BuildWin);
		Engine.RegisterScene(GameGui.LOSE, GameGui.BuildLose);
		Engine.RegisterScene(GameGui.ALERT, GameGui.BuildAlert);

		PersistentServers();
		return args != null && args.Length > 0 ? args[0] : Menus.LOGO;
	}

	/// <summary>The servers kept across scenes (DontDestroyOnLoad), one object each.</summary>
	static void PersistentServers()
	{
		new GameObject("Core").AddComponent<Core>();
		new GameObject("ConfigServer").AddComponent<ConfigServer>();
		Prefabs.ItemShop(new GameObject("ItemShopServer"));
		new GameObject("PlayersServer").AddComponent<PlayersServer>();
		new GameObject("LevelServer").AddComponent<LevelServer>();
		new GameObject("InputServer").AddComponent<InputServer>();
		new GameObject("SoundServer").AddComponent<SoundServer>();
		new GameObject("LocalizationServer").AddComponent<LocalizationServer>();
		GameObject quality = new GameObject("QualityServer");
		quality.SetActive(false);
		quality.AddComponent<QualityServer>().SHADOWS = false;
		quality.SetActive(true);
		Gallery.Pics(new GameObject("GalleryServer").AddComponent<GalleryServer>());
		new GameObject("AchivementServer").AddComponent<AchivementServer>();
		new GameObject("TimeStampServer").AddComponent<TimeStampServer>().ScenesWhereNotIncomes.Add(GAME);
	}

	/// <summary>SGame: the level's servers, the grid prefabs, the game camera and the game states, under one root.</summary>
	static void BuildGame()
	{
		GameObject root = new GameObject(GAME);
		Prefabs.Child(root, "TimeServer", Vector3.zero).AddComponent<TimeServer>();
		Prefabs.Particles(Prefabs.Child(root, "ParticlesServer", Vector3.zero));
		Prefabs.Child(root, "GameplayTimeServer", Vector3.zero).AddComponent<GameplayTimeServer>();
		Prefabs.Child(root, "PetSourcesManager", Vector3.zero).AddComponent<PetSourcesManager>().PrefabParticles = "PETSOURCEEXPLOSION";
		Prefabs.Child(root, "AvatarManager", Vector3.zero).AddComponent<AvatarManager>();
		Prefabs.Grid(Prefabs.Child(root, "GridPrefabsServer", Vector3.zero));

		GameCamera gameCamera = Prefabs.TopCamera(root, "GameCamera", new Vector3(0f, 20f, 0f), 5f).gameObject.AddComponent<GameCamera>();
		gameCamera.LimitCols = 5;
		gameCamera.LimitRows = 5;

		// GSMain puts the grid beside it, under the scene's root.
		GameObject gsm = Prefabs.Child(root, "GameStateManager", Vector3.zero);
		GSMain main = gsm.AddComponent<GSMain>();
		GSStart start = gsm.AddComponent<GSStart>();
		GS_Target target = gsm.AddComponent<GS_Target>();
		GS_Win win = gsm.AddComponent<GS_Win>();
		GS_Lose lose = gsm.AddComponent<GS_Lose>();
		GSExit exit = gsm.AddComponent<GSExit>();
		main.NextState = start;
		start.NextState = target;
		start.TimePaused = 2f;
		start.SUBSCENE_PRESENTATION = GameGui.PRESENTATION;
		start.SUBSCENE_WITH_GUI = GameGui.HUD;
		target.WinGameState = win;
		target.LoseGameState = lose;
		win.WinSubScene = GameGui.WIN;
		lose.LoseSubScene = GameGui.LOSE;
		GameStateManager manager = gsm.AddComponent<GameStateManager>();
		manager.EntryPoint = main;
		manager.ExitPoint = exit;
	}
}
