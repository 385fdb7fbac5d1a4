/*
 * Owns the level's MultiGridModel as a scene singleton and builds the playfield from a map
 * resource. Initialize reads the DEPTH quality flag. LoadGridMapFromResources then fills the
 * parameters, marks holes and places each entity named in a cell through SetAt. InitializeTiles
 * lays floor tiles and edge borders and counts dirt, and InitializeGrid sends mGridInitialized to
 * every cell. SetAt and GetY_forDepth give each placed object a height that rises toward row 0,
 * and Shine tints all tiles at once through their shared material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using P8Core.P8Log;

public class Grid : MonoBehaviour {
	public MaterialColorTransition ColorTransition;
	private static Grid _instance = null;

	private void Awake() {
		_instance = this;// esto es para que los demás lo encuentren (sino quedate tranquilo que Unity lo busca siempre!)
		// Awake already gives a 1x1 model, so Cols, Rows and GridModel work before a map is
		// loaded.
		Resample(1,1);
	}

	private MultiGridModel _grid;
	public GameObject Floor;

	private int _dirtyTiles = 0;
	private int _totalTiles = 0;

	public int Count = 0;
	public GameObject PrefabTileBorder;
	public GameObject PrefabTile;
	public Color ShiningColor = Color.red;
	/// <summary>
	/// Indexed [col,row] and allocated in InitializeTiles with the sizes at that moment; entries
	/// stay null for holes and static cells.
	/// </summary>
	private TileColor[,] _tiles;
	private GameObject TilesParent;

	public float Floor_Y_LS = -1f;
	public float Z_TileBorderDisplacement = -1f;//esto lo hice para que el tile ocupe el mismo espacio que el 55

	private Dictionary<string, string> _parameters = new Dictionary<string, string>( 0 );
	/// <summary>
	/// Defaults to true; Initialize passes it by ref to the DEPTH quality setting before anything
	/// is placed.
	/// </summary>
	private bool _depth = true;

	public static Grid SINGLETON{
		get{ return _instance; }
	}

	public static MultiGridModel Model {
		get{ return _instance != null ? _instance._grid : null; }
	}

	/// <summary>
	/// Objects from GridPrefabsServer factories parented under this grid are released before the
	/// grid object is destroyed immediately; OnDestroy then clears the model and the singleton.
	/// </summary>
	public static void Destroy() {
		if ( _instance != null ) {
			GridPrefabsServer.SINGLETON.ReleaseAllFactoriesWhoMatchParent(_instance.transform);
			DestroyImmediate( _instance.gameObject );
		}
	}

	public static GameObject Create() {
		GameObject go = Instantiate( GridPrefabsServer.SINGLETON[ "GRID" ] );
		return go;
	}

	#region SHINE
	// Shine!!
	public void Shine(){
		Shine(ShiningColor);
	}
	
	public void Shine(Color targetColor){
		// Starts only when no transition is running, so a call during a shine keeps the earlier
		// target. The change goes to the shared material, so every tile rendered with it changes
		// colour.
		if( ColorTransition.enabled == false ){
			Material mat = PrefabTile.GetComponent<Renderer>().sharedMaterial;
			
			ColorTransition.Material = mat;
			ColorTransition.ColorMaterialShaderName = "_Color";
			ColorTransition.StartColor = mat.GetColor("_Color");
			ColorTransition.EndColor = targetColor;
			ColorTransition.enabled = true;
		}
	}	
	
	
	public void StopShine(){
		ColorTransition.enabled = false;
	}
	#endregion


	public MultiGridModel GridModel {
		get { return _grid; }
	}

	public float Floor_Y_WS {
		// Example: a grid at y = 2 with Floor_Y_LS = -1 puts the floor at y = 1.
		get { return this.transform.position.y + Floor_Y_LS; }
	}

	public float CleanPercent {
		get { return GridUtils.CleanPercent( _dirtyTiles, _totalTiles ); }
	}
	
	
	public int Cols {
		get { return _grid == null ? 0 : _grid.Cols; }
	}

	public int Rows {
		get { return _grid == null ? 0 : _grid.Rows; }
	}

	public TileColor[,] Tiles {
		get { return _tiles; }
	}

	public TileColor Tile( Vector2 pos ) {
		// x picks the column and y the row, both truncated toward zero; hole and static cells give
		// null.
		return Tiles[(int)pos.x,(int)pos.y];
	}

	public Dictionary<string,string> Parameters {
		get{ return _parameters; }
		private set{ _parameters = value; }
	}

	public bool Depth {
		get{ return _depth; }
	}

	#region 

	/// <summary>
	/// DEPTH must be read first, because loading already places entities through SetAt, whose
	/// height depends on it. mGridInitialized goes out only after entities, parameters and tiles
	/// exist.
	/// </summary>
	public void Initialize( string map, string mapFile ){
		QualityServer.SINGLETON.Settings.GetBool( "DEPTH", ref _depth );
		LoadGridMapFromResources( map, mapFile );
		
		InitializeGrid();
	}

	#endregion


	public void Resample( int cols, int rows ) {
		CopyOldGrid( new MultiGridModel( this.transform, cols, rows ) );
	}

	public void Dirt( TileColor tile ) {
		if( tile.State == TileColor.TileStatus.CLEAN ){
			_dirtyTiles++;
		}
	}

	public void Clean( TileColor tile ) {
		if( tile.State == TileColor.TileStatus.CLEAN ){
			_dirtyTiles--;
		}
	}


	void OnDestroy() {
		_grid.Destroy();
		_grid = null;
		_instance = null;
	}


	private void AdaptScaleToMapSize( int cols, int rows ) {
		if ( Floor != null ) {
			Floor.transform.localScale = new Vector3( _grid.TileSize * cols, _grid.TileSize * rows, 1f );

			float x = UTILS.IsEven( cols ) ? -0.5f : 0f;
			float y = UTILS.IsEven( rows ) ? -0.5f : 0f;
			Floor.transform.localPosition = new Vector3( x, Floor_Y_LS, y );
		}
	}
	
	/// <summary>
	/// Cells are copied by the same col,row index, and then the old model is destroyed and
	/// replaced; with no previous model, the new one is taken as is.
	/// </summary>
	private void CopyOldGrid( MultiGridModel newGrid ) {
		if ( _grid != null ) {
			for( int col = 0; col < _grid.Cols; col++ ) {
				for( int row = 0; row < _grid.Rows; row++ ) {
					newGrid.Set( col, row, _grid[ col, row ] );
				}
			}

			_grid.Destroy();
		}

		_grid = newGrid;
	}

	private void InitializeTiles( ref int[,] dirty ) {
		if ( PrefabTile ) {
			int dirtLevel = 0;
			ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.DIRTY_LEVEL, ref dirtLevel);

			float FLOOR = -0.5f;

			// Made once; an existing array is reused, and only cells that are still null get a new
			// tile.
			if ( _tiles == null )
				_tiles = new TileColor[ Cols, Rows ];

			if ( TilesParent == null ) {
				TilesParent = new GameObject( "GameObject-" + PrefabTile.name );
				// Set while still unparented, so this is the world origin, which Unity keeps when
				// the parent is assigned.
				TilesParent.transform.localPosition = new Vector3(0f,0f,0f);
				TilesParent.transform.parent = this.transform;
			}
			
			bool showShadows = false;
			QualityServer.SINGLETON.Settings.GetBool( "SHADOWS", ref showShadows );
			
			// primer tanda son los tiles centrales y el marco
			for ( int col = 0; col < Cols; col++ ) {
				for ( int row = 0; row < Rows; row++ ) {

					// if not hole
					if ( !GridModel[ col, row ].IsHole() ) {

						GridTile entities = _grid[ col, row ];

						// me fijo si no hay nada con el comportamiento de "always clean"
						// en este caso, le agrego uno nuevo y lo "limpio"
						// esta limpieza puede ser "sincronica" porque los objetos de "always clean" no se mueven, estan siempre ahí
						// y no tienen ningun comportamiento.
						if ( !entities.IsStatic() ) {
							
							bool found = false;
							// Stops at the first entity that carries TileAlwaysClean; a cell
							// without one still gets a normal tile below.
							for (int k=0; !found && k<entities.Count; k++) {
								TileAlwaysClean a = entities[k].transform.GetComponent<TileAlwaysClean>();
								if( a ){
									found = true;
									
									// if needed, create normal clean tile
									if( _tiles[ col, row ] == null ) {
										GameObject t = GameObject.Instantiate( PrefabTile );
										t.tag = GLOBALS.TAG_FLOOR;
										t.name = "Tile-" + col + "-" + row + " ALWAYS CLEAN";
										Vector3 p = this._grid.FromGridToWorld( col, row, FLOOR );
										t.transform.parent = TilesParent.transform;
										// The Y from FromGridToWorld is replaced, so every tile
										// sits at floor height whatever FLOOR gives.
										p.y = this.Floor_Y_WS;
										t.transform.position = p;
										t.GetComponent<TileColor>().State = TileColor.TileStatus.CLEAN;
										_tiles[ col, row ] = t.GetComponent<TileColor>();
									}
									
									a.mClean();
								}
							}

							// if needed, create normal tile
							if( _tiles[ col, row ] == null ) {
								GameObject t = GameObject.Instantiate( PrefabTile );
								t.name = "Tile-" + col + "-" + row;
								Vector3 p = this._grid.FromGridToWorld( col, row, FLOOR );
								t.transform.parent = TilesParent.transform;
								p.y = this.Floor_Y_WS;
								t.transform.position = p;
								_tiles[ col, row ] = t.GetComponent<TileColor>();
							}

							// Cells the map leaves without a dirt value take the board's
							// DIRTY_LEVEL setting, which starts from 0.
							int value = dirty[ col, row ];

							if (value == GridFileReader.DIRTY_NO_VALUE) {
								value = dirtLevel;
							}
							_tiles[ col, row ].State = TileColor.GetTileStatus(value);
						} else if( showShadows ) {
							if( _tiles[ col, row ] == null ) {
								GameObject t = GameObject.Instantiate( PrefabTile );
								t.tag = GLOBALS.TAG_FLOOR;
								t.name = "Tile-" + col + "-" + row + " ALWAYS CLEAN";
								Vector3 p = this._grid.FromGridToWorld( col, row, FLOOR );
								t.transform.parent = TilesParent.transform;
								p.y = this.Floor_Y_WS;
								t.transform.position = p;
								t.GetComponent<TileColor>().State = TileColor.TileStatus.CLEAN;
							}	
						}
						
					}
					
				}		
			}

			for ( int col = 0; col < Cols; col++ )
			{
				for ( int row = 0; row < Rows; row++ )
				{

					// TILES BORDER
					// if not hole 
					if( !GridModel[ col, row ].IsHole() ) {
						// Looks at the cell at row - 1; a null or hole neighbour there makes this
						// cell an edge, and it gets a border.
						int r = row - 1;
						GridTile tile = this.GridModel[ col, r ];
						if( tile == null || tile.IsHole() ) {
							// The border sits one unit below the floor, moved along Z by
							// Z_TileBorderDisplacement, and is parented to the grid rather than to
							// TilesParent.
							Vector3 p = this.GridModel.FromGridToWorld( col, row, this.Floor_Y_WS - 1f );
							p.z += Z_TileBorderDisplacement;

							GameObject t = GameObject.Instantiate( PrefabTileBorder );
							t.transform.position = p;
							t.transform.parent = transform;
						}
					}
				}		
			}

			// obtengo los datos de la suciedad del mapa
			GridUtils.CleanPercent( this, out _dirtyTiles, out _totalTiles );
		}
	}

	private void BuildFloor( GameObject floor ) {
		if ( floor != null ) {
			Transform trans = floor.transform;

			for ( int col = 0; col < Cols; col++ ) {
				for ( int row = 0; row < Rows; row++ ) {

					if ( !GridModel[ col, row ].IsHole() ) {
						GameObject o = GameObject.Instantiate( floor );
						o.transform.parent = this.transform;
						o.transform.position = Model.FromGridToWorld( col, row, Floor_Y_WS );
					}
				}		
			}

			Destroy( floor );
		}
	}

	private void LoadGridMapFromResources( string map, string mapFile ) {
		// Order matters: this map's defaults are set before the file is read, the read may change
		// _parameters by ref, and GridParamsReader applies them only after every entity exists.
		Parameters.Clear();
		GridParamsReader.UpdateWithDefaultParameters( map, ref _parameters );
		int[,] dirty;
		
		if ( _grid != null )
			_grid.Destroy();
		_grid = null;
		
		string[,] content;
		_grid = GridFileReader.LoadFromResources( this.transform, mapFile, out content, ref _parameters, out dirty );
		
		if( _grid != null ) {
			for ( int col = 0; col < Cols; col++ ) {
				for ( int row = 0; row < Rows; row++ ) {
					
					// A cell string can hold several entries; each entry is a prefab name,
					// optionally followed by a braces block, so "Name{x}" gives the name "Name"
					// and the parameters "x".
					string[] entities = GridFileReader.SeparateInto( content[ col, row ] );
					
					if ( entities != null ) {
						for( int i=0; i<entities.Length; i++ ) {
							string entiName = entities[ i ];
							string name = entiName.Split('{')[0].Trim();
							if ( name == GridFileReader.HOLE ) {
								_grid[ col, row ].Hole = true;
							} else if ( name != GridFileReader.EMPTY ) {
								// This resolves to this class's Instantiate(GameObject, Vector3),
								// which turns the world point back into grid coordinates, places
								// through SetAt, and returns null when the lookup gives no prefab.
								GameObject o = Instantiate( GridPrefabsServer.SINGLETON[ name ], _grid.FromGridToWorld(col,row) );
								if( o == null && LogServer.Enable ) {
									LogServer.SINGLETON.Log( this, "Entity named " + name + " does not exist at GridPrefabServer!!!!!" );
								}

								// Both messages go to the object and all its children and need no
								// receiver; mUpdateMaterial is sent only after the parameters.
								if( o != null && entiName.Split('{', '}').Length > 1 ) {
									string parameters = entiName.Split('{', '}')[1];
									o.BroadcastMessage( "mSetInitialParameters", parameters, SendMessageOptions.DontRequireReceiver );
									o.BroadcastMessage( "mUpdateMaterial", SendMessageOptions.DontRequireReceiver );
								}
							}
						}
					}
				}
			}
		}

		if( _grid != null ) {
			GridParamsReader.ReadParams( this, _parameters );
		}

		InitializeTiles( ref dirty );
	}

	private void InitializeGrid() {
		if ( _grid != null ) {
			for ( int col = 0; col < Cols; col++ ) {
				for ( int row = 0; row < Rows; row++ ) {
					_grid[col,row].SendMessage( "mGridInitialized", this );
				}
			}
		}
	}

	/// <summary>
	/// Instantiate the specified prefab at the specified world position.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="position_WS">Position_WS.</param>
	public GameObject Instantiate( GameObject prefab, Vector3 position_WS ){
		if( prefab == null ) return null;
		
		return this.Instantiate( prefab, this.GridModel.FromWorldToGrid( position_WS ) );
	}

	/// <summary>
	/// Instantiate the specified prefab in the specified position
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="position_GRID">Position_ GRID.</param>
	public GameObject Instantiate( GameObject prefab, Vector2 position_GRID ){
		
		if( prefab == null ) return null;
		
		GameObject o = GameObject.Instantiate( prefab );

		SetAt( o, position_GRID, null );

		return o;
	}

	
	/// <summary>
	/// Sets at the specified position
	/// </summary>
	/// <param name="o">o.</param>
	/// <param name="position_GRID">Position_ GRID.</param>
	public void SetAt( GameObject o, Vector2 position_GRID, GridSetter gridSetter = null ) {
		// Y starts from the object's current height. With a GridSetter it adds the depth height,
		// and non-static objects with a GridController also add UpIncrement, of which only Y is
		// used. X and Z always come from the grid cell.
		Vector3 position = o.transform.position;
		
		if( gridSetter == null ) {
			gridSetter = o.GetComponent<GridSetter>();
		}
		
		if( gridSetter != null ) {
			position.y += this.GetY_forDepth( position_GRID.y, gridSetter );
					
			if( !gridSetter.IsStatic ) {
				GridController gc = o.GetComponent<GridController>();
				if( gc ) {
					position += gc.UpIncrement;
				}
			}
			
			gridSetter.mSet( position_GRID );
		}
		
		o.transform.position = this.GridModel.FromGridToWorld( position_GRID, position.y );
		o.transform.parent = this.transform;
	}

	/// <summary>
	/// Maps a row to a height between the baked-shadow level and 10 units above it. With Rows = 10,
	/// row 0 gives baked + 10, row 5 gives baked + 5 and row 10 gives baked. row is a float, so
	/// fractions are kept. When depth is off, globally or for the setter, row is forced to Rows, so
	/// the object sits at the lowest level.
	/// </summary>
	public float GetY_forDepth( float row, GridSetter gridSetter = null ){
		bool depth = _depth;
		depth &= gridSetter != null ? gridSetter.Depth : true;
		
		if( depth == false ) row = this.GridModel.Rows;

		float baked = ( Floor_Y_WS + GLOBALS.BAKED_SHADOW_Y_INCREMENT + 0.1f );
		float top = ( baked + 10 );
		float percentage = ( row / this.GridModel.Rows );

		return baked + ( ( top - baked  ) * ( 1 - percentage ) );
	}

	/// <summary>
	/// Sets the tyle color of all BoardTiles based on a prefab (see also CLEAN and DIRTY tags)
	/// </summary>
	/// <param name="tile">Tile.</param>
	public void SetPrefabTileStyle( GameObject tile ){
		PrefabTile = tile;
		
		string prefix;
		string sufix = string.Empty;
		TileColor tileColor = tile.GetComponent<TileColor>();

		prefix = tileColor.Prefix;
		sufix = tileColor.Sufix;

		// Fills the 3x6 frame-name table. Column 0 holds prefix + "0_0" + sufix for every variant,
		// and columns 1–5 carry the negative level and the variant; with prefix "P" and sufix "S",
		// _frames[2,3] is "P-3_2S".
		for (int i = 0; i < 3; i++) {
			_frames[i, 0] = prefix + "0" + "_" + "0" + sufix;
			for (int j = 1; j < 6; j++) {
				_frames[i, j] = prefix + (-j).ToString() + "_" + i + sufix;
			}
		}
	}

	private string[,] _frames = new string[3,6];
	/// <summary>
	/// randomizer must be 0–2 and dirtLevel 0–5, the bounds of the table; SetPrefabTileStyle must
	/// run first, or the entries are null.
	/// </summary>
	public string DirtFrame(int randomizer, int dirtLevel) {
		return _frames[randomizer, dirtLevel];
	}

}
