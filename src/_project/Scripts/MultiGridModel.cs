/*
 * Models a rectangular board of GridTile cells addressed by column and row. The board is centred
 * on a Transform, with one local unit per tile, so tile (HalfCols, HalfRows) sits at the local
 * origin. World positions become cells by rounding local x and z; cells become world positions by
 * subtracting the half sizes and transforming. The Set, Free, Clean, Count and IsBusy families
 * accept world, Vector2 or integer coordinates and pass them to the integer overload, which checks
 * bounds. Neighbour queries turn GridPositions bit flags into offsets.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

public class MultiGridModel : IEnumerable<GridTile>
{
	// Nombre de celdas que tiene el escenario por filas y columnas.
	public int Rows;
	public int Cols;
	
	/// column and row property
	public int HalfRows { get { return (Rows >> 1); } }
	/// <summary>
	/// The half sizes use an integer shift, so odd sizes round down. 7 columns give HalfCols 3,
	/// mapping columns 0..6 to local x -3..3. 8 columns give 4, mapping 0..7 to local x -4..3.
	/// </summary>
	public int HalfCols { get { return (Cols >> 1); } }
	
	/// <summary>
	/// Inclusive index limits used by IsOutOfBounds and Trunk.
	/// </summary>
	public int MaxColLimit { get { return Cols - 1; } }
	public int MaxRowLimit { get { return Rows - 1; } }
	public int MinColLimit { get { return 0; } }
	public int MinRowLimit { get { return 0; } }
	
	// Posición (en mundo) del centro de la celda inferior izquierda del escenario.
	public Vector3 LowerLeft;

	// Matriz de celdas.
	private GridTile[,] _matrix;

	private Transform _transform;
	
	// Tamaño de las celdas en unidades de mundo.
	public float TileSize = 1.0f;	// Es constante en todos ls parametros de este script, se uso como mecanismo para salvar errores en el inspector

	/// <summary>
	/// Bit flags, so several directions can be combined in one int for GetPosition and returned
	/// together by BusyPositions.
	/// </summary>
	public enum GridPositions
	{
        None = 0,
        N = 1,
        S = 2,
        E = 4,
        W = 8,
		NE = 16,
		NW = 32,
		SE = 64,
		SW = 128,
	}
	
	/// <summary>
	/// None adds no offset in GetPosition, so it stands for the cell itself, ahead of the four
	/// orthogonal neighbours.
	/// </summary>
	public static GridPositions[] AllDirections = new GridPositions[] 
	{ 
		GridPositions.None, 
		GridPositions.N, 
		GridPositions.S, 
		GridPositions.W,
		GridPositions.E 
	};
	
	public static GridPositions[] FourDirections = new GridPositions[] 
	{ 
		GridPositions.N, 
		GridPositions.S, 
		GridPositions.W,
		GridPositions.E 
	};
	
	///////////////////////////////////////////////////////////////////////////
	private class GridEnumerator : IDisposable, IEnumerator, IEnumerator<GridTile>
	{
		private int _row;
		private int _col;
        private MultiGridModel _gridModel;

        //////////////////////////////////
        public GridEnumerator(MultiGridModel gridModel)
        {
            _gridModel = gridModel;
            Reset();
        } 

		//////////////////////////////////
		GridTile IEnumerator<GridTile>.Current
        {
			// Reads through the bounds-checked indexer. Before the first MoveNext (column -1) or
			// after the last cell, Current is null.
			get { return _gridModel[_col, _row]; }
        } 

		//////////////////////////////////
		public object Current
        {
			get { return _gridModel[_col, _row]; }
        }

        // Inherited from IEnumerator
        //////////////////////////////////
        public bool MoveNext()
        {
			// Advances the column first and wraps into the next row. Cells come out as (0,0),
			// (1,0) … (Cols-1,0), (0,1) and so on. After the last cell of the last row it returns
			// false. Reset starts the column at -1, so the first MoveNext lands on column 0.
			bool notFinished = true;
			_col++;
			if (_col >= _gridModel.Cols)
			{
				_col = 0;
				_row++;
				if (_row >= _gridModel.Rows)
				{
					notFinished = false;
				}
			}

			return notFinished;
        }

        // Inherited from IEnumerator
        //////////////////////////////////
        public void Reset()
        {
			_col = -1;
            _row = 0;
        }

        // Inherited from IDisposable
        public void Dispose()
        {
            _gridModel = null;
        }
    }
	
	
	//////////////////////////////////
	IEnumerator<GridTile> IEnumerable<GridTile>.GetEnumerator()
    {
        return new GridEnumerator(this);
    }

	//////////////////////////////////
    IEnumerator IEnumerable.GetEnumerator()
    {
        return new GridEnumerator(this);
    }

	
	
	///////////////////////////////////////////////////////////////////////////
	public MultiGridModel (Transform transform, int cols, int rows)
	{
		_transform = transform;
		Cols = cols;
		Rows = rows;
		
		// Inicializa la matriz y se asegura de que cada celda esta inicializada.
		_matrix = new GridTile[Cols, Rows];
		for (int col=0;col<Cols;col++)
		{
			for (int row=0;row<Rows;row++)
			{
				_matrix[col,row] = new GridTile();
			}
		}
		
		// World position of cell (0,0) at local height 0. On a 7x5 grid that is local (-3, 0, -2)
		// transformed to world space.
		LowerLeft = FromGridToWorld(0, 0);
	}
	#region GridTiles Properties
	public GridTile this[Vector3 position]
	{
		get
		{
			// Rounding maps any point within half a tile of a cell centre to that cell. Points off
			// the board read as null.
			return this[FromWorldToGrid(position)];
		}
		private set
		{
			this[FromWorldToGrid(position)] = value;
		}
	}

	public GridTile this[Vector2 col_row]
	{
		get
		{
			// The casts truncate toward zero, so (2.9, -0.5) reads cell (2, 0).
			return this[(int)col_row.x, (int)col_row.y];
		}
		private set
		{
			this[(int)col_row.x, (int)col_row.y] = value;
		}
	}

	public GridTile this[int col, int row]
	{
		get
		{
			// Out-of-range cells read as null rather than throwing; the SendMessage methods check
			// for that null.
			if(!IsOutOfBounds(col, row))
				return _matrix[col, row];
			else return null;
		}
		private set
		{
			if(value == _matrix[col, row])
				return;

			if(!IsOutOfBounds(col, row))
				_matrix[col, row] = value;
		}
	}
	#endregion
	#region Set
	public bool Set(Transform t, bool ethereal)
	{
		// colocar t segun Vector2
		if (t == null)
		{
			return false;
		}

		// The transform's own position picks the cell; the next overload then snaps the transform
		// to that cell's centre.
		Vector2 colrow = FromWorldToGrid(t.position);

		return Set((int)colrow.x, (int)colrow.y, t, ethereal);
    }

	public bool Set(Vector2 p, Transform t, bool ethereal)
	{
		return Set((int)p.x, (int)p.y, t, ethereal);
	}
		
	public bool Set(int col, int row, Transform t, bool ethereal)
	{
		if(t != null)
		{
			// Snapping happens before the bounds check. An out-of-range cell still moves t to
			// where that cell would be, and the call returns false.
			t.position = FromGridToWorld(col, row, t.position.y);
		}
			
        bool result = false;
		if(t != null && !IsOutOfBounds(col, row))
		{
			// The transform is wrapped in a new GridBuck and added to the tile, which can hold
			// several. The transform is then re-parented under the grid transform.
			this[col, row].Add(new GridBuck(t, ethereal));
			if(t.parent != _transform)
			{
				t.parent = _transform;
			}

			result = true;
        }

        return result;
    }
	
	public bool Set(Vector2 p, GridBuck gridBuck)
	{
		return Set((int)p.x, (int)p.y, gridBuck);
	}
	
	public bool Set(int col, int row, GridBuck gridBuck)
	{
		if (gridBuck.transform != null)
		{
			gridBuck.transform.position = FromGridToWorld(col, row, gridBuck.transform.position.y);
		}

		bool result = false;
		if (!IsOutOfBounds(col, row))
		{
			this[col, row].Add(gridBuck);
			if (gridBuck.transform != null && gridBuck.transform.parent != _transform)
			{
				gridBuck.transform.parent = _transform;
			}

			result = true;
		}
		return result;
	}
	
	public bool Set(int col, int row, GridTile g)
	{
		if(g == null)
		{
			return false;
		}

		bool result = false;
		if(!IsOutOfBounds(col, row))
		{
			// Replaces the whole tile object through the private indexer setter, instead of adding
			// to the existing tile.
			this[col, row] = g;
			result = true;
		}

        return result;
    }
	
	#endregion
	
	#region Clean
	
	public bool Clean(Vector3 p)
	{
		return Clean(FromWorldToGrid(p));
	}
	
	public bool Clean(Vector2 p)
	{
		return Clean((int)p.x, (int)p.y);
	}
	
	public bool Clean(int col, int row)
	{
        bool result = false;
		if(!IsOutOfBounds(col, row))
		{
			this[col, row].Clean();
			result = true;
		}

        return result;
    }
	
	#endregion
	
	#region Free
	
	public bool Free(Vector3 p, Transform t)
	{
		return Free(FromWorldToGrid(p), t);
	}
	
	public bool Free(Vector2 p, Transform t)
	{
		return Free((int)p.x, (int)p.y, t);
	}
	
	public bool Free(int col, int row, Transform t)
	{
        bool result = false;
		if(!IsOutOfBounds(col, row))
		{
			this[col, row].Free(t);
			result = true;
		}

        return result;
    }
	
	public bool Free(Vector2 p, GridBuck buck)
	{
		return Free((int)p.x, (int)p.y, buck);
	}
	
	public bool Free(int col, int row, GridBuck buck)
	{
        bool result = false;
		if(!IsOutOfBounds(col, row))
		{
			this[col, row].Free(buck);
			result = true;
		}

        return result;
    }
	#endregion
	
	#region outOfBount
	public bool IsOutOfBounds(Vector2 pos)
	{
		return IsOutOfBounds((int)pos.x, (int)pos.y);
	}

	public bool IsOutOfBounds(Vector3 pos)
	{
		return IsOutOfBounds(FromWorldToGrid(pos));
	}

	public bool IsOutOfBounds(int col, int row)
	{	
		// False only when 0 <= col <= Cols-1 and 0 <= row <= Rows-1. With 7 columns, col 7 or col
		// -1 is out of bounds.
		return (col<=MaxColLimit && col>=MinColLimit && row<=MaxRowLimit && row>=MinRowLimit)?false:true;
	}
	#endregion
	
	#region IsBusy
	public bool IsBusy(Vector2 pos)
	{
		return IsBusy((int)pos.x, (int)pos.y);
	}
	
	public bool IsBusy(Vector3 pos) 
	{
		return IsBusy(FromWorldToGrid(pos));
	}
	
	public bool IsBusy(int col, int row)
	{		
		// Si está fuera de los límites, lo devuelve ocupado.
		if (IsOutOfBounds(col, row))
		{
			return true;
		} 
		else
		{
			return (_isBusy(col, row)); // Devuelve el estado de ocupación de la celda.
		}

	}

	public bool IsBusyCol(int col)
	{
		bool result = false;
		// result becomes true at the first free cell, which stops the loop. The column counts as
		// busy only when every row is busy. A grid with zero rows gives true.
		for (int row = 0; !result && (row < Rows); result |= !IsBusy(col, row), row++);

		return !result;
	}

	public bool IsBusyRow(int row)
	{
		bool result = false;
		// Same scan across the columns: the row is busy only if none of its cells is free.
		for (int col = 0; !result && (col < Cols); result |= !IsBusy(col, row), col++);

		return !result;
	}
	#endregion

	#region Count
	public int Count(Vector3 pos)
	{
		return Count(FromWorldToGrid(pos));
	}
	
	public int Count(Vector2 pos)
	{
		return Count((int)pos.x, (int)pos.y);
	}
	
	public int Count(int col, int row)
	{
		// Out-of-range cells count as holding nothing.
		if(IsOutOfBounds(col, row))
			return 0;
		
		return _matrix[col, row].Count;
	}
	#endregion
	
	#region SendMessage
	public void SendMessage(Transform invoker, Vector2 pos, string message, object o)
	{
        // An out-of-range position gives a null tile, and the message is dropped.
        GridTile gridTile = this[pos];
		if(gridTile != null)
		{
			gridTile.SendMessage(invoker, message, o);
		}
	}
	
	public void SendMessage(Transform invoker, Vector2 pos, string message)
	{
		GridTile gridTile = this[pos];
		if(gridTile != null)
		{
			this[pos].SendMessage(invoker, message);
		}
	}
	
	public void SendMessage(Vector2 pos, string message, object o)
	{
		GridTile gridTile = this[pos];
		if(gridTile != null)
		{
			this[pos].SendMessage(message, o);
		}
	}
	
	public void SendMessage(Vector2 pos, string message)
	{
        GridTile gridTile = this[pos];
		if(gridTile != null)
		{
			gridTile.SendMessage(message);
		}
	}
	
	public void SendmOver(GridController invoker, Vector2 pos)
	{
		GridTile gridTile = this[pos];
		if(gridTile != null)
		{
			gridTile.SendmOver(invoker);
		}
	}
	#endregion

	#region UtilityConvertions
	public Vector2 FromWorldToGrid(Vector3 p)
	{
		// Se pasa del mundo local al grid
		p = _transform.InverseTransformPoint(p);

		// Se necesita Int en decimal a entero , para facilitar el calculo del indice
		int col = Mathf.RoundToInt(p.x) + HalfCols;
		// Mathf.RoundToInt rounds halves to even, so local x of 0.5 and -0.5 both give 0 before
		// the offset. With 7 columns, local x 2.6 rounds to 3, and 3 + 3 gives column 6.
		int row = Mathf.RoundToInt(p.z) + HalfRows;
		
		return new Vector2(col, row);
	}
	
	public Vector2 FromWorldToGridF(Vector3 p)
	{
		// Se pasa del mundo local al grid
		p = _transform.InverseTransformPoint(p);

		// Keeps the fraction for smooth positions: local x 1.25 with HalfCols 3 gives column 4.25.
		float col = p.x + HalfCols;
		float row = p.z + HalfRows;

		return new Vector2(col, row);
	}
	
	public Vector3 FromGridToWorld(Vector2 p)
	{
		// Se deja la posición en y por defecto :: cero
		return FromGridToWorld(p, 0.0f);
	}
	
	public Vector3 FromGridToWorld(Vector2 p, float y)
	{
		return FromGridToWorld((int)p.x, (int)p.y, y);
	}
	
	public Vector3 FromGridToWorld(int col, int row)
	{
		return FromGridToWorld(col, row, 0.0f);
	}
	
	public Vector3 FromGridToWorld(int col, int row, float y)
	{
		// Inverse of FromWorldToGrid: column 6 of 7 gives local x 3. The given y is used as the
		// local height before transforming.
		Vector3 result = new Vector3((col-HalfCols), y, (row-HalfRows));
		
		// Se convierte de local físico a mundo físico
		result = _transform.TransformPoint(result);
		
		return result;
	}
	
	public Vector3 FromGridToWorldF(Vector2 p)
	{
		return FromGridToWorldF(p, _transform.position.y);
	}
	
	public Vector3 FromGridToWorldF(Vector2 p, float y)
	{
		Vector3 result = new Vector3((p.x - HalfCols), y, (p.y-HalfRows));
		
		// Se convierte de local físico a mundo físico
		result = _transform.TransformPoint(result);
		
		return result;
	}

	public Vector2 GetPosition(Vector3 p, int gridPosition)
	{
		return GetPosition(FromWorldToGrid(p), gridPosition, 1);
	}
	
	public Vector2 GetPosition(Vector2 p, int gridPosition)
	{
		return GetPosition((int)p.x , (int)p.y , gridPosition, 1);
	}
	
	public Vector2 GetPosition(int col, int row, int gridPosition)
	{
		return GetPosition(col , row , gridPosition, 1);
	}
	
	public Vector2 GetPosition(Vector3 p, int gridPosition, int tiles)
	{
		return GetPosition(FromWorldToGrid(p), gridPosition, tiles);
	}
	
	public Vector2 GetPosition(Vector2 p, int gridPosition, int tiles)
	{
		return GetPosition((int)p.x , (int)p.y , gridPosition, tiles);
	}
	
	/// <summary>
	/// Each set flag adds its offset, so combined flags add up. N|E with tiles 2 moves (3,3) to
	/// (5,5), while N|S cancel out. Each offset is TileSize times tiles.
	/// </summary>
	public Vector2 GetPosition(int col, int row, int gridPosition, int tiles)
	{
		Vector2 result = new Vector2(col, row);
		
		if ((gridPosition & (int)GridPositions.N) > 0)
		{
			result.y += TileSize*tiles;
		}
		if ((gridPosition & (int)GridPositions.S) > 0)
		{
			result.y -= TileSize*tiles;
		}
		
		if ((gridPosition & (int)GridPositions.E) > 0)
		{
			result.x += TileSize*tiles;
		}
		
		if ((gridPosition & (int)GridPositions.W) > 0)
		{
			result.x -= TileSize*tiles;
		}
		
		if ((gridPosition & (int)GridPositions.NE) > 0)
		{
			result.y += TileSize*tiles;
			result.x += TileSize*tiles;
		}
			
		if ((gridPosition & (int)GridPositions.NW) > 0)
		{
			result.y += TileSize*tiles;
			result.x -= TileSize*tiles;
		}
		
		if ((gridPosition & (int)GridPositions.SE) > 0)
		{
			result.y -= TileSize*tiles;
			result.x += TileSize*tiles;
		}
			
		if ((gridPosition & (int)GridPositions.SW) > 0)
		{
			result.y -= TileSize*tiles;
			result.x -= TileSize*tiles;
		}
		
		return result;
	}
	
	#endregion
	
	#region FindWays
	
	//Trunk mantiene la posición en el rango válido de busqueda de caminos.
    public Vector3 Trunk(Vector3 pos)
	{
		// Clamps in cell space, then converts back, so a point off the board lands on the centre
		// of the nearest edge cell.
		Vector2 colRow = FromWorldToGrid(pos);
		Trunk(ref colRow);

		Vector3 result = FromGridToWorld(colRow, pos.y);
		return result;
	}
	
	public void Trunk(ref Vector2 p)
	{
		// Clamps each axis to 0..MaxColLimit and 0..MaxRowLimit. On a 7x5 grid, (-2, 9) becomes
		// (0, 4).
		p.x = p.x < MinColLimit ? MinColLimit : p.x > MaxColLimit ? MaxColLimit : p.x;
		p.y = p.y < MinRowLimit ? MinRowLimit : p.y > MaxRowLimit ? MaxRowLimit : p.y;
	}
	
	public int BusyPositions(Vector3 p_WS)
	{
		return BusyPositions(FromWorldToGrid(p_WS));
	}
	
	public int BusyPositions(Vector2 p_WS)
	{
		return BusyPositions((int)p_WS.x,(int)p_WS.y);
	}
	
	public int BusyPositions(int col, int row)
	{
		int result = 0;
		
		// Tests each of the eight neighbours one step away. IsBusy reports off-board neighbours as
		// busy. Corner cell (0,0) therefore always has S, W, SE, SW and NW set.
		result = IsBusy(GetPosition(col,row,(int)GridPositions.N)   ) ? result | (int)GridPositions.N   : result;
		result = IsBusy(GetPosition(col,row,(int)GridPositions.S)   ) ? result | (int)GridPositions.S   : result;
		result = IsBusy(GetPosition(col,row,(int)GridPositions.E)   ) ? result | (int)GridPositions.E   : result;
		result = IsBusy(GetPosition(col,row,(int)GridPositions.W)   ) ? result | (int)GridPositions.W   : result; 
		result = IsBusy(GetPosition(col,row,(int)GridPositions.NE)  ) ? result | (int)GridPositions.NE  : result; 
		result = IsBusy(GetPosition(col,row,(int)GridPositions.NW)  ) ? result | (int)GridPositions.NW  : result; 
		result = IsBusy(GetPosition(col,row,(int)GridPositions.SE)  ) ? result | (int)GridPositions.SE  : result; 
		result = IsBusy(GetPosition(col,row,(int)GridPositions.SW)  ) ? result | (int)GridPositions.SW  : result; 
		
		return result;
	}
	#endregion
	
	#region Distance
	public static int GridDistance (Vector2 a, Vector2 b)
	{
		Vector2 resta = b-a;
		// Manhattan distance in whole cells: (1,2) to (4,0) gives 3 + 2 = 5.
		return (int)Mathf.Abs(resta.x) + (int)Mathf.Abs(resta.y);
	}
	#endregion

	#region Destroy
	public void Destroy()
	{
		for (int c=0;c<Cols;c++)
		{
			for (int r=0;r<Rows;r++)
			{
                // Each tile is told to destroy itself, then its slot is nulled, so the indexer
                // returns null for that cell afterwards.
                _matrix[c ,r].SendMessage("Destroy");
				_matrix[c,r] = null;
			}
		}
	}
	#endregion
	
	private bool _isBusy(int col,int row)
	{		
		// Reads the matrix directly; callers are expected to have checked bounds first.
		return _matrix[col, row].IsBusy();
	}
}
