/*
 * Builds the level map and its three pop-ups in code, registered with Engine by scene name.
 * BuildKing turns each ship into a prefab through Ship, hands them to ShipPrefabsServer, and wires
 * the lift, ship viewer, last-played focus, floor background and map camera to each other by
 * field. The back, wallet, lift and map on/off buttons are children of the map camera, so they
 * move with it as it pans. The preview, lift and rate pop-ups are rooted through Popup.
 */
using P8Core.P8Event;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// The level map SKing, seen from above (the maps lie on the x-z floor): the ship of the current floor with a button
/// per map, Soot and the lift, and on the map camera the back, wallet, map on/off and lift buttons. Its sub-scenes:
/// the level preview, the lift's floor selector and the rate prompt.
/// </summary>
public static class LevelMap
{
	public const string PREVIEW = "SLevelPreview";
	public const string LIFT = "SLift";
	public const string RATE = "SRate";

	public static void Register()
	{
		Engine.RegisterScene(Menus.KING, BuildKing);
		Engine.RegisterScene(PREVIEW, BuildPreview);
		Engine.RegisterScene(LIFT, BuildLift);
		Engine.RegisterScene(RATE, BuildRate);
	}

	/// <summary>A ship prefab: its map, name and a level button for each of its maps (map_SNN), joined by the milky way.</summary>
	static GameObject Ship(int ship, int maps)
	{
		// The ship's map quad and name are set at x 9, the middle of the button row for ten maps.
		GameObject go = new GameObject("Ship" + ship);
		Prefabs.Quad(Prefabs.Child(go, "ShipMap2D", new Vector3(9, -0.5f, 2)), "ShipMap2D");
		GameGui.Text(go, "WorldText", new Vector3(9, 0, 6), "SHIP " + ship);
		GameObject levels = Prefabs.Child(go, "LevelButtons", Vector3.zero);
		MilkyWay way = go.AddComponent<MilkyWay>();
		GameObject line = new GameObject("MilkyWayLine");
		way.LineRenderer = line.AddComponent<LineRenderer>();
		Engine.Prefab(line);
		way.ButtonsTransform = new Transform[maps];
		for (int i = 0; i < maps; i++) {
			// Buttons run along x, 2 units apart at z 2: with 10 maps, x goes from 0 to 18.
			GameObject button = Prefabs.Child(levels, "Level", new Vector3(2 * i, 0, 2));
			Prefabs.Sprite(button, "Button_Square_Blue.png");
			// The map name joins MAP_STRING, the ship number and the index padded to two digits:
			// ship 1, i = 3 gives MAP_STRING + "103", while the label shows 4.
			button.AddComponent<LoadPreviewMap>().MapToLoad = GLOBALS.MAP_STRING + ship + i.ToString("00");
			LoadInfoToLevelButton info = button.AddComponent<LoadInfoToLevelButton>();
			info.MedalDisplay = Prefabs.Child(button, "Medal", new Vector3(0, 0.6f, 0));
			Prefabs.Quad(info.MedalDisplay, "Medal");
			info.SealDisplay = Prefabs.Child(button, "Seal", new Vector3(0.4f, -0.4f, 0));
			info.Gold = Prefabs.Material("medal_gold");
			info.Silver = Prefabs.Material("medal_silver");
			info.Bronze = Prefabs.Material("medal_bronze");
			LockUnlockButtonLevel state = button.AddComponent<LockUnlockButtonLevel>();
			state.Info = GameGui.Text(button, "Info", Vector3.zero, (i + 1).ToString()).gameObject;
			state.MedalLockText = GameGui.Text(button, "MedalLock", Vector3.zero);
			state.MedalLock = state.MedalLockText.gameObject;
			button.AddComponent<P8Core.P8GUI.P8Button>();
			button.AddComponent<BoxCollider>();
			// ButtonsTransform has one slot per map, filled in button order.
			way.ButtonsTransform[i] = button.transform;
		}
		return Engine.Prefab(go);
	}

