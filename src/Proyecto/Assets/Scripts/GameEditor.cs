/*
 * Implements a Unity tile-map editor. On start it reads an XML palette of tools, missions, scripts
 * and items, and lays out one button per tool under a separate GUI camera. While the left button
 * is held, each frame raycasts through the main camera; a hit tile receives the selected tool's
 * message via SendMessage, which reaches handlers such as ChangeSprite, Select, AddDirt and
 * CleanDirt. Tiles sit in _grid column by column at index i * rows + j and are named "tile:i:j";
 * selection, loading and saving all rely on that layout. OnGUI draws panels whose buttons create,
 * load and save grids in a line-based text format whose tile parameters are BlackBoard
 * "key=value;" blocks.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Start and Update call the base versions first. Tool handlers are found by SendMessage, so they
/// must stay on a component of this same GameObject.
/// </summary>
public class GameEditor : P8Core.P8Component {

    #region Struct and enumerates

    /// <summary>
    /// Marked Serializable so Unity can show these fields in the inspector wherever the type is
    /// used as a field.
    /// </summary>
    [Serializable]
    public class TCells
    {
        public GameObject m_prefab;
        public Texture2D m_texture;
        public TCellType m_type;
    }

    public enum TCellType
    {
        WALL,
        EMPTY,
        PLAYER,
        PERSECUTOR,
        SHADOW,
        SPEEDY,
        CLEANER,
        FAN,
        WHATER_DRAGON
    }

    /// <summary>
    /// One palette entry built from a &lt;tool&gt; element. m_gameObject and m_spriteComponent stay
    /// null until ProcessXML instantiates the button. m_message is the method name that Update
    /// sends to this object when the tool is applied to a tile.
    /// </summary>
    public class TTools {
        public TTools(string a_name, string a_entity, string a_icon, string a_source, bool a_infoVisible, string message) {
            m_name = a_name;
            m_icon = a_icon;
            m_entity = a_entity;
            m_source = a_source;
            m_infoVisible = a_infoVisible;
            m_message = message;
            m_gameObject = null;
            m_spriteComponent = null;
        }

        public string m_name;
        public string m_entity;
        public string m_icon;
        public string m_source;
        public bool m_infoVisible;
        public string m_message;
        public GameObject m_gameObject;
        public SpriteComponent m_spriteComponent;
        /// <summary>
        /// Default tile parameters. ProcessTool replaces this with the parsed inner text, and each
        /// painted or created tile gets a new BlackBoard built from it.
        /// </summary>
        public BlackBoard m_blackboard = new BlackBoard();
    };

    /// <summary>
    /// A mission, script or item entry. Parameters stays null when the XML node has no inner text,
    /// and every reader checks for that. Selected is toggled in the GUI, set by loading and cleared
    /// by DeleteGrid.
    /// </summary>
    public class TMacro {
        public BlackBoard Parameters;
        public string Name;
        public bool Selected;
    };
    #endregion  

    #region Inspector Properties

    /// <summary>
    /// The XML must contain a &lt;tools&gt; element with defaultTile and defaultSelected
    /// attributes. If either is missing, ProcessXML throws during Start.
    /// </summary>
    public TextAsset _toolsConfig;
    public GameObject _toolPrefab;
    /// <summary>
    /// The gap between tool buttons: x is added between columns, and y is subtracted along z
    /// between rows.
    /// </summary>
    public Vector2 _margin = new Vector2(1, 1);
    /// <summary>
    /// _toolWidth and _toolHeight are fractions of the screen. The parameters panel takes the
    /// remaining 1 - _toolHeight of the height.
    /// </summary>
    public float _toolWidth = 0.3f;
    public float _toolHeight = 0.5f;
    public float _widthPc = 0.25f;
    public string _pathSpritesheet;
    public string _pathSprites;
    public Vector3 _initialPosition = Vector3.zero;
    public string _toolTag = "tool";
    public string _tileTag = "tile";
    public LayerMask _tileLayer;

    /// <summary>
    /// Shown in the panel. It is reset to this value when a grid is built, and replaced with the
    /// file name after a load or save.
    /// </summary>
    public string _mapName = "NoSaveMap*";
    public int _maxPets = 4;
    public string _targetName = "GS_PaintAll";
    public int _targetNum = 1000;
    public int _timeCondition = 120;
    public int _ropDistance = 3;

    public GameObject _prefab;
    public GameObject _item;

    /// <summary>
    /// Dirt is stored as a negative value. With these defaults ModifyAttr keeps it within [-10, 0],
    /// and each step changes it by 1.
    /// </summary>
    public int _dirtyMax = -10;
    public int _dirtyMin = 0;
    public int _DirtyInc = -1;
    /// <summary>
    /// The number of seconds between dirt steps while the button stays held on the same tile.
    /// </summary>
    public float _dirtyTimeToUpdateIV = 1f;
    public int _medalGold = 200;
    public int _medalSilver = 400;
    public int _medalBronze = 800;


    #endregion

    #region Private members

    /// <summary>
    /// Prefixes matched at the start of lines in map files, both when loading and when saving.
    /// </summary>
    protected const string MEDAL_GOLD = "MEDAL_GOLD";
    protected const string MEDAL_SILVER = "MEDAL_SILVER";
    protected const string MEDAL_BRONZE = "MEDAL_BRONZE";

    /// <summary>
    /// The starting orthographic size of the main camera, and the factor applied to each
    /// mouse-wheel unit.
    /// </summary>
    protected const float CAMERA_ZOOM = 10f;
    protected const int GUI_LAYER = 8;
    protected const int TILE_LAYER = 9;
    /// <summary>
    /// The position of the tools root. ProcessXML overwrites x and z from the "position" attribute
    /// and keeps y = 1.
    /// </summary>
    protected Vector3 _toolInit = new Vector3(-18, 1, -1);
    protected GameObject _toolGo;
    /// <summary>
    /// The number of palette columns used when the &lt;tools&gt; element has no "cols" attribute.
    /// </summary>
    protected int _toolcools = 3;
    /// <summary>
    /// Keyed by tool name. A duplicate name makes Dictionary.Add throw in ProcessTool.
    /// </summary>
    protected Dictionary<string, TTools> _toolsList = new Dictionary<string, TTools>();

    protected string _defaultTile = string.Empty;
    protected string _toolSelected = string.Empty;
    /// <summary>
    /// Both are -1 when no tile is selected. The parameters panel only shows a tile's BlackBoard
    /// when both are non-negative.
    /// </summary>
    protected int _tileSelectedX = -1;
    protected int _tileSelectedY = -1;

    protected Camera _guiCamera;
    protected float _cameraZoom = CAMERA_ZOOM;
    /// <summary>
    /// True from a left press to its release, as long as LeftControl is not held; while it is true,
    /// Update raycasts every frame.
    /// </summary>
    protected bool _pressed;
    /// <summary>
    /// The mouse position from the previous frame, used to compute the pan delta.
    /// </summary>
    protected Vector3 _previousPoss = new Vector3(0f, 0f, 0f);
    protected Vector3 _offset = new Vector3(0f, 0f, 0f);
    protected float _dirtyTimeToUpdate;
    /// <summary>
    /// _pan moves the main camera; _panGUI moves the GUI camera over the tool palette.
    /// </summary>
    protected bool _pan;
    protected bool _panGUI;

    /// <summary>
    /// _rowsData and _collData are the values edited in the GUI. _gridRows and _gridColls record
    /// the size of the grid actually built; saving and parameter lookup use those.
    /// </summary>
    protected int _rowsData = 10;
    protected int _collData = 10;
    protected int _gridRows;
    protected int _gridColls;

    protected Vector2 scrollPosition = Vector2.zero;
    protected Vector2 scrollPosition2 = Vector2.zero;

    protected List<TMacro> _misionsList = new List<TMacro>();
    protected List<TMacro> _scriptsList = new List<TMacro>();
    protected List<TMacro> _itemList = new List<TMacro>();

    /// <summary>
    /// Column-major: tile i, j is at index i * rows + j.
    /// </summary>
    protected List<GameObject> _grid = new List<GameObject>();

    protected GameObject _root;

    /// <summary>
    /// The slider value, used as the starting dirt for new tiles, for the default tool and for
    /// Reset Dirty.
    /// </summary>
    protected int _dirty;

    protected GameObject _previousTile;
    /// <summary>
    /// Set once a grid exists, including after a load. It enables the parameters panel and is
    /// passed to the Save and Reset Dirty buttons.
    /// </summary>
    protected bool _gridCreate;

    protected int _numDirtyPoints;

    #endregion

    #region Methods
    /// <summary>
    /// Objects named "SEditor", "tools" and "GuiCamera" must exist in the scene. GuiCamera must
    /// have a Camera, and ProcessXML needs _toolGo.
    /// </summary>
    protected override void Start() {
        base.Start();
        _root = GameObject.Find("SEditor");
        _toolGo = GameObject.Find("tools");
        _guiCamera = GameObject.Find("GuiCamera").GetComponent<Camera>();
        //Cargamos la paletta de elementos del mapa.

        ProcessXML();
        // The dirt countdown starts at the full interval.
        _dirtyTimeToUpdate = _dirtyTimeToUpdateIV;
    }

    /// <summary>
    /// Only the first &lt;tools&gt; element is read. Every mission, script, item and tool element
    /// is collected from anywhere in the document. The "position" attribute must hold two
    /// comma-separated numbers, x and z.
    /// </summary>
    protected void ProcessXML() {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(_toolsConfig.text);

        //Process tools
        XmlNodeList toolsList = xmlDoc.GetElementsByTagName("tools");
        XmlNode toolNode = toolsList[0];
        XmlAttributeCollection toolsParams = toolNode.Attributes;
        string position = string.Empty, cols = string.Empty + _toolcools;

        if (toolsParams["position"] != null) {
            position = toolsParams["position"].Value;
        }
        if (toolsParams["cols"] != null) {
            cols = toolsParams["cols"].Value;
        }

        _defaultTile = toolsParams["defaultTile"].Value;
        _toolSelected = toolsParams["defaultSelected"].Value;
        // The column count must be a positive integer, because the button layout below divides and
        // takes the remainder by it.
        int colls = System.Convert.ToInt16(cols); 
        string[] split = position.Split(',');

        // For example, position="2,3" places the tools root at (2, 1, 3).
        _toolInit.x = (float)System.Convert.ToDecimal(split[0]);
        _toolInit.z = (float)System.Convert.ToDecimal(split[1]);


        //Process missions
        XmlNodeList misionsList = xmlDoc.GetElementsByTagName("mission");
        foreach (XmlNode mission in misionsList) {
            TMacro flags = ProcessMacro(mission);
            _misionsList.Add(flags);
        }

        //Process scripts
        XmlNodeList scriptsList = xmlDoc.GetElementsByTagName("script");
        foreach (XmlNode script in scriptsList) {
            TMacro flags = ProcessMacro(script);
            _scriptsList.Add(flags);
        }

        //Process Items
        XmlNodeList itemList = xmlDoc.GetElementsByTagName("item");
        foreach (XmlNode item in itemList) {
            TMacro flags = ProcessMacro(item);
            _itemList.Add(flags);
        }

        // Each tool must register before the buttons are built and before _defaultTile is checked.
        XmlNodeList tools = xmlDoc.GetElementsByTagName("tool");
        foreach (XmlNode tool in tools) {
            ProcessTool(tool);
        }


        int i = 0;
        _toolGo.transform.position = _toolInit;
        foreach (TTools tool in _toolsList.Values) {
            // Each button is rotated 90 degrees about x, the same as grid tiles, and parented to
            // the tools root so scaling and panning it moves all buttons.
            tool.m_gameObject = Instantiate(_toolPrefab, Vector3.zero, Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
            tool.m_gameObject.transform.parent = _toolGo.transform;
            tool.m_gameObject.layer = GUI_LAYER;
            Vector3 toolPos = new Vector3(1.5f, 0, -1.5f);
            tool.m_spriteComponent = tool.m_gameObject.GetComponent<SpriteComponent>();
            tool.m_spriteComponent.Configure(tool.m_icon, tool.m_source, _pathSpritesheet, _pathSprites, false);
            Vector2 size = tool.m_spriteComponent.GetSize();
            // Button i goes to column i % colls and row i / colls. For example, with colls = 3,
            // button 4 sits at x = 1.5 + (w + margin.x) and z = -1.5 - (h + margin.y).
            toolPos.x += i % colls * (size.x + _margin.x);
            toolPos.z -= i / colls * (size.y + _margin.y);
            tool.m_gameObject.transform.localPosition = toolPos;
            i++;
        }

        // This only logs. OnCreateGrid would then throw KeyNotFoundException when it looks up the
        // default tile.
        if (!_toolsList.ContainsKey(_defaultTile)) {
            Debug.LogError("_defaultTile " + _defaultTile + " Is not a valid tool");
        }
    }

    /// <summary>
    /// Requires a "name" attribute. The trimmed inner text is read as "key=value;" pairs, and
    /// Parameters stays null when that text is empty.
    /// </summary>
    protected TMacro ProcessMacro(XmlNode macroNode) {
        XmlAttributeCollection attributeList = macroNode.Attributes;

        TMacro mission = new TMacro();
        mission.Name = attributeList["name"].Value;
        string parametersText = macroNode.InnerXml;
        mission.Selected = false;
        parametersText = parametersText.Trim();
        if (parametersText != string.Empty) {
            mission.Parameters = ProcessParameters(parametersText);
        }
        return mission;
    }

    /// <summary>
    /// The name, icon, entity and message attributes are required. Source defaults to empty and
    /// infoVisible defaults to "false".
    /// </summary>
    protected void ProcessTool(XmlNode toolNode) {
        XmlAttributeCollection attributeList = toolNode.Attributes;
        string name = attributeList["name"].Value;
        Debug.Log(name);
        string icon = attributeList["icon"].Value;
        string source = string.Empty;
        string entity = attributeList["entity"].Value;

        if (attributeList["source"] != null) {
            source = attributeList["source"].Value;
        }

        string message = attributeList["message"].Value;
        string infoVisible = "false";
        if (attributeList["infoVisible"] != null) {
            infoVisible = attributeList["infoVisible"].Value;
        }
        Debug.Log(infoVisible);
        // Convert.ToBoolean accepts "true" or "false" in any case; any other text throws a
        // FormatException.
        bool visible = Convert.ToBoolean(infoVisible);

        TTools tool = new TTools(name, entity, icon, source, visible, message);
        Debug.Log(tool.m_name);
        string parametersText = toolNode.InnerXml;
        // Empty inner text still yields an empty BlackBoard, so m_blackboard is never null.
        tool.m_blackboard = ProcessParameters(parametersText);

        _toolsList.Add(tool.m_name, tool);
    }

    /// <summary>
    /// Splits on ';' and then on '='. For example, "speed=2; dir=left; " gives keys speed and dir,
    /// with their values passed through BlackBoard.Deserialized. Keys are trimmed; values are not
    /// trimmed here. Empty segments are skipped, so the trailing "; " that ParseParameters writes
    /// reads back cleanly.
    /// </summary>
    public static BlackBoard ProcessParameters(string parameters) {
        BlackBoard blackboard = new BlackBoard();
        parameters = parameters.Trim();
        if (parameters != string.Empty) {
            string[] parameterSplit = parameters.Split(';');
            if (parameterSplit.Length <= 0) {
                Debug.LogError("Parameters are not set correctly {" + parameters + "}");
            }
            for (int i = 0; i < parameterSplit.Length; ++i) {
                string curParam = parameterSplit[i];
                curParam = curParam.Trim();
                if (curParam != string.Empty) {
                    string[] curParamSplit = curParam.Split('=');
                    // A pair without '=' is logged and then throws at index 1. With extra '='
                    // signs, only the text between the first and second '=' is kept as the value.
                    if (curParamSplit.Length != 2) {
                        Debug.LogError("Parameters are not set correctly {" + curParam + "}");
                    }
                    blackboard.SetParameter(curParamSplit[0].Trim(), BlackBoard.Deserialized(curParamSplit[1]));
                }
            }
        }
        return blackboard;
    }


    protected override void Update() {

        base.Update();

        #region Inputs
        // A left press without LeftControl starts applying the tool. Release clears GUI panning,
        // and sets the dirt timer to 0 so the next press changes dirt at once.
        if (Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftControl)) {
            _pressed = true;
        } else if (Input.GetMouseButtonUp(0) && !Input.GetKey(KeyCode.LeftControl)) {
            _panGUI = false;
            if (_pressed) {
                _pressed = false;
                _dirtyTimeToUpdate = 0.0f;
            }
        }

        // Shift plus click pans the palette; while _panGUI is set, the world raycast below is
        // skipped and no tile is painted.
        if (Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftShift)) {
            _panGUI = true;
        }

        // The right button, or LeftControl plus left click, starts panning the main camera.
        // Panning also ends below as soon as neither button is held.
        if (Input.GetMouseButtonDown(1) || (Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftControl))) {
            _pan = true;
        } else if (Input.GetMouseButtonUp(1) || (Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftControl))) {
            if (_pan) {
                _pan = false;
            }
        } else if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && _pan) {
            _pan = false;
        }

        if (_pressed) {
            RaycastHit hit;

            // SendMessage runs before _previousTile is updated, so ModifyAttr can still see the
            // tile from the last hit and detect a move to a new tile.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (!_panGUI && Physics.Raycast(ray, out hit)) {
                GameObject hitSprite = hit.collider.gameObject;
                if (hitSprite.tag == _tileTag) {
                    // _toolSelected must be a key in _toolsList; it starts as the XML
                    // defaultSelected value.
                    TTools tool = _toolsList[_toolSelected];
                    Debug.Log("Mierda" + tool.m_message + "->" + hitSprite.name);
                    SendMessage(tool.m_message, hitSprite);
                    _previousTile = hitSprite;
                }
            }

            RaycastHit hitGUI;
            // A second raycast through the GUI camera picks palette buttons. Every button receives
            // OnButtonPressed, true only for the one hit, so exactly one stays highlighted.
            Ray rayGUI = _guiCamera.ScreenPointToRay(Input.mousePosition);

            if (!_pan && Physics.Raycast(rayGUI, out hitGUI)) {
                GameObject hitSprite = hitGUI.collider.gameObject;
                Debug.Log("Hit Sprite = " + hitSprite.name);
                if (hitSprite.tag == _toolTag) {
                    foreach (TTools tool in _toolsList.Values) {
                        tool.m_gameObject.SendMessage("OnButtonPressed", tool.m_gameObject == hitSprite);
                        if (tool.m_gameObject == hitSprite) {
                            _toolSelected = tool.m_name;
                        }
                    }
                } else if (hitSprite.tag == "tool_layaut") {
                    _panGUI = true;
                }

            }

        }
        #endregion

        #region Camera Pan & Zoom
        if (_pan) {
            // This is the world-space distance the cursor moved since last frame, applied on x and
            // z only, so the view follows the drag.
            Vector3 diff = Camera.main.ScreenToWorldPoint(_previousPoss) - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Camera.main.transform.position += new Vector3(diff.x, 0, diff.z);
        }

        if (_panGUI) {
            Vector3 diff = _guiCamera.ScreenToWorldPoint(_previousPoss) - _guiCamera.ScreenToWorldPoint(Input.mousePosition);
            _guiCamera.transform.position += new Vector3(diff.x, 0, diff.z);
        }

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0.0f) {
            // Each wheel unit changes the orthographic size by 10, clamped at 0.
            // TileMapEditorContent applies the result to the camera.
            _cameraZoom -= scroll * CAMERA_ZOOM;
            _cameraZoom = (_cameraZoom > 0) ? _cameraZoom : 0;
        }

        // Each key press scales the palette by 0.1 on every axis.
        if (Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.UpArrow)) {
            _toolGo.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
        } else if (Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.DownArrow)) {
            _toolGo.transform.localScale -= new Vector3(0.1f, 0.1f, 0.1f);
        }

        // This must run after the pan code, so the next frame measures its delta from this frame's
        // mouse position.
        _previousPoss = Input.mousePosition;
        #endregion
    }

    /// <summary>
    /// Two stacked scroll panels share the left strip of the screen. The parameters panel appears
    /// only after a grid exists.
    /// </summary>
    private void OnGUI() {

        scrollPosition = GUILayout.BeginScrollView(scrollPosition,
            GUILayout.Width(Screen.width * _toolWidth), GUILayout.Height(Screen.height * _toolHeight));
        GUIHelper.CreateGUILayaut("Tile Map Editor", TileMapEditorContent);
        GUILayout.EndScrollView();

        if (_gridCreate) {
            scrollPosition2 = GUILayout.BeginScrollView(scrollPosition2,
            GUILayout.Width(Screen.width * _toolWidth), GUILayout.Height(Screen.height * (1 - _toolHeight)));
            GUIHelper.CreateGUILayaut("Parameters", TileMapEditorParameters);
            GUILayout.EndScrollView();
        }



    }

    /// <summary>
    /// Relies on the "tile:i:j" name set in OnCreateGrid, so i is the column and j is the row, for
    /// example "tile:2:3" selects column 2, row 3. The parameters panel then shows that tile's
    /// BlackBoard.
    /// </summary>
    protected void Select(GameObject a_gameObject) {
        // split string
        string[] split = (a_gameObject.name.Split(':'));
        //tile:i:j
        int i = Convert.ToInt16(split[1]);
        int j = Convert.ToInt16(split[2]);
        _tileSelectedX = i;
        _tileSelectedY = j;
    }

    /// <summary>
    /// Reuses the tile's current sprite sheet when it already has the tool's frame; otherwise it
    /// reconfigures the sprite from the tool's source.
    /// </summary>
    protected void ChangeSprite(GameObject a_gameObject) {
        SpriteComponent spriteComponent = a_gameObject.GetComponent<SpriteComponent>();
        TTools tool = _toolsList[_toolSelected];
        if (spriteComponent.HaveFrame(tool.m_icon)) {
            spriteComponent.ChangeFrame(tool.m_icon, false);
        } else {
            spriteComponent.Configure(tool.m_icon, tool.m_source, _pathSpritesheet, _pathSprites, false);
        }

        // Painting with the default tool also resets the tile's dirt to the slider value and shows
        // its dirt. Any other tool shows dirt only if the tool's infoVisible is set.
        if (_toolSelected == _defaultTile) {
            a_gameObject.GetComponent<TileInfo>().Dirty = _dirty;
            a_gameObject.GetComponent<TileInfo>().showDirtyInfo = true;
        } else {
            a_gameObject.GetComponent<TileInfo>().showDirtyInfo = tool.m_infoVisible;
        }

        a_gameObject.GetComponent<TileInfo>().ToolName = tool.m_name;
        a_gameObject.GetComponent<TileInfo>().EntityName = tool.m_entity;
        // The tile gets a new BlackBoard built from the tool defaults, replacing any parameters
        // set before.
        a_gameObject.GetComponent<TileInfo>().BlackBoard = new BlackBoard(tool.m_blackboard);
        _tileSelectedX = -1;
        _tileSelectedY = -1;

    }

    /// <summary>
    /// AddDirt clears the selection; CleanDirt leaves it as it is.
    /// </summary>
    protected void AddDirt(GameObject a_gameObject) {
        ModifyAttr(a_gameObject, _toolSelected, true);
        _tileSelectedX = -1;
        _tileSelectedY = -1;
    }

    protected void CleanDirt(GameObject a_gameObject) {
        ModifyAttr(a_gameObject, _toolSelected, false);

    }

    /// <summary>
    /// Rate-limits dirt changes while the button is held. Moving to a new tile applies a step at
    /// once; staying on the same tile applies one step per _dirtyTimeToUpdateIV seconds of
    /// accumulated frame time.
    /// </summary>
    protected void ModifyAttr(GameObject hitSprite, string toolSelected, bool a_add) {
        _dirtyTimeToUpdate -= Time.deltaTime;

        if (_previousTile != hitSprite) {
            _dirtyTimeToUpdate = 0.0f;
        }

        if (_dirtyTimeToUpdate <= 0) {
            _dirtyTimeToUpdate = _dirtyTimeToUpdateIV;
            //Dirtiness
            if (a_add)
                hitSprite.GetComponent<TileInfo>().Dirty += _DirtyInc;
            else
                hitSprite.GetComponent<TileInfo>().Dirty -= _DirtyInc;
            // Se limita si te pasas por arriba o por abajo del limite
            TileInfo tile = hitSprite.GetComponent<TileInfo>();
            // A negative step means _dirtyMax is the lower bound and _dirtyMin the upper one. For
            // example, -10 plus one more add gives -11, which is clamped back to -10.
            if (_DirtyInc < 0) {
                if (tile.Dirty > _dirtyMin) {
                    tile.Dirty = _dirtyMin;
                } else if (tile.Dirty < _dirtyMax) {
                    tile.Dirty = _dirtyMax;
                }
            } else {
                if (tile.Dirty < _dirtyMin) {
                    tile.Dirty = _dirtyMin;
                } else if (tile.Dirty > _dirtyMax) {
                    tile.Dirty = _dirtyMax;
                }
            }
        }
    }

    /// <summary>
    /// Sums the dirt of every tile on each GUI pass and shows it negated. For example, three tiles
    /// at -2 show 6.
    /// </summary>
    protected void TileMapEditorParameters() {
        _numDirtyPoints = 0;
        for (int i = 0; i < _grid.Count; i++) {
            _numDirtyPoints += _grid[i].GetComponent<TileInfo>().Dirty;
        }

        GUIHelper.LabelLayaut("Nivel de suciedad total " + -_numDirtyPoints);
        if (_tileSelectedX >= 0 && _tileSelectedY >= 0) {
            // Uses the same column-major index as OnCreateGrid, with X as the column and Y as the
            // row.
            BlackBoard blackboard = _grid[_tileSelectedX * _gridRows + _tileSelectedY].GetComponent<TileInfo>().BlackBoard;
            ShowParameters(blackboard);
        }
    }

    /// <summary>
    /// Shows each serialized value in a text field. Edits are collected in a second dictionary
    /// first, because writing to a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    protected void ShowParameters(BlackBoard blackboard) {
        Dictionary<string, string> dictionary = blackboard.GetSerializedDictionary();
        Dictionary<string, string> new_dictionary = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> param in dictionary) {
            string value = GUIHelper.LabelTextFieldHLayout(param.Value, param.Key, _widthPc * 0.15f, true);
            new_dictionary.Add(param.Key, value);
        }
        foreach (KeyValuePair<string, string> param in new_dictionary) {
            dictionary[param.Key] = param.Value;
        }
        return;

    }

    /// <summary>
    /// Runs on every OnGUI pass, so each field writes its current text back into the member it
    /// shows on every frame.
    /// </summary>
    protected void TileMapEditorContent() {

        GUIHelper.LabelLayaut("Mapa en edicion ");

        GUIHelper.LabelLayaut(_mapName);

        _rowsData = GUIHelper.LabelTextFieldHLayout(_rowsData, "Rows", _widthPc * 0.25f, true);
        _collData = GUIHelper.LabelTextFieldHLayout(_collData, "Colls", _widthPc * 0.25f, true);

        GUIHelper.LabelLayaut("Rewards");
        _medalGold = GUIHelper.LabelTextFieldHLayout(_medalGold, "Gold", _widthPc * 0.25f, true);
        _medalSilver = GUIHelper.LabelTextFieldHLayout(_medalSilver, "Silver", _widthPc * 0.25f, true);
        _medalBronze = GUIHelper.LabelTextFieldHLayout(_medalBronze, "Bronze", _widthPc * 0.25f, true);

        // The wheel and this slider both feed _cameraZoom, which is applied to the camera at the
        // end of this method.
        _cameraZoom = GUIHelper.Slider(_cameraZoom, 1f, 200f, "Camera Zoom", true);

        if (_misionsList.Count > 0) {
            GUIHelper.LabelLayaut("Targets");
        }

        for (int i = 0; i < _misionsList.Count; i++) {
            TMacro mission = _misionsList[i];
            GUILayout.BeginHorizontal();
            mission.Selected = GUILayout.Toggle(mission.Selected, mission.Name + " ");
            if (mission.Parameters != null) {
                ShowParameters(mission.Parameters);
            }
            GUILayout.EndHorizontal();

        }

        if (_scriptsList.Count > 0) {
            GUIHelper.LabelLayaut("Scripts");
        }

        for (int i = 0; i < _scriptsList.Count; i++) {
            TMacro mission = _scriptsList[i];
            GUILayout.BeginHorizontal();
            mission.Selected = GUILayout.Toggle(mission.Selected, mission.Name + " ");
            if (mission.Parameters != null) {
                ShowParameters(mission.Parameters);
            }
            GUILayout.EndHorizontal();
        }

        if (_itemList.Count > 0) {
            GUIHelper.LabelLayaut("Items for ItemBoxes");
        }

        for (int i = 0; i < _itemList.Count; i++) {
            TMacro mission = _itemList[i];
            GUILayout.BeginHorizontal();
            mission.Selected = GUILayout.Toggle(mission.Selected, mission.Name + " ");
            if (mission.Parameters != null) {
                ShowParameters(mission.Parameters);
            }
            GUILayout.EndHorizontal();
        }

        // Create grid builds from the Rows and Colls fields. Load and save use .txt files under
        // Resources, and the Save button receives _gridCreate.
        GUIHelper.Btn("Create grid", OnCreateGrid, true, null);
        GUIHelper.LoadBtn("Load Scene", "txt", "Resources", OnLoadGrid, true);
        GUIHelper.SaveBtn("Save Scene", "txt", "Resources", "map", OnSaveGrid, _gridCreate);

        // The slider runs from _dirtyMin (0) to _dirtyMax (-10).
        _dirty = GUIHelper.Slider(_dirty, _dirtyMin, _dirtyMax, "Dirty", true);

        GUIHelper.Btn("Reset Dirty", OnResetDirty, _gridCreate, null);


        GUIHelper.LabelLayaut(_toolSelected);

        Camera.main.orthographicSize = _cameraZoom;
    }

    /// <summary>
    /// Sets every tile to the slider's dirt. It is also called by OnLoadGrid after DIRTY_LEVEL.
    /// </summary>
    protected void OnResetDirty(string btnName, object attr) {
        foreach (GameObject t in _grid) {
            t.GetComponent<TileInfo>().Dirty = _dirty;
        }
    }

    /// <summary>
    /// Destroys the old grid, then builds the new one column by column. Each tile is offset by its
    /// collider size; with 1x1 tiles, "tile:2:3" sits at _initialPosition + (2, 0, 3). Every tile
    /// starts with the default tool, the slider's dirt and a BlackBoard from that tool.
    /// </summary>
    protected void OnCreateGrid(string btnName, object attr) {
        DeleteGrid();
        _gridColls = _collData;
        _gridRows = _rowsData;
        for (int i = 0; i < _collData; ++i) {
            for (int j = 0; j < _rowsData; ++j) {

                _offset.y = 0;
                GameObject tile = Instantiate(_prefab, Vector3.zero, Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
                tile.transform.parent = _root.transform;
                tile.layer = TILE_LAYER;
                _offset.z = j * tile.GetComponent<Collider>().bounds.size.z;
                _offset.x = i * tile.GetComponent<Collider>().bounds.size.x;
                tile.transform.position = _initialPosition + _offset;
                tile.name = "tile:" + i + ":" + j;

                TileInfo tileInfo = tile.GetComponent<TileInfo>();

                // Adds TileInfo when the prefab lacks it, because every other method reads it from
                // each tile.
                if (tileInfo == null) {
                    tileInfo = tile.AddComponent<TileInfo>();
                }
                tile.GetComponent<TileInfo>().Dirty = _dirty;
                TTools tool = _toolsList[_defaultTile];
                tile.GetComponent<SpriteComponent>().Configure(
                    tool.m_icon, tool.m_source, _pathSpritesheet, _pathSprites, false);
                tile.GetComponent<TileInfo>().ToolName = tool.m_name;
                tile.GetComponent<TileInfo>().EntityName = tool.m_entity;
                tile.GetComponent<TileInfo>().BlackBoard = new BlackBoard(tool.m_blackboard);
                _grid.Add(tile);
            }
        }
        // The asterisk in the name marks a grid that has not been saved yet.
        _mapName = "NoSaveMap*";
        _gridCreate = true;
    }

    private void UnselectedMissions() {
        foreach (TMacro mission in _misionsList) {
            mission.Selected = false;
        }
    }

    private void UnselectedScripts() {
        foreach (TMacro scripts in _scriptsList) {
            scripts.Selected = false;
        }
    }

    private void UnselectedItems() {
        foreach (TMacro items in _itemList) {
            items.Selected = false;
        }
    }


    /// <summary>
    /// Reads line by line until the end of the file or a "#." line. Header lines update settings.
    /// The grid is built as soon as both COLS and ROWS have been read, so tile lines must come
    /// after them; tile lines before that would index into an empty grid.
    /// </summary>
    private void OnLoadGrid(string btnName, string path) {
        if (path != string.Empty) {
            UnselectedMissions();
            UnselectedScripts();
            UnselectedItems();
            using StreamReader sr = new StreamReader(path);
            string line = null;
            int colData = 0, rowData = 0;

            DeleteGrid();

            do {
                line = sr.ReadLine();
                // MEDAL_GOLD and MEDAL_SILVER lines also reach the final else below, where
                // ProcessTileLine ignores them because their left part has no comma.
                if (line != null && line.StartsWith(MEDAL_GOLD)) {
                    string[] split = (line.Split(':'));
                    string tLine = split[1];
                    _medalGold = int.Parse(tLine);
                }

                if (line != null && line.StartsWith(MEDAL_SILVER)) {
                    string[] split = (line.Split(':'));
                    string tLine = split[1];
                    _medalSilver = int.Parse(tLine);
                }

                if (line != null && line.StartsWith(MEDAL_BRONZE)) {
                    string[] split = (line.Split(':'));
                    string tLine = split[1];
                    _medalBronze = int.Parse(tLine);
                } else if (line != null && line.StartsWith("TARGET")) {
                    string[] split = (line.Split(':'));
                    string name = split[1];
                    name = name.Trim();
                    string[] subSplit = name.Split('{');
                    string parameter = string.Empty;
                    if (subSplit.Length == 2) {
                        name = subSplit[0];
                        name = name.Trim();
                        parameter = subSplit[1];
                        parameter = parameter.Trim();
                        if (!parameter.EndsWith("}")) {
                            Debug.LogError("incorrect format " + parameter);
                        }
                        parameter = parameter.Contains("}") ? parameter.Substring(0, parameter.LastIndexOf("}")) : parameter;
                    }
                    BlackBoard blackboard = ProcessParameters(parameter);
                    bool found = false;
                    for (int i = 0; i < _misionsList.Count && !found; i++) {
                        TMacro mission = _misionsList[i];
                        if (mission.Name.CompareTo(name) == 0) {
                            found = true;
                            mission.Selected = true;
                            mission.Parameters = blackboard;
                        }
                    }
                } else if (line != null && (line.StartsWith("ITEM_BOX") || line.StartsWith("SCRIPTS"))) {
                    List<TMacro> macros = line.StartsWith("SCRIPTS") ? _scriptsList : _itemList;
                    string[] split = (line.Split(':'));
                    string name = split[1];
                    name = name.Trim();
                    string[] names = name.Split(',');
                    for (int j = 0; j < names.Length; j++) {
                        string[] subSplit = names[j].Split('{');
                        string parameter = string.Empty;
                        if (subSplit.Length == 2) {
                            names[j] = subSplit[0];
                            names[j] = names[j].Trim();
                            parameter = subSplit[1];
                            parameter = parameter.Trim();
                            if (!parameter.EndsWith("}")) {
                                Debug.LogError("incorrect format " + parameter);
                            }
                            parameter = parameter.Contains("}") ? parameter.Substring(0, parameter.LastIndexOf("}")) : parameter;
                        }

                        BlackBoard blackBoard = ProcessParameters(parameter);

                        bool found = false;
                        for (int i = 0; i < macros.Count && !found; i++) {
                            TMacro items = macros[i];
                            if (items.Name.CompareTo(names[j]) == 0) {
                                found = true;
                                items.Selected = true;
                                items.Parameters = blackBoard;
                            }
                        }
                    }
                } else if (line != null && !line.StartsWith("#")) {
                    // AVATAR_MAX_PETS is tested before AVATAR because it also starts with
                    // "AVATAR".
                    if (line.StartsWith("AVATAR_MAX_PETS")) {
                        _maxPets = Convert.ToInt32(line.Split(':')[1].Trim());
                    } else if (line.StartsWith("ROPE_DISTANCE")) {
                        _ropDistance = Convert.ToInt32(line.Split(':')[1].Trim());
                    } else if (line.StartsWith("DIRTY_LEVEL")) {
                        // DIRTY_LEVEL sets the slider value and immediately applies it to every
                        // tile that already exists.
                        _dirty = Convert.ToInt32(line.Split(':')[1].Trim());
                        OnResetDirty(string.Empty, null);
                    } else if (line.StartsWith("AVATAR")) {
                        string[] split = (line.Split(':'));
                        if (split.Length == 2) {
                            // The coordinates are after the colon here. For example, "AVATAR : 3,
                            // 4" places the tool named AVATAR at column 3, row 4.
                            ProcessTileLine(split[1], split[0]);
                        }
                    } else if (line.StartsWith("COLS")) {
                        colData = Convert.ToInt32(line.Split(':')[1].Trim());
                    } else if (line.StartsWith("ROWS")) {
                        rowData = Convert.ToInt32(line.Split(':')[1].Trim());
                    } else {
                        // split the line in "slots" divided by ':'
                        string[] split = (line.Split(':'));
                        if (split.Length == 2) {
                            ProcessTileLine(split[0], split[1]);
                        }
                    }
                }

                if (_grid.Count == 0) {
                    if (colData > 0 && rowData > 0) {
                        _collData = colData;
                        _rowsData = rowData;
                        OnCreateGrid(string.Empty, null);
                    }
                }
            } while (line != null && line.CompareTo("#.") != 0);

            // Keeps the text after the last '/', and keeps the whole path when there is no '/'.
            _mapName = path.Substring(path.LastIndexOf("/") + 1);
            sr.Close();
        }
    }

    /// <summary>
    /// Reads "i, j[, dirt] : name {params}". For example, "2, 3, -4 :Floor {toolName=floor; }"
    /// places tool floor at column 2, row 3 with dirt -4. Coordinates of START_LIMIT or CENTER are
    /// logged and skipped.
    /// </summary>
    protected void ProcessTileLine(string leftPart, string rightPart) {
        //coordinates
        string[] xy = (leftPart.Split(','));
        if (xy.Length == 2 || xy.Length == 3) {
            string x = xy[0];
            x = x.Trim();
            string y = xy[1];
            y = y.Trim();
            if (x.CompareTo("START_LIMIT") != 0
            && x.CompareTo("CENTER") != 0
            && y.CompareTo("START_LIMIT") != 0
            && y.CompareTo("CENTER") != 0) {

                int i = Convert.ToInt32(x);
                int j = Convert.ToInt32(y);
                // When there is no '{', text after '#' is dropped from the name.
                string name = rightPart.Split('#')[0];
                string parameterText = string.Empty;
                string[] subSplit = rightPart.Split('{');
                if (subSplit.Length == 2) {
                    name = subSplit[0];
                    parameterText = subSplit[1];
                    parameterText = parameterText.Trim();
                    if (!parameterText.EndsWith("}")) {
                        Debug.LogError("icorrect format " + parameterText);
                    }
                    parameterText = parameterText.Contains("}") ? parameterText.Substring(0, parameterText.LastIndexOf("}")) : parameterText;
                }
                BlackBoard parameters = ProcessParameters(parameterText);

                string newToolName = name.Trim();
                // Saved lines name the entity, but their parameters include toolName. That key
                // chooses the tool, so reloading finds the tool even when the entity name differs.
                // The tool lookup throws if the name is unknown.
                if (parameters.ExistParameter("toolName")) {
                    newToolName = parameters.GetParameter<string>("toolName");
                }

                TTools tool = _toolsList[newToolName];

                _grid[i * _rowsData + j].GetComponent<SpriteComponent>().Configure(
                    tool.m_icon, tool.m_source, _pathSpritesheet, _pathSprites, false);
                _grid[i * _rowsData + j].GetComponent<TileInfo>().ToolName = tool.m_name;
                _grid[i * _rowsData + j].GetComponent<TileInfo>().EntityName = tool.m_entity;

                // Two coordinates keep the slider's dirt; a third coordinate sets the tile's dirt
                // directly.
                if (xy.Length == 2) {
                    _grid[i * _rowsData + j].GetComponent<TileInfo>().Dirty = _dirty;
                } else if (xy.Length == 3) {
                    string parameter = xy[2];
                    parameter = parameter.Trim();
                    int dirty = Convert.ToInt32(parameter);
                    _grid[i * _rowsData + j].GetComponent<TileInfo>().Dirty = dirty;
                }
                _grid[i * _rowsData + j].GetComponent<TileInfo>().showDirtyInfo = tool.m_infoVisible;

                // Without a parameter block, the tile keeps the default-tool BlackBoard it got in
                // OnCreateGrid.
                if (parameterText != string.Empty) {
                    _grid[i * _rowsData + j].GetComponent<TileInfo>().BlackBoard = ProcessParameters(parameterText);
                }
            } else {
                Debug.LogWarning(" Macro [" + leftPart + ":" + rightPart + "] omitted!");
            }
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, but the list is cleared at once, so
    /// the grid looks empty to the loader right away.
    /// </summary>
    protected void DeleteGrid() {
        foreach (GameObject t in _grid) {

            Destroy(t);
        }
        _grid.Clear();
        _tileSelectedX = -1;
        _tileSelectedY = -1;
        UnselectedMissions();
        UnselectedScripts();
        UnselectedItems();
    }

    /// <summary>
    /// Writes the format that OnLoadGrid reads. Lines starting with '#' are comments. COLS and ROWS
    /// come first, so the loader builds the grid before any tile line.
    /// </summary>
    private void OnSaveGrid(string btnName, string path) {
        if (path != string.Empty) {
            StreamWriter sw = new StreamWriter(path);
            sw.WriteLine("####################################");
            sw.WriteLine("#         COLS & ROWS              #");
            sw.WriteLine("####################################");
            sw.WriteLine(string.Empty);
            sw.WriteLine("COLS : " + _gridColls);
            sw.WriteLine("ROWS : " + _gridRows);
            sw.WriteLine(string.Empty);
            sw.WriteLine("####################################");
            sw.WriteLine("# Parameter whose describes a map  #");
            sw.WriteLine("####################################");
            sw.WriteLine("#Number of Pets Avatar can support");
            sw.WriteLine("AVATAR_MAX_PETS : " + _maxPets);
            sw.WriteLine("MEDAL_GOLD : " + _medalGold);
            sw.WriteLine("MEDAL_SILVER : " + _medalSilver);
            sw.WriteLine("MEDAL_BRONZE : " + _medalBronze);
            sw.WriteLine(string.Empty);
            sw.WriteLine("#Defines the GameState which manages the target of the mission.");

            foreach (TMacro mission in _misionsList) {
                if (mission.Selected) {
                    string line = string.Empty;
                    if (mission.Parameters != null) {
                        line = ParseParameters(mission.Parameters);
                    }
                    if (line == string.Empty) {
                        sw.WriteLine("TARGET : " + mission.Name);
                    } else {
                        sw.WriteLine("TARGET : " + mission.Name + " " + line);
                    }
                }
            }

            sw.WriteLine(string.Empty);
            sw.WriteLine("#Defines the Scripts which manages the conditions of the mission.");
            string scriptsLine = string.Empty;
            foreach (TMacro scripts in _scriptsList) {
                if (scripts.Selected) {
                    string line = string.Empty;
                    if (scripts.Parameters != null) {
                        line = ParseParameters(scripts.Parameters);
                    }
                    if (line == string.Empty) {
                        scriptsLine += ", " + scripts.Name;
                    } else {
                        scriptsLine += ", " + scripts.Name + " " + line;
                    }
                }
            }
            if (scriptsLine != string.Empty) {
                // Each script adds a leading ", ", and Substring(2) removes the first one. For
                // example, "SCRIPTS : A, B {x=1; }".
                sw.WriteLine("SCRIPTS : " + scriptsLine.Substring(2));
            }

            sw.WriteLine(string.Empty);
            sw.WriteLine("#Defines the items for the ItemBoxes in level.");
            string itemsLine = "ITEM_BOX : ";
            foreach (TMacro items in _itemList) {
                if (items.Selected) {
                    string line = string.Empty;
                    if (items.Parameters != null) {
                        line = ParseParameters(items.Parameters);
                    }
                    if (line == string.Empty) {
                        // The first item is written without a comma, and later items with ", ".
                        itemsLine += itemsLine == "ITEM_BOX : " ? items.Name : ", " + items.Name;
                    } else {
                        itemsLine += itemsLine == "ITEM_BOX : " ? items.Name + " " + line : ", " + items.Name + " " + line;
                    }
                }
            }

            sw.WriteLine(itemsLine);
            sw.WriteLine(string.Empty);
            sw.WriteLine("#Rope distance from Avatar to Pet");
            sw.WriteLine("ROPE_DISTANCE : " + _ropDistance);
            sw.WriteLine("########################");
            sw.WriteLine("# Here starts the map  #");
            sw.WriteLine("########################");


            for (int i = 0; i < _grid.Count; i++) {
                string entityName = _grid[i].GetComponent<TileInfo>().EntityName;
                string toolName = _grid[i].GetComponent<TileInfo>().ToolName;
                string[] aux = (_grid[i].name.Split(':'));

                int j = System.Convert.ToInt32(aux[1]);
                int k = System.Convert.ToInt32(aux[2]);

                BlackBoard blackboard = _grid[i].GetComponent<TileInfo>().BlackBoard;

                // Called on each tile's BlackBoard before its serialized dictionary is read.
                blackboard.UpdateDictionaryToSerialized();

                // This also stores toolName in the tile's own BlackBoard; ProcessTileLine uses it
                // on reload.
                string line = ParseParameters(blackboard, toolName);

                // For example, "2, 3 :Wall {toolName=wall; }". Tools with infoVisible also write
                // the dirt as a third coordinate, such as "2, 3, -4 :...".
                if (!_toolsList[toolName].m_infoVisible) {
                    sw.WriteLine(j + ", " + k + " :" + entityName + " " + line);
                } else {
                    //insert dirty
                    sw.WriteLine(j + ", " + k + ", " + _grid[i].GetComponent<TileInfo>().Dirty + " :" + entityName + " " + line);
                }
            }
            // The terminator that makes OnLoadGrid stop reading.
            sw.WriteLine("#.");
            _mapName = path.Substring(path.LastIndexOf("/") + 1);
            sw.Close();
        }
    }

    /// <summary>
    /// Produces "{a=1; b=2; }", or an empty string when there are no entries. ProcessParameters
    /// reads this back because it skips the empty segment left by the trailing "; ".
    /// </summary>
    protected string ParseParameters(BlackBoard blackboard) {
        string line = string.Empty;
        Dictionary<string, string> dictionary = blackboard.GetSerializedDictionary();
        foreach (KeyValuePair<string, string> param in dictionary) {
            line = line + param.Key + "=" + param.Value + "; ";
        }
        if (line != string.Empty) {
            line = "{" + line + "}";
        }
        return line;
    }

    /// <summary>
    /// Sets toolName in the BlackBoard itself before serializing, so the key is both written to the
    /// file and kept on the tile.
    /// </summary>
    protected string ParseParameters(BlackBoard blackboard, string toolName) {
        string line = string.Empty;
        blackboard.SetParameter("toolName", toolName);
        Dictionary<string, string> dictionary = blackboard.GetSerializedDictionary();
        foreach (KeyValuePair<string, string> param in dictionary) {
            line = line + param.Key + "=" + param.Value + "; ";
        }
        if (line != string.Empty) {
            line = "{" + line + "}";
        }
        return line;
    }


    #endregion
}
