using P8Core;
using P8Core.P8Input;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code: the GameObjects, the project's components and the inspector values their
/// code reads. Unity keeps these as scene assets, which are not part of the scripts.
/// `play MAP` plays a level: the servers that live from scene to scene are made first, as the game's earlier scenes
/// make them, the LightBoard is left as the level preview leaves it (the chosen map and its saved record), and SGame
/// is loaded; it loads its sub-scenes by name (GameGui.cs).
/// </summary>
public static class Scenes
{
	public const string GAME = "SGame";
	/// <summary>The scene the player loads first (the engine keeps what earlier players in the same process registered).</summary>
	public const string FIRST = GAME;
	public const string DEFAULT_MAP = "map_101";

	public static void Register(string[] args)
	{
		Engine.RegisterScene(GAME, BuildGame);
		Engine.RegisterScene(GameGui.PRESENTATION, GameGui.BuildPresentation);
		Engine.RegisterScene(GameGui.HUD, GameGui.BuildHud);
		Engine.RegisterScene(GameGui.WIN, GameGui.BuildWin);
		Engine.RegisterScene(GameGui.LOSE, GameGui.BuildLose);
		Engine.RegisterScene(GameGui.ALERT, GameGui.BuildAlert);

		PersistentServers();
		ChooseMap(args != null && args.Length > 0 ? args[0] : DEFAULT_MAP);
	}

	/// <summary>The servers kept across scenes (DontDestroyOnLoad), one object each.</summary>
	static void PersistentServers()
	{
		new GameObject("Core").AddComponent<Core>();
		new GameObject("ConfigServer").AddComponent<ConfigServer>();
		new GameObject("InputServer").AddComponent<InputServer>();
		new GameObject("SoundServer").AddComponent<SoundServer>();
		new GameObject("LocalizationServer").AddComponent<LocalizationServer>();
		GameObject quality = new GameObject("QualityServer");
		quality.SetActive(false);
		quality.AddComponent<QualityServer>().SHADOWS = false;
		quality.SetActive(true);
		new GameObject("PlayersServer").AddComponent<PlayersServer>();
		Prefabs.ItemShop(new GameObject("ItemShopServer"));
		new GameObject("LevelServer").AddComponent<LevelServer>();

		// Economy read by the level (Pet, StealPet, PenaltyOnLose, MedalCount, ShowReset); no resource feeds them.
		ConfigBoard board = ConfigServer.SINGLETON.LightBoard;
		board.SetInt("CREDITS_MIN_FOR_PLAYING", 100);
		board.SetInt("CREDITS_ON_LOSE", 100);
		board.SetInt("CREDITS_ON_GET_VACCUM", 50);
		board.SetInt("CREDITS_ON_LOSE_VACCUM", 50);
		board.SetInt("CREDITS_ON_RECOVER_VACCUM", 25);

		// A first-time player gets the starting credits, as the main menu (MenuButtonsManager) gives them.
		bool firstTimePlaying = true;
		ConfigServer.SINGLETON.PersistentBoard.GetBool(GLOBALS.FIRST_TIME_PLAYING, ref firstTimePlaying);
		if (firstTimePlaying) {
			ConfigServer.SINGLETON.PersistentBoard.SetBool(GLOBALS.FIRST_TIME_PLAYING, false);
			PlayerSoot player = PlayersServer.SINGLETON.Player0;
			player.IncreaseWallet(1000 - player.Wallet);
			player.SaveWalletInDB();
		}
	}

	/// <summary>What the level selection and the level preview (GetSavedMapInfo) leave on the LightBoard.</summary>
	static void ChooseMap(string map)
	{
		ConfigBoard board = ConfigServer.SINGLETON.LightBoard;
		board[GLOBALS.CHOSEN_MAP] = map;
		string saved = ConfigServer.SINGLETON.PersistentBoard[map];
		string[] parts = string.IsNullOrEmpty(saved) ? null : saved.Split(new[] { ", " }, System.StringSplitOptions.RemoveEmptyEntries);
		int record = int.MaxValue;
		if (parts != null)
			int.TryParse(parts[1], out record);
		board[GLOBALS.LEVEL_MEDAL] = parts != null ? parts[0] : GLOBALS.MEDAL_NONE;
		board.SetInt(GLOBALS.LEVEL_RECORD, record);
		board.SetBool(GLOBALS.LEVEL_STAR, parts != null && parts[2] == "True");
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

		GameObject cam = Prefabs.Child(root, "GameCamera", Vector3.zero);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 20f, 0f);
		cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		camera.cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
		GameCamera gameCamera = cam.AddComponent<GameCamera>();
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