	static void BuildKing()
	{
		GameObject root = new GameObject(Menus.KING);
		Prefabs.Child(root, "TimeServer", Vector3.zero).AddComponent<TimeServer>();
		Prefabs.Particles(Prefabs.Child(root, "ParticlesServer", Vector3.zero));
		ShipPrefabsServer ships = Prefabs.Child(root, "ShipPrefabsServer", Vector3.zero).AddComponent<ShipPrefabsServer>();
		// Two ships are built, matching the MaxFloor of 2 set in BuildLift.
		ships.Ship1 = Ship(1, 10);
		ships.Ship2 = Ship(2, 3);

		// The camera looks down from y 20 onto the x-z floor with a half-height of 10.
		Camera camera = Prefabs.TopCamera(root, "MapCamera", new Vector3(0, 20, 0), 10f);
		GameObject cam = camera.gameObject;
		MapCameraMovement movement = cam.AddComponent<MapCameraMovement>();
		movement.m_MoveSpeed = 20f;
		movement.m_MapSize = new Vector2(18, 10);
		movement.m_MoveLimit = new Vector2(2, 2);
		movement.RestrictAxis_Y = true;
		GameObject background = Prefabs.Child(root, "Background", new Vector3(9, -1, 0));
		// A flat 60 by 40 collider, 0.1 thick, lies just under the maps; its SliderPropagator
		// lists the camera object among its targets.
		background.AddComponent<BoxCollider>().size = new Vector3(60, 0.1f, 40);
		background.AddComponent<SliderPropagator>().TargetsToPropagate.Add(cam);

		ViewerMap viewer = Prefabs.Child(root, "ShipViewer", Vector3.zero).AddComponent<ViewerMap>();
		// The viewer grows ships from half size in x and z to full size; y stays 1.
		viewer.StartScale = new Vector3(0.5f, 1, 0.5f);
		viewer.EndScale = Vector3.one;
		viewer.ShipParentTransform = Prefabs.Child(root, "Ships", Vector3.zero).transform;
		LastPlayedFocus focus = Prefabs.Child(root, "LastPlayedFocus", Vector3.zero).AddComponent<LastPlayedFocus>();
		GameObject target = new GameObject("Target");
		Prefabs.Quad(target, "Target");
		focus.TargetIconPrefab = Engine.Prefab(target);
		focus.SwitchFloor = Prefabs.Child(root, "SwitchFloor", new Vector3(-4, 0, -2));
		focus.ModVector = new Vector3(0, 1, 1);
		viewer.IconFocus = focus;

		GameObject floors = Prefabs.Child(root, "Floors", new Vector3(9, -2, 0));
		Prefabs.Quad(floors, "Floors");
		GameObject liftButton = GameGui.Button(cam, "LiftButton", new Vector3(-14, -8, 10));
		liftButton.AddComponent<BLoadSubSceneOnUp>().SceneToLoad = LIFT;
		LiftDoor lift = Prefabs.Child(root, "Lift", new Vector3(-4, 0, -4)).AddComponent<LiftDoor>();
		Prefabs.Quad(lift.gameObject, "Lift");
		// The lift's end spot is its own placement at z -4; StartPosition is 20 units below it
		// along z and UpperPosition 20 above.
		lift.EndPosition = new Vector3(-4, 0, -4);
		lift.UpperPosition = new Vector3(-4, 0, 16);
		lift.StartPosition = new Vector3(-4, 0, -24);
		lift.StartScale = Vector3.one;
		lift.EndScale = new Vector3(1.5f, 1, 1.5f);
		lift.LeftPositionX = -4;
		// Soot and its icon stand level with the lift at z -4, 8 units to its right; Soot is
		// raised 0.5 on y.
		lift.Soot = Prefabs.Child(root, "Soot", new Vector3(4, 0.5f, -4));
		Prefabs.Sprite(lift.Soot, "soot_quiet_front.png");
		lift.Icon = Prefabs.Child(root, "Icon", new Vector3(4, 0, -4));
		lift.LiftButton = liftButton;
		lift.ViewerMap = viewer;
		lift.MapCamera = camera;
		lift.Background = floors.AddComponent<BackgroundByFloor>();
		lift.Background.FloorHeight = 10;
		// This closes the loop: the lift holds the viewer, the viewer holds the focus, and the
		// focus holds the lift.
		focus.LiftDoor = lift;

		// Built by hand rather than with Button, keeping the 2 by 2 scale but using a sprite so
		// BMapShipsOnOff can switch between ship_on and ship_off.
		GameObject onOff = Prefabs.Child(cam, "MapOnOff", new Vector3(14, -8, 10));
		onOff.transform.localScale = new Vector3(2, 2, 1);
		Prefabs.Sprite(onOff, "ship_on.png");
		onOff.AddComponent<BoxCollider>();
		BMapShipsOnOff mapOnOff = onOff.AddComponent<BMapShipsOnOff>();
		mapOnOff.ViewerMapComp = viewer;
		mapOnOff.On = "ship_on.png";
		mapOnOff.Off = "ship_off.png";

		root.AddComponent<ShowPicAlert>().AlertScene = Gallery.PIC_ALERT;
		RatingServer rating = root.AddComponent<RatingServer>();
		rating.RATING_SCENE = RATE;
		// The rate prompt is set to trigger on coming back from the game scene.
		rating.ENABLE_ON_COMING_FROM_SCENE = Scenes.GAME;
		root.AddComponent<StartNotifications>();
		root.AddComponent<SaveConfigOnStart>();
		GameGui.Wallet(cam, new Vector3(14, 8, 10));
		GameObject back = GameGui.Button(cam, "Back", new Vector3(-14, 8, 10));
		// Back returns to MenuIni, and BEscape gives it the Escape key too.
		back.AddComponent<BGoBackOnUp>().SceneToLoad = Menus.MENU;
		back.AddComponent<BEscape>();
	}

