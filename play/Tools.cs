using P8Graph;
using P8Graph.View;
using UnityEngine;

/// <summary>
/// The tools no game scene loads, started by name: the level editor SEditor (GameEditor: an OnGUI panel, a palette
/// of tools on layer 8 seen by GuiCamera, a grid of tiles on layer 9 seen by the main camera) and the level graph
/// viewer SGraph [START TARGET] (GraphViewer, with its three searches ticked, and LevelsGraph).
/// </summary>
public static class Tools
{
	public const string EDITOR = "SEditor";
	public const string GRAPH = "SGraph";

	public static void Register(string[] args)
	{
		Engine.RegisterScene(EDITOR, BuildEditor);
		Engine.RegisterScene(GRAPH, () => BuildGraph(args));
	}

	/// <summary>A prefab: a quad on the sprite sheet with a collider, tagged and on a layer.</summary>
	static GameObject Cell(string name, string tag, int layer)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.layer = layer;
		Prefabs.Sprite(go, "tile_clean.png");
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>A main camera looking down on a layer, over part of the screen.</summary>
	static Camera TopCamera(GameObject root, string name, Vector3 at, float size, int layer, Rect rect)
	{
		Camera camera = Prefabs.TopCamera(root, name, at, size);
		camera.cullingMask = 1 << layer;
		camera.rect = rect;
		return camera;
	}

	static void BuildEditor()
	{
		GameObject root = new GameObject(EDITOR);
		GameObject tool = Cell("Tool", "tool", 8);
		tool.AddComponent<SpriteButton>()._scale = new Vector3(1.2f, 1.2f, 1.2f);
		GameObject tile = Cell("Tile", "tile", 9);
		tile.AddComponent<TileInfo>().DirtyInfo = Prefabs.Child(tile, "Dirt", Vector3.zero).AddComponent<TextMesh>();

		GameEditor editor = root.AddComponent<GameEditor>();
		editor._toolsConfig = Resources.Load("Editor/toolsConfig") as TextAsset;
		editor._toolPrefab = Engine.Prefab(tool);
		editor._prefab = Engine.Prefab(tile);
		editor._pathSpritesheet = editor._pathSprites = "Sprites";
		editor._maxPets = editor._ropDistance = 1;   // as map_default has them
		Prefabs.Child(root, "tools", Vector3.zero);
		// The palette (toolsConfig: 3 columns from -18,-1, its 16 tools in rows down to z -12.5) on the left of the
		// screen, every row framed; the grid on the right.
		Camera palette = TopCamera(root, "GuiCamera", new Vector3(-14.5f, 10f, -7.5f), 6.5f, 8, new Rect(0f, 0f, 0.3f, 1f));
		palette.depth = 1f;
		palette.tag = "Untagged";
		TopCamera(root, "MainCamera", new Vector3(4.5f, 10f, 4.5f), 6f, 9, new Rect(0.3f, 0f, 0.7f, 1f));
	}

	static void BuildGraph(string[] args)
	{
		GameObject node = new GameObject("Node");
		node.AddComponent<TextMesh>();
		node.AddComponent<ShowName>();
		GameObject connection = new GameObject("Connection");
		connection.AddComponent<LineRenderer>();

		GameObject root = new GameObject(GRAPH);
		GraphViewer viewer = root.AddComponent<GraphViewer>();
		viewer.GraphPathAtResource = "levelsGraph";
		viewer.Prefab_NodeGameObject = Engine.Prefab(node);
		viewer.Prefab_ConnectionGameObject = Engine.Prefab(connection);
		Node[] maps = LevelServer.SINGLETON.Graph.NodesList;
		viewer.START = args?.Length > 1 ? args[1] : maps[0].name;
		viewer.TARGET = args?.Length > 2 ? args[2] : maps[maps.Length - 1].name;
		viewer.DKJISTRA = viewer.IS_WAY = viewer.ASTAR = true;
		root.AddComponent<LevelsGraph>();
	}
}
