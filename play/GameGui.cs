/*
 * Builds SGame's sub-scenes in code, one static method per scene, each starting from Root so its
 * root is on the UI layer, then hanging children made with Prefabs.Child and wiring the game's
 * components to them by field. Text, Button, Popup, Close, Wallet and EndButtons are the shared
 * pieces that the scene builders here and in LevelMap compose. BuildHud makes the one camera of
 * these scenes, whose culling mask is the root's layer, so anything it shows must be on that
 * layer. The win, lose and alert builders add no camera of their own.
 */
using P8Core;
using P8Core.P8GUI;
using UnityEngine;

/// <summary>
/// SGame's sub-scenes, loaded by name by the game states (Core.AddSubScene): the mission presentation, the in-game
/// GUI, and the win and lose screens. Each lives under one root named after its scene, on the UI layer, seen by the
/// GUI camera of the in-game GUI (which stays loaded under the win and lose screens).
/// </summary>
public static class GameGui
{
	public const string PRESENTATION = "SGamePresentation";
	public const string HUD = "SGameGUI";
	public const string WIN = "SGameWin";
	public const string LOSE = "SGameLose";
	public const string ALERT = "SGUIAlertWindow";
	/// <summary>
	/// Each key serves three purposes in BuildHud's loop: the tutorial object's name, its quad
	/// picture and the KEY_TO_CHECK of its EnableTutorial.
	/// </summary>
	static readonly string[] TUTORIALS = { "SWIPE_TUTORIAL", "STOP_TUTORIAL", "PETSOURCE_TUTORIAL", "SEAL_TUTORIAL", "GAS_TUTORIAL",
		"M_PALL_TUTORIAL", "M_CATCH_TUTORIAL", "M_SURV_TUTORIAL", "M_PEND_TUTORIAL" };

	/// <summary>
	/// A bare new GameObject is on the Default layer, which the HUD camera's mask of 1 &lt;&lt;
	/// root.layer would leave out; setting the UI layer here keeps each scene root inside it.
	/// </summary>
	public static GameObject Root(string scene)
	{
		GameObject root = new GameObject(scene);
		root.layer = LayerMask.NameToLayer("UI");
		return root;
	}