	/// <summary>A sub-scene over the map: its own camera, the only one taking input while it is open.</summary>
	static GameObject Popup(string scene)
	{
		Camera camera;
		// Every map pop-up is rooted at the origin, with depth 2 and a mask holding only the UI
		// layer.
		return GameGui.Popup(scene, Vector3.zero, 2f, 1 << LayerMask.NameToLayer("UI"), out camera);
	}

	/// <summary>The chosen map: its mission, saved record, medal and star, and Play (or, short of credits, the shop).</summary>
	static void BuildPreview()
	{
		GameObject root = Popup(PREVIEW);
		GameObject panel = Prefabs.Child(root, "Info", Vector3.zero);
		GetStoredMapInfo info = panel.AddComponent<GetStoredMapInfo>();
		// The panel starts 20 units down, twice the pop-up camera's half-height of 10, and slides
		// to the root.
		info.StartPos = new Vector3(0, -20, 0);
		info.EndPos = Vector3.zero;
		info.MapName = GameGui.Text(panel, "MapName", new Vector3(0, 7, 0));
		info.Record = GameGui.Text(panel, "Record", new Vector3(3, 2, 0));
		info.Medal = Prefabs.Sprite(Prefabs.Child(panel, "Medal", new Vector3(-4, 2, 0)), "medal_gold.png").gameObject;
		info.Gold = "medal_gold.png";
		info.Silver = "medal_silver.png";
		info.Bronze = "medal_bronze.png";
		info.Star = Prefabs.Child(panel, "Star", new Vector3(-4, -1, 0));
		Prefabs.Quad(info.Star, "Star");
		info.MedalRays = Prefabs.Child(panel, "MedalRays", new Vector3(-4, 2, 1)).AddComponent<RotatingRaysOnMedal>();
		info.MedalRays.RotatingRays = Prefabs.Child(info.MedalRays.gameObject, "Rays", Vector3.zero);
		Prefabs.Quad(info.MedalRays.RotatingRays, "Rays");
		info.MedalRays.Gold = Prefabs.Material("rays_gold");
		info.MedalRays.Silver = Prefabs.Material("rays_silver");
		info.MedalRays.Bronze = Prefabs.Material("rays_bronze");
		info.PlayButton = GameGui.Button(panel, "PlayButton", new Vector3(0, -6, 0));
		info.PlayButton.AddComponent<LoadMap>();
		info.ShopButton = GameGui.Button(panel, "ShopButton", new Vector3(4, -6, 0));
		info.ShopButton.AddComponent<BLoadSubSceneOnUp>().SceneToLoad = Shop.POPUP;
		info.NoCreditsWindow = GameGui.Text(panel, "NoCredits", new Vector3(0, -3, 0), "NO CREDITS").gameObject;
		// The no-credits notice starts hidden.
		info.NoCreditsWindow.SetActive(false);
		TextMesh mission = GameGui.Text(panel, "Mission", new Vector3(0, 5, 0));
		mission.gameObject.AddComponent<GetMapName>().Mission = mission;
		GameGui.Close(panel, "Close", new Vector3(8, 7, 0));
	}

	/// <summary>The lift's floor selector: up and down through the floors whose first map is open.</summary>
	static void BuildLift()
	{
		GameObject root = Popup(LIFT);
		ShipSelectionManaging manager = root.AddComponent<ShipSelectionManaging>();
		manager.FloorNumber = GameGui.Text(root, "Floor", Vector3.zero);
		manager.NumberInter = manager.FloorNumber.gameObject.AddComponent<Intermittent>();
		manager.NumberInter.enabled = false;
		manager.CActual = Color.white;
		manager.COther = Color.green;
		// MaxFloor 2 matches the two ships BuildKing builds.
		manager.MaxFloor = 2;
		manager.BUpObj = GameGui.Button(root, "Up", new Vector3(0, 3, 0));
		manager.BDownObj = GameGui.Button(root, "Down", new Vector3(0, -3, 0));
		LoadShip up = manager.BUpObj.AddComponent<LoadShip>();
		up.Manager = manager;
		up.Upping = true;
		// Down gets a LoadShip with Upping left at its default; only Up sets it true.
		manager.BDownObj.AddComponent<LoadShip>().Manager = manager;
		GameGui.Close(root, "Close", new Vector3(4, 6, 0));
	}

	/// <summary>The rate prompt: five stars; more than three open the store's review page.</summary>
	static void BuildRate()
	{
		RatingManager manager = Popup(RATE).AddComponent<RatingManager>();
		manager.MStarOn = Prefabs.Material("star_on");
		manager.MStarOff = Prefabs.Material("star_off");
		// The loop fills the Stars array already held by RatingManager. For five stars, x runs -6,
		// -3, 0, 3, 6, and each star carries its count from 1 to 5.
		for (int i = 0; i < manager.Stars.Length; i++) {
			manager.Stars[i] = GameGui.Button(manager.gameObject, "Star" + (i + 1), new Vector3(3 * i - 6, 0, 0));
			RatingStar star = manager.Stars[i].AddComponent<RatingStar>();
			star.Manager = manager;
			star.Stars = i + 1;
		}
	}
}
