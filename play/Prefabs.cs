/*
 * Builds, in code, the level's prefabs and the blank art they are drawn with. One quad mesh, made
 * on first use, backs every Quad. Sprite lays a SpriteComponent over such a quad, on the atlas
 * text asset, which it loads once and keeps. Grid, ItemShop and Particles each add a server
 * component to the object given, fill its fields with fresh GameObjects wired by the private
 * helpers, and pass those objects to Engine.Prefab. Child and TopCamera also serve the other scene
 * builders.
 */
using System.Collections.Generic;
using P8Core;
using UnityEngine;

/// <summary>
/// The prefabs SGame's servers instantiate (GridPrefabsServer: what the shipped maps name; ParticlesServer: the
/// effects the level plays) and the blank art they are drawn with: a quad with a material, and SpriteComponents on
/// the sprite sheet Sprites/atlas.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// Built once by QuadMesh and shared through sharedMesh, so a change to its vertices reaches
	/// every quad.
	/// </summary>
	static Mesh _quad;
	/// <summary>
	/// Filled on Sprite's first call; if the load yields no TextAsset, it stays null and the next
	/// call loads again.
	/// </summary>
	static TextAsset _atlas;

	static Mesh QuadMesh {
		get {
			if (_quad == null) {
				_quad = new Mesh();
				// A unit square centred on the origin in the XY plane, corners at ±0.5; each uv is
				// its vertex's corner of the texture.
				_quad.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
				_quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) };
				// Two triangles over the square: 0,1,2 is bottom-left, top-right, bottom-right;
				// 1,0,3 is top-right, bottom-left, top-left.
				_quad.triangles = new[] { 0, 1, 2, 1, 0, 3 };
			}
			return _quad;
		}
	}

	public static Material Material(string name)
	{
		// The shader is left null; only the name tells one material from another.
		return new Material((Shader)null) { name = name };
	}

	/// <summary>A blank quad drawn with a material of that name.</summary>
	public static MeshRenderer Quad(GameObject go, string material)
	{
		go.AddComponent<MeshFilter>().sharedMesh = QuadMesh;
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = Material(material);
		return renderer;
	}

	/// <summary>A quad showing a frame of the sprite sheet.</summary>
	public static SpriteComponent Sprite(GameObject go, string frame)
	{
		if (_atlas == null)
			_atlas = Resources.Load("Sprites/atlas") as TextAsset;
		// The material takes the object's name, not the frame's.
		Quad(go, go.name);
		SpriteComponent sprite = go.AddComponent<SpriteComponent>();
		sprite.m_spriteSheetInfo = _atlas;
		sprite.m_folderSpriteSheet = "Sprites";
		sprite.m_spriteSheetInfoName = "atlas.json";
		sprite.m_currentFrame = frame;
		return sprite;
	}

	/// <summary>An orthographic main camera looking down on the board from above, blind to the UI layer.</summary>
	public static Camera TopCamera(GameObject parent, string name, Vector3 localPosition, float size)
	{
		GameObject cam = Child(parent, name, localPosition);
		cam.tag = "MainCamera";
		// A 90° turn about x points the camera's forward along -Y, so it looks straight down on
		// the XZ board from its height.
		cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = size;
		// Every layer but UI; Tools.TopCamera overwrites this mask with a single layer.
		camera.cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
		return camera;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// The child takes its parent's layer, so a camera that culls by layer sees both or
		// neither.
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// The pairs used below: wall and source wall are not ethereal and static; pet, source, portal,
	/// turbo and item box are ethereal and not static; the avatars are neither.
	/// </summary>
	static void Setter(GameObject go, bool ethereal, bool isStatic)
	{
		GridSetter setter = go.AddComponent<GridSetter>();
		setter.IsEthereal = ethereal;
		setter.IsStatic = isStatic;
	}

	/// <summary>GridPrefabsServer and the prefabs of the entities the maps name.</summary>
	public static GridPrefabsServer Grid(GameObject go)
	{
		// Collects what New makes, so the loop at the end turns each into a prefab after all its
		// wiring; children such as the Hologram go along with their parent.
		List<GameObject> assets = new List<GameObject>();
		GridPrefabsServer server = go.AddComponent<GridPrefabsServer>();

		GameObject grid = New("GRID", assets);
		global::Grid gridComponent = grid.AddComponent<global::Grid>();
		MaterialColorTransition shine = grid.AddComponent<MaterialColorTransition>();
		// The transition starts disabled; Grid holds it as its ColorTransition.
		shine.enabled = false;
		gridComponent.ColorTransition = shine;
		server.GRID = grid;

		server.AVATAR = Avatar(New("AVATAR", assets), true);
		server.THIEF = Avatar(New("THIEF", assets), false);
		server.THIEFPET = Avatar(New("THIEFPET", assets), false);
		server.PET = Pet(New("PET", assets));

		GameObject wall = New("WALL", assets);
		Setter(wall, false, true);
		server.WALL = wall;

		GameObject source = New("PET_SOURCE", assets);
		Setter(source, true, false);
		PetSource petSource = source.AddComponent<PetSource>();
		petSource._spriteComponent = Sprite(source, "pet_source_off.png");
		petSource.FrameOn = "pet_source_on.png";
		petSource.FrameOff = "pet_source_off.png";
		server.PET_SOURCE = source;

		GameObject sourceWall = New("PET_SOURCE_WALL", assets);
		Setter(sourceWall, false, true);
		sourceWall.AddComponent<PetSourceWall>().Hologram = Child(sourceWall, "Hologram", Vector3.zero);
		server.PET_SOURCE_WALL = sourceWall;

		GameObject portal = New("PORTAL", assets);
		Setter(portal, true, false);
		portal.AddComponent<Portal>();
		server.PORTAL = portal;

		GameObject turbo = New("TURBO", assets);
		Setter(turbo, true, false);
		turbo.AddComponent<PushOnOver>();
		server.TURBO = turbo;

		GameObject itemBox = New("ITEMBOX", assets);
		Setter(itemBox, true, false);
		Sprite(itemBox, "itembox.png");
		itemBox.AddComponent<ItemBoxOnLevel>();
		server.ITEMBOX = itemBox;

		GameObject tile = New("TILE_METAL", assets);
		TileColor color = tile.AddComponent<TileColor>();
		color._sprite = Sprite(tile, "tile_clean.png");
		color.CLEAN_FRAME = "tile_clean.png";
		color.DIRTY_FRAME = "tile_dirty_1.png";
		color.VERY_DIRTY_FRAME = "tile_dirty_2.png";
		color.SUPER_DIRTY_FRAME = "tile_dirty_3.png";
		color.MEGA_DIRTY_FRAME = "tile_dirty_4.png";
		color.ULTRA_DIRTY_FRAME = "tile_dirty_5.png";
		server.TILE_METAL = tile;
		// The border tile is a bare object, with no components.
		server.TILE_BORDER_METAL = New("TILE_BORDER_METAL", assets);

		foreach (GameObject asset in assets)
			Engine.Prefab(asset);
		return server;
	}

	static GameObject New(string name, List<GameObject> assets)
	{
		GameObject go = new GameObject(name);
		assets.Add(go);
		return go;
	}

	/// <summary>Soot (the player's avatar, moved by swipes) or a thief: a grid mover that steals pets.</summary>
	static GameObject Avatar(GameObject go, bool player)
	{
		Setter(go, false, false);
		GridController controller = go.AddComponent<GridController>();
		controller.TimeToGo = 0.25f;
		Avatar avatar = go.AddComponent<Avatar>();
		PacmanMovement pacman = go.AddComponent<PacmanMovement>();
		// Only Soot gets PlayerDescriptor and the SliderPacman that drives its PacmanMovement;
		// thieves and the thief pet keep the rest.
		if (player) {
			go.AddComponent<PlayerDescriptor>();
			go.AddComponent<SliderPacman>()._pacman = pacman;
		}
		StealPet steal = go.AddComponent<StealPet>();
		steal._avatar = avatar;
		steal._overPetComponent = go.AddComponent<OnOverPet>();
		// When knocked out, movement and stealing are switched off.
		go.AddComponent<Knuckeable>().ToDisableOnKnockedOut = new MonoBehaviour[] { pacman, steal };
		return go;
	}

	/// <summary>The vacuum pet: follows its owner on a rope and cleans the tiles it enters.</summary>
	static GameObject Pet(GameObject go)
	{
		Setter(go, true, false);
		GridController controller = go.AddComponent<GridController>();
		controller.TimeToGo = 0.25f;
		Pet pet = go.AddComponent<Pet>();
		Rope rope = go.AddComponent<Rope>();
		// The rope's LineRenderer sits on the pet itself.
		rope._rope = go.AddComponent<LineRenderer>();
		rope._pet = pet;
		return go;
	}

	/// <summary>ItemShopServer with the items whose power the game holds (set before its Awake pools them).</summary>
	public static void ItemShop(GameObject go)
	{
		GameObject breaker = Engine.Prefab(new GameObject("soot_item_breaker"));
		breaker.AddComponent<Breaker>().ExplosionParticleSystem = "ITEM_BREAKER";
		GameObject compass = Engine.Prefab(new GameObject("soot_item_compass"));
		compass.AddComponent<Compass>();
		// Inactive, the object holds back ItemShopServer's Awake until ItemsPrefabs is set;
		// SetActive(true) then runs it with the list in place. The breaker costs 100 for 5 s, the
		// compass 150 for 2 s.
		go.SetActive(false);
		go.AddComponent<ItemShopServer>().ItemsPrefabs = new List<Item> {
			Item(breaker, "item_frosthene.png", 100, 5f, "ITEM_BREAKER"), Item(compass, "item_compass.png", 150, 2f, "ITEM_COMPASS") };
		go.SetActive(true);
	}

	static Item Item(GameObject go, string icon, int price, float duration, string name)
	{
		Item item = go.AddComponent<Item>();
		// The id is the object's name, e.g. "soot_item_breaker".
		item.itemID = go.name;
		item.IconFrame = icon;
		item.Price = price;
		item.ItemDuration = duration;
		item.Name = name;
		// E.g. "ITEM_COMPASS" gives "ITEM_COMPASS_DESC".
		item.Description = name + "_DESC";
		// Takes whatever ItemPower is already on the object, so the power component has to be
		// added before Item is called.
		item.ItemPower = go.GetComponent<ItemPower>();
		return item;
	}

	/// <summary>ParticlesServer and the effects the level plays.</summary>
	public static ParticlesServer Particles(GameObject go)
	{
		ParticlesServer server = go.AddComponent<ParticlesServer>();
		server.CLEAN = Effect("CLEAN");
		server.PETSOURCEEXPLOSION = Effect("PETSOURCEEXPLOSION");
		server.PETSOURCELOCAL = Effect("PETSOURCELOCAL");
		server.PETCATCHED = Effect("PETCATCHED");
		server.KNOCKOUT = Effect("KNOCKOUT");
		server.ITEM_BREAKER = Effect("ITEM_BREAKER");
		// Only the breaker's effect gets a FreezeEffect.
		server.ITEM_BREAKER.AddComponent<FreezeEffect>();
		server.NUMBER_CREDITS_POSITIVE = Credits("NUMBER_CREDITS_POSITIVE");
		server.NUMBER_CREDITS_NEGATIVE = Credits("NUMBER_CREDITS_NEGATIVE");
		return server;
	}

	static GameObject Effect(string name)
	{
		GameObject go = new GameObject(name);
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		// A single burst of half a second whose particles live as long.
		particles.loop = false;
		particles.duration = 0.5f;
		particles.startLifetime = 0.5f;
		return Engine.Prefab(go);
	}

	/// <summary>The "+5" that rises from the wallet.</summary>
	static GameObject Credits(string name)
	{
		GameObject go = new GameObject(name);
		// On the UI layer, which the TopCamera cameras leave out.
		go.layer = LayerMask.NameToLayer("UI");
		Quad(go, name);
		CreditsOnWallet credits = go.AddComponent<CreditsOnWallet>();
		credits.Text = go.AddComponent<TextMesh>();
		credits.Speed = 2f;
		credits.Positive = Color.green;
		credits.Negative = Color.red;
		return Engine.Prefab(go);
	}
}