	/// <summary>
	/// The text defaults to empty, so callers that pass none leave the filling to the component
	/// given the mesh. The TextMesh shares its object with the quad, so it can be found again with
	/// GetComponent, as BuildHud does for its countdowns.
	/// </summary>
	public static TextMesh Text(GameObject parent, string name, Vector3 at, string text = "")
	{
		GameObject go = Prefabs.Child(parent, name, at);
		Prefabs.Quad(go, name);
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	public static GameObject Button(GameObject parent, string name, Vector3 at)
	{
		GameObject go = Prefabs.Child(parent, name, at);
		// The 2 by 2 scale applies to the quad and to the BoxCollider added after it; callers add
		// whatever reacts to the press.
		go.transform.localScale = new Vector3(2f, 2f, 1f);
		Prefabs.Quad(go, name);
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>A sub-scene's root at its place, with its own camera, the only one input goes through while it is open.</summary>
	public static GameObject Popup(string scene, Vector3 at, float depth, int cullingMask, out Camera camera)
	{
		GameObject root = Root(scene);
		root.transform.position = at;
		// The camera stands 10 units in front of the root along -z and has a half-height of 10, so
		// it frames a 20-unit-tall area around the root's position. Clearing only depth keeps what
		// lower-depth cameras drew and layers this view over it.
		camera = Prefabs.Child(root, "PopupCamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 10f;
		camera.depth = depth;
		camera.clearFlags = CameraClearFlags.Depth;
		// A mask of -1 draws every layer, as the gallery viewer passes; LevelMap passes only the
		// UI layer's bit.
		camera.cullingMask = cullingMask;
		root.AddComponent<DoNotPropagateInputRays>().CameraIsolated = camera;
		return root;
	}

	/// <summary>A button that removes its sub-scene, also on Escape.</summary>
	public static GameObject Close(GameObject parent, string name, Vector3 at)
	{
		GameObject close = Button(parent, name, at);
		close.AddComponent<BRemoveSubSceneOnUp>();
		close.AddComponent<BEscape>();
		return close;
	}

	/// <summary>The mission shown before the level starts.</summary>
	public static void BuildPresentation()
	{
		GameObject root = Root(PRESENTATION);
		root.AddComponent<AvoidESC>();
		MissionShowing mission = Prefabs.Child(root, "Mission", Vector3.zero).AddComponent<MissionShowing>();
		mission.MissionText = Text(mission.gameObject, "MissionText", Vector3.zero);
		// Timer and Gas are given the same spot under the mission text.
		mission.Timer = Prefabs.Sprite(Prefabs.Child(mission.gameObject, "Timer", new Vector3(0, -3, 0)), "timer_6-6.png").gameObject;
		mission.Gas = Prefabs.Child(mission.gameObject, "Gas", new Vector3(0, -3, 0));
	}

	/// <summary>The in-game GUI: its camera and server, the HUD, and the screen-wide pad that hands swipes to Soot.</summary>
	public static void BuildHud()
	{
		GameObject root = Root(HUD);

		// The HUD camera stands at z -100, in front of the HUD elements at z 0, with depth 1, so
		// it renders after cameras of lower depth. Clearing only depth overlays the HUD on the
		// game view.
		GameObject camGo = Prefabs.Child(root, "GUI Camera", new Vector3(0, 0, -100));
		Camera camera = camGo.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 10f;
		camera.depth = 1f;
		camera.clearFlags = CameraClearFlags.Depth;
		camera.cullingMask = 1 << root.layer;

		GameObject percent = Prefabs.Child(root, "PercentBar", new Vector3(-12, 8.5f, 0));
		PercentCleaned cleaned = percent.AddComponent<PercentCleaned>();
		GameObject bar = Prefabs.Child(percent, "Bar", Vector3.zero);
		Prefabs.Quad(bar, "PercentBar");
		cleaned.PercentBar = bar;
		// Both ends of the bar's texture offset range are set here: 0 at the minimum, 1 at the
		// maximum.
		cleaned.MinPercent = 0f;
		cleaned.Min_TextureOffset = 0f;
		cleaned.Max_TextureOffset = 1f;

		GameObject timer = Prefabs.Child(root, "Timer", new Vector3(0, 8.5f, 0));
		Prefabs.Quad(timer, "Timer");
		TimeCounter counter = timer.AddComponent<TimeCounter>();
		// TimeCounter writes into a TextMesh on the timer object itself, and the Intermittent on
		// that object starts disabled.
		counter.TextMesh = timer.AddComponent<TextMesh>();
		timer.AddComponent<Intermittent>().enabled = false;
		GameObject blades = Prefabs.Child(timer, "Blades", new Vector3(-2, 0, 0));
		Prefabs.Sprite(blades, "timer_6-6.png");
		// The RotatingByTime handed to TimerBladesManager as Speed sits on the same blades object
		// as the manager.
		blades.AddComponent<TimerBladesManager>().Speed = blades.AddComponent<RotatingByTime>();

		// Gasoline takes the timer's spot at (0, 8.5) and starts inactive, so until something
		// activates it only the timer shows there.
		GameObject gasoline = Prefabs.Child(root, "Gasoline", new Vector3(0, 8.5f, 0));
		GameObject gasBar = Prefabs.Child(gasoline, "Bar", Vector3.zero);
		ProgressBarController fuel = gasoline.AddComponent<ProgressBarController>();
		fuel.Bar = gasBar;
		fuel.ProgressBarRenderer = Prefabs.Quad(gasBar, "GasolineBar");
		fuel.MaxSizeBar = 6f;
		fuel.AlertText = Text(gasoline, "AlertText", new Vector3(0, -1.5f, 0)).gameObject;
		// The alert's string comes from the ALERT localization key rather than a literal.
		fuel.AlertText.AddComponent<LocalizedTextMesh>()._key = "ALERT";
		fuel.NoEnergyIcon = Prefabs.Child(gasoline, "NoEnergyIcon", new Vector3(-4, 0, 0));
		Prefabs.Quad(fuel.NoEnergyIcon, "NoEnergyIcon");
		gasoline.SetActive(false);

		GameObject enemies = Prefabs.Child(root, "Enemies", new Vector3(-12, 6.5f, 0));
		GameObject enemyCounter = Prefabs.Child(enemies, "Counter", Vector3.zero);
		EnemyCounter enemyCount = enemyCounter.AddComponent<EnemyCounter>();
		// The icon is not made through Prefabs.Child, so its layer is set here; left on Default,
		// its copies would fall outside the HUD camera's mask.
		GameObject icon = new GameObject("EnemyIcon");
		icon.layer = root.layer;
		Prefabs.Sprite(icon, "thiefpet.png");
		enemyCount.PrefabEnemyIcon = Engine.Prefab(icon);
		enemyCount.IconCapsule = enemyCounter.transform;
		enemyCount.Padding = 1.5f;

		GameObject countdown = Prefabs.Child(root, "Countdown", new Vector3(0, 3, 0));
		CountdownManager countdownManager = countdown.AddComponent<CountdownManager>();
		countdownManager.InitCountTime = 10;
		// Each countdown finds its CountdownText with GetComponent on the object Text built, which
		// already carries the TextMesh.
		countdownManager.CountTimeCondition = Text(countdown, "TimeCountdown", Vector3.zero).gameObject.AddComponent<TenToOneCounter>();
		countdownManager.CountTimeCondition.CountdownText = countdownManager.CountTimeCondition.GetComponent<TextMesh>();
		countdownManager.CountLostPet = Text(countdown, "PetCountdown", Vector3.zero).gameObject.AddComponent<RecoverPetCountdown>();
		countdownManager.CountLostPet.CountdownText = countdownManager.CountLostPet.GetComponent<TextMesh>();

		Wallet(root, new Vector3(12, 8.5f, 0));

		GameObject medal = Prefabs.Child(root, "Medal", new Vector3(8, 8.5f, 0));
		MedalsInGame medals = medal.AddComponent<MedalsInGame>();
		// The display starts on the gold sprite; the three medal sprites are handed over by file
		// name.
		Prefabs.Sprite(medal, "medal_gold.png");
		medals.Gold = "medal_gold.png";
		medals.Silver = "medal_silver.png";
		medals.Bronze = "medal_bronze.png";
		medals.Display = medal;

		TextMesh missionText = Text(root, "Mission", new Vector3(-12, -8.5f, 0));
		missionText.gameObject.AddComponent<SetMissionText>().MissionText = missionText;

		// Pause is kept in a local because every tutorial below receives it as its PauseButton.
		GameObject pause = Button(root, "Pause", new Vector3(15.5f, -8.5f, 0));
		pause.AddComponent<BPause>();
		GameObject mute = Button(root, "Mute", new Vector3(12.5f, -8.5f, 0));
		BMuteSound muteSound = mute.AddComponent<BMuteSound>();
		muteSound.Icon = mute;
		muteSound.VolumeOnIcon = Prefabs.Material("volume_on");
		muteSound.VolumeOffIcon = Prefabs.Material("volume_off");

		ItemBoxManager items = Prefabs.Child(root, "ItemBoxManager", Vector3.zero).AddComponent<ItemBoxManager>();
		items.ShopBox = Button(root, "ShopBox", new Vector3(15.5f, 0, 0));
		ItemShopBox shop = items.ShopBox.AddComponent<ItemShopBox>();
		shop.Icon = Prefabs.Sprite(Prefabs.Child(items.ShopBox, "Icon", Vector3.zero), "item_random.png");
		shop.Price = Text(items.ShopBox, "Price", new Vector3(0, -0.6f, 0));
		items.ItemBox = Button(root, "ItemBox", new Vector3(15.5f, 3, 0));
		items.ItemBox.AddComponent<P8Button>();
		QuestBoxTravellingEffect travel = items.ItemBox.AddComponent<QuestBoxTravellingEffect>();
		// The travelling copy is parented to the root rather than to ItemBox, so ItemBox being
		// inactive does not hide it; it is switched off on its own.
		travel.ItemBoxOnLevelQuestAnimation = Prefabs.Sprite(Prefabs.Child(root, "ItemBoxTravelling", Vector3.zero), "itembox.png").gameObject;
		travel.ItemBoxOnLevelQuestAnimation.SetActive(false);
		items.ItemBox.AddComponent<ItemInventoryBox>().Icon = Prefabs.Sprite(Prefabs.Child(items.ItemBox, "Icon", Vector3.zero), "item_random.png");
		// Both boxes, like the info icon below, start inactive.
		items.ShopBox.SetActive(false);
		items.ItemBox.SetActive(false);

		GameObject info = Prefabs.Child(root, "InfoIcon", new Vector3(-15.5f, -8.5f, 0));
		Prefabs.Quad(info, "InfoIcon");
		info.SetActive(false);
		// The tutorial holder sits at z -1, one unit nearer the HUD camera than the HUD at z 0.
		TutorialManaging tutorials = Prefabs.Child(root, "TutorialManaging", new Vector3(0, -4, -1)).AddComponent<TutorialManaging>();
		tutorials.Tutorials = new GameObject[TUTORIALS.Length];
		for (int i = 0; i < TUTORIALS.Length; i++) {
			GameObject tutorial = tutorials.Tutorials[i] = Prefabs.Child(tutorials.gameObject, TUTORIALS[i], Vector3.zero);
			Prefabs.Quad(tutorial, TUTORIALS[i]);
			tutorial.AddComponent<EnableTutorial>().KEY_TO_CHECK = TUTORIALS[i];
			// Each tutorial gets the pause button, the mission text object and the info icon,
			// shared by all nine.
			ActiveStateOnScreenTouch touch = tutorial.AddComponent<ActiveStateOnScreenTouch>();
			touch.GameObject = tutorial;
			touch.PauseButton = pause;
			touch.MissionCapsule = missionText.gameObject;
			touch.InfoIcon = info;
		}
		// These two are built outside the TUTORIALS array with EnableTutorialWithButton, and
		// SHOP_TUTORIAL alone has WaitForFirstTutorial set.
		foreach (string key in new[] { "ITEM_TUTORIAL", "SHOP_TUTORIAL" }) {
			EnableTutorialWithButton withButton = Prefabs.Child(tutorials.gameObject, key, Vector3.zero).AddComponent<EnableTutorialWithButton>();
			withButton.KEY_TO_CHECK = key;
			withButton.WaitForFirstTutorial = key == "SHOP_TUTORIAL";
			withButton.Capsule = Prefabs.Child(withButton.gameObject, "Capsule", new Vector3(12, 4, 0));
			Prefabs.Quad(withButton.Capsule, key);
		}

		// The server receives the HUD groups built above by reference, so it must come after them.
		GUIGameServer server = Prefabs.Child(root, "GUIGameServer", Vector3.zero).AddComponent<GUIGameServer>();
		server.GUICamera = camera;
		server.GUIPercentBar = percent;
		server.GUITimer = timer;
		server.GUIGasoline = gasoline;
		server.GUIEnemies = enemies;
		server.GUICountdown = countdown;

		// The pad lies at z 50, behind the HUD elements at z 0 as seen from the camera at z -100.
		// Its 40 by 22 collider covers the 20-unit-high view for aspect ratios up to 2:1, since
		// the visible width is 20 times the aspect.
		GameObject pad = Prefabs.Child(root, "SwipePad", new Vector3(0, 0, 50));
		pad.AddComponent<BoxCollider>().size = new Vector3(40, 22, 1);
		pad.AddComponent<SliderPropagator>();
		pad.AddComponent<SliderPlugAvatar>();
	}

	public static Wallet Wallet(GameObject root, Vector3 at)
	{
		// Returned so callers can rename it, as the win and lose screens do with Credits.
		GameObject go = Prefabs.Child(root, "Wallet", at);
		Prefabs.Quad(go, "Wallet");
		Wallet wallet = go.AddComponent<Wallet>();
		wallet.MoneyCounter = go.AddComponent<TextMesh>();
		wallet.Positive = Color.green;
		wallet.Negative = Color.red;
		return wallet;
	}

	static void EndButtons(GameObject root, out GameObject reset, out GameObject exit)
	{
		// Reset at x -3 and Exit at x 3, both at y -6 and z -1. The root passed in is the results
		// panel rather than the scene root, so AvoidESC lands on the panel while Escape is taken
		// by Exit through BEscape.
		reset = Button(root, "Reset", new Vector3(-3, -6, -1));
		reset.AddComponent<BResetCurrentLevel>();
		reset.AddComponent<OnPressResetButton>();
		exit = Button(root, "Exit", new Vector3(3, -6, -1));
		exit.AddComponent<BGoContinueEndMission>();
		exit.AddComponent<OnPressExitButton>();
		exit.AddComponent<BEscape>();
		root.AddComponent<AvoidESC>();
	}

	/// <summary>The results of a mission won: time, medal, star, record, the rat's comment, and the credits.</summary>
	public static void BuildWin()
	{
		GameObject root = Root(WIN);
		GameObject results = Prefabs.Child(root, "Results", new Vector3(0, 0, -1));
		MedalCount count = results.AddComponent<MedalCount>();

		count.MedalDisplay = Prefabs.Sprite(Prefabs.Child(results, "Medal", new Vector3(-4, 2, 0)), "medal_gold.png").gameObject;
		count.Gold = "medal_gold.png";
		count.Silver = "medal_silver.png";
		count.Bronze = "medal_bronze.png";
		count.Star = Prefabs.Child(results, "Star", new Vector3(-4, -1, 0));
		// NewRecord and the time group share the spot (3, 2).
		count.NewRecord = Text(results, "NewRecord", new Vector3(3, 2, 0), "NEW RECORD").gameObject;
		count.TimeObject = Prefabs.Child(results, "Time", new Vector3(3, 2, 0));
		count.TimeText = Text(count.TimeObject, "TimeText", Vector3.zero);

		// The rays sit at the medal's x and y but one unit farther along z, behind it from the
		// camera.
		GameObject rays = Prefabs.Child(results, "MedalRays", new Vector3(-4, 2, 1));
		RotatingRaysOnMedal medalRays = rays.AddComponent<RotatingRaysOnMedal>();
		GameObject rotating = Prefabs.Child(rays, "Rays", Vector3.zero);
		Prefabs.Quad(rotating, "Rays");
		medalRays.RotatingRays = rotating;
		medalRays.Gold = Prefabs.Material("rays_gold");
		medalRays.Silver = Prefabs.Material("rays_silver");
		medalRays.Bronze = Prefabs.Material("rays_bronze");
		count.MedalRays = medalRays;

		GameObject codec = Prefabs.Child(results, "RatComment", new Vector3(0, -3, 0));
		RatCommentsAtEnd rat = codec.AddComponent<RatCommentsAtEnd>();
		rat.CommentText = Text(codec, "Comment", Vector3.zero);
		rat.CommentAutoType = rat.CommentText.gameObject.AddComponent<AutoType>();
		rat.Character1 = Prefabs.Sprite(Prefabs.Child(codec, "Rat", new Vector3(-6, 0, 0)), "rat_happy.png").gameObject;
		rat.Tips = new string[10];
		// For i from 0 to 9 this yields the keys TIP_1 to TIP_10.
		for (int i = 0; i < rat.Tips.Length; i++)
			rat.Tips[i] = "TIP_" + (i + 1);
		// The comment comes in from 9 units below its end point; EndPosition equals the (0, -3, 0)
		// where the codec is placed.
		rat.StartPosition = new Vector3(0, -12, 0);
		rat.EndPosition = new Vector3(0, -3, 0);
		count.VideoCodec = codec;

		GameObject reset, exit;
		EndButtons(results, out reset, out exit);
		count.ResetButton = reset;
		count.ExitButton = exit;

		// The wallet is at (12, 6, -1), beside the results, renamed Credits.
		Wallet(root, new Vector3(12, 6, -1)).name = "Credits";
	}

	/// <summary>The mission lost: the credits it costs, and again (when they are enough) or shop.</summary>
	public static void BuildLose()
	{
		GameObject root = Root(LOSE);
		GameObject results = Prefabs.Child(root, "Results", new Vector3(0, 0, -1));
		// PenaltyOnLose takes the Reset and Shop buttons; Exit is not handed to it.
		PenaltyOnLose penalty = results.AddComponent<PenaltyOnLose>();
		GameObject reset, exit;
		EndButtons(results, out reset, out exit);
		penalty.ResetButton = reset;
		// Shop is placed at (-3, -6, -1), the same spot as Reset from EndButtons.
		GameObject shop = Button(results, "Shop", new Vector3(-3, -6, -1));
		shop.AddComponent<BLoadSubSceneOnUp>().SceneToLoad = Shop.POPUP;
		penalty.ShopButton = shop;

		Wallet(root, new Vector3(12, 6, -1)).name = "Credits";
	}

	/// <summary>The item just unlocked (LightBoard NEW_ITEM_ALERT): its icon, name and description; the game waits under it.</summary>
	public static void BuildAlert()
	{
		GameObject root = Root(ALERT);
		root.AddComponent<PauseGame>();
		root.AddComponent<AvoidESC>();
		// The window sits at z -3, in front of the win and lose results at z -1.
		GameObject window = Prefabs.Child(root, "AlertWindow", new Vector3(0, 0, -3));
		AlertShowing alert = window.AddComponent<AlertShowing>();
		alert.Button = Close(window, "Close", new Vector3(0, -5, 0));

		GameObject item = new GameObject("ItemAlert");
		item.layer = root.layer;
		ItemAlertDescriptor descriptor = item.AddComponent<ItemAlertDescriptor>();
		descriptor.Icon = Prefabs.Sprite(Prefabs.Child(item, "Icon", new Vector3(0, 2, 0)), "item_random.png");
		descriptor.NameMesh = Text(item, "Name", new Vector3(0, 0, 0)).gameObject.AddComponent<LocalizedTextMesh>();
		descriptor.DescriptorMesh = Text(item, "Description", new Vector3(0, -2, 0)).gameObject.AddComponent<LocalizedTextMesh>();
		alert.Prefab_AlertItem = Engine.Prefab(item);
		AlertPrefabServer alerts = root.AddComponent<AlertPrefabServer>();
		// Both fields hold the one item object, not the prefab returned to Prefab_AlertItem.
		alerts.soot_item_breaker = alerts.soot_item_compass = item;
	}
}
