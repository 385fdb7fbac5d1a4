/*
 * Keeps a cols by rows table of Transform occupants laid out on the local XZ plane of an owner
 * Transform, one local unit per cell and centred on the owner. The [col, row] indexer is the
 * single place that stores cells, so Set and Free go through it, and placing an object snaps,
 * parents and freezes it. FromWorldToGrid and FromGridToWorld convert between world positions and
 * cells, and the occupancy queries, neighbour masks and clamping all build on them. Enumeration
 * walks the table with the column changing fastest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridModel : IEnumerable<Transform>
{
  /// <summary>
  /// Walks cells row by row: with Cols 2 and Rows 1, MoveNext gives (0,0), then (1,0), then moves
  /// to row 1 and returns false. Current is null for empty cells.
  /// </summary>
  class GridEnumerator : IEnumerator<Transform>
  {
    private GridModel _gridModel;

    private int _row;
    private int _col;

    public GridEnumerator(GridModel gridModel)
    {
      _gridModel = gridModel;
      Reset();
    }

    Transform IEnumerator<Transform>.Current
    {
      get {
        return _gridModel[_col, _row];
      }
    }

    public object Current
    {
      get
      {
        return _gridModel[_col, _row];
      }
    }


    public bool MoveNext()
    {
      bool ret = true;
      ++_col;
      if(_col >= _gridModel.Cols)
      {
        _col = 0;
        ++_row;
        if(_row >= _gridModel.Rows)
        {
          ret = false;
        }
      }
      return ret;
    }

    public void Reset()
    {
      // Column -1 makes the first MoveNext land on (0,0).
      _col = -1;
      _row = 0;
    }

    public void Dispose()
    {
      _gridModel = null;
    }
  }

  public int Rows;
  public int Cols;

  /// <summary>
  /// World position of cell (0,0), computed once in the constructor; it does not follow later moves
  /// of the owner.
  /// </summary>
  public Vector3 LowerLeft;

  private Transform[,] _matrix;
  private Transform _transform;

  /// <summary>
  /// Step that GetPosition adds for each neighbour direction; world and grid conversion use one
  /// local unit per cell regardless of it.
  /// </summary>
  public float TileSize = 1f;

  public GridModel(Transform transform, int cols, int rows)
  {
    _transform = transform;
    Cols = cols;
    Rows = rows;

    _matrix = new Transform[Cols, Rows];
    for(int col = 0; col < Cols; ++col)
    {
      for(int row = 0; row < Rows; ++row)
      {
        _matrix[col, row] = null;
      }
    }

    LowerLeft = FromGridToWorld(0, 0);
  }

  IEnumerator<Transform> IEnumerable<Transform>.GetEnumerator()
  {
    return new GridEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return new GridEnumerator(this);
  }

  /// <summary>
  /// Rows &gt;&gt; 1 equals Rows / 2 for non-negative counts, e.g. 5 gives 2; this offset centres
  /// the grid on the owner.
  /// </summary>
  public int HalfRows
  {
    get{
      return Rows >> 1;
    }
  }

  public int HalfCols
  {
    get{
      return Cols >> 1;
    }
  }


  public int MaxColLimit
  {
    get{
      return Cols - 1;
    }
  }
  
  public int MaxRowLimit
  {
    get{
      return Rows - 1;
    }
  }
  
  public int MinColLimit
  {
    get{
      return 0;
    }
  }
  
  public int MinRowLimit
  {
    get{
      return 0;
    }
  }

  public Transform this[Vector3 position]
  {
    get
    {
      return this[FromWorldToGrid(position)];
    }
    private set
    {
      this[FromWorldToGrid(position)] = value;
    }
  }

  public Transform this[Vector2 col_row]
  {
    get
    {
      return this[(int)col_row.x, (int)col_row.y];
    }
    private set
    {
      this[(int)col_row.x, (int)col_row.y] = value;
    }
  }

  /// <summary>
  /// The getter returns null outside the grid, so an empty cell and an outside one read the same.
  /// The setter is private, so callers use Set and Free.
  /// </summary>
  public Transform this[int col, int row]
  {
    get{
      if(IsOutOfBounds(col, row))
      {
        return null;
      }
      return _matrix[col, row];
    }
    private set{
      // Assigning the current occupant again skips the snapping and re-parenting below.
      if(value == _matrix[col, row])
      {
        return;
      }
      if(!IsOutOfBounds(col, row))
      {
        _matrix[col, row] = value;
        // A new occupant is snapped to the cell at its own height, parented to the owner and given
        // identity local rotation. Its Rigidbody, if any, is stopped and frozen so physics cannot
        // push it off the cell.
        if(value)
        {
          value.position = FromGridToWorld(col, row, value.transform.position.y);
          value.parent = _transform;
          value.localRotation = new Quaternion();
          
          if(value.GetComponent<Rigidbody>())
          {
            value.GetComponent<Rigidbody>().velocity = Vector3.zero;
            value.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
          }
        }
      }
    }
  }

  public bool Set(Vector2 p, Transform t)
  {
    return Set((int)p.x, (int)p.y, t);
  }

  /// <summary>
  /// t is moved to the cell's world position even when the cell is outside the grid, but it is
  /// stored only inside; the result says whether it was stored.
  /// </summary>
  public bool Set(int col, int row, Transform t)
  {
    if( t!= null)
    {
      t.position = FromGridToWorld(col, row, t.position.y);
    }
    bool ret = false;
    if(!IsOutOfBounds(col, row))
    {
      this[col, row] = t;
      ret = true;
    }
    return ret;
  }

  /// <summary>
  /// Rounds t's current position to the nearest cell and places t there.
  /// </summary>
  public bool Set(Transform t)
  {
    if(t == null)
    {
      return false;
    }
    Vector2 p = FromWorldToGrid(t.position);
    return Set((int)p.x, (int)p.y, t);
  }

  public bool Free(Vector3 p)
  {
    return Free(FromWorldToGrid(p));
  }

  public bool Free(Vector2 p)
  {
    return Free((int)p.x, (int)p.y);
  }

  /// <summary>
  /// Only the reference is dropped; the Transform keeps its parent and position.
  /// </summary>
  public bool Free(int col, int row)
  {
    bool ret = false;
    if(!IsOutOfBounds(col, row))
    {
      this[col, row] = null;
      ret = true;
    }
    return ret;
  }

  public bool IsOutOfBounds(Vector3 pos)
  {
    return IsOutOfBounds(FromWorldToGrid(pos));
  }

  public bool IsOutOfBounds(Vector2 pos)
  {
    return IsOutOfBounds((int)pos.x, (int)pos.y);
  }

  public bool IsOutOfBounds(int col, int row)
  {
    return (col > MaxColLimit) || (col < MinColLimit) || (row > MaxRowLimit) || (row < MinRowLimit);
  }

  public bool IsBusy(Vector3 pos)
  {
    return IsBusy(FromWorldToGrid(pos));
  }

  public bool IsBusy(Vector2 pos)
  {
    return IsBusy((int)pos.x, (int)pos.y);
  }

  /// <summary>
  /// Cells outside the grid count as not busy, which makes off-grid neighbours free in
  /// BusyPositions.
  /// </summary>
  public bool IsBusy(int col, int row)
  {
    if(IsOutOfBounds(col, row))
    {
      return false;
    }
    
    return _isBusy(col, row);
  }

  /// <summary>
  /// True only when every row of col is occupied; the loop stops at the first free cell. A column
  /// outside the grid gives false, and Rows 0 gives true.
  /// </summary>
  public bool IsBusyCol(int col)
  {
    bool busy = false;

    for(int aRow = 0; aRow < Rows && !busy; busy |= !IsBusy(col, aRow), ++aRow);

    return !busy;
  }

  public bool IsBusyRow(int row)
  {
    bool busy = false;
    
    for(int aCol = 0; aCol < Cols && !busy; busy |= !IsBusy(aCol, row), ++aCol);
    
    return !busy;
  }

  /// <summary>
  /// With Cols 5, local x -2 rounds to column 0 and local x 2.4 rounds to column 4. Results can
  /// fall outside the grid, so callers check IsOutOfBounds.
  /// </summary>
  public Vector2 FromWorldToGrid(Vector3 p)
  {
    p = _transform.InverseTransformPoint(p);
    int col = Mathf.RoundToInt(p.x) + HalfCols;
    int row = Mathf.RoundToInt(p.z) + HalfRows;
    return new Vector2(col, row);
  }

  public Vector3 FromGridToWorld(Vector2 p)
  {
    return FromGridToWorld(p, 0f);
  }

  public Vector3 FromGridToWorld(Vector2 p, float y)
  {
    return FromGridToWorld((int)p.x, (int)p.y, y);
  }

  public Vector3 FromGridToWorld(int col, int row)
  {
    return FromGridToWorld(col, row, 0f);
  }
  
  public Vector3 FromGridToWorld(int col, int row, float y)
  {
    // Inverse of FromWorldToGrid for whole cells. With Cols 4, columns 0 to 3 sit at local x -2 to
    // 1, so an even count puts one more cell on the negative side.
    return _transform.TransformPoint(new Vector3((col - HalfCols), y, row - HalfRows));
  }

  public Vector2 GetPosition(Vector3 p, int gridPosition)
  {
    return GetPosition(FromWorldToGrid(p), gridPosition);
  }

  public Vector2 GetPosition(Vector2 p, int gridPosition)
  {
    return GetPosition((int)p.x, (int)p.y, gridPosition);
  }
  
  /// <summary>
  /// Flags add up, so N | E from (2, 3) with TileSize 1 gives (3, 4), while N | S cancel out. The
  /// result is not bounds-checked.
  /// </summary>
  public Vector2 GetPosition(int col, int row, int gridPosition)
  {
    Vector2 gPosition = new Vector2(col, row);
    if((gridPosition & (int)GridPositions.N) != 0)
    {
      gPosition.y += TileSize;
    }
    if((gridPosition & (int)GridPositions.S) != 0)
    {
      gPosition.y -= TileSize;
    }
    if((gridPosition & (int)GridPositions.E) != 0)
    {
      gPosition.x += TileSize;
    }
    if((gridPosition & (int)GridPositions.W) != 0)
    {
      gPosition.x -= TileSize;
    }
    if((gridPosition & (int)GridPositions.NE) != 0)
    {
      gPosition.y += TileSize; gPosition.x += TileSize;
    }
    if((gridPosition & (int)GridPositions.NW) != 0)
    {
      gPosition.y += TileSize; gPosition.x -= TileSize;
    }
    if((gridPosition & (int)GridPositions.SE) != 0)
    {
      gPosition.y -= TileSize; gPosition.x += TileSize;
    }
    if((gridPosition & (int)GridPositions.SW) != 0)
    {
      gPosition.y -= TileSize; gPosition.x -= TileSize;
    }
    return gPosition;
  }

  public Vector3 Trunk(Vector3 pos)
  {
    Vector2 p = FromWorldToGrid(pos);
    Trunk(ref p);
    Vector3 ret = FromGridToWorld(p, pos.y);
    return ret;
  }

  /// <summary>
  /// Clamps a cell into the grid, e.g. (-1, 9) on a 5 by 5 grid becomes (0, 4).
  /// </summary>
  public void Trunk(ref Vector2 p)
  {
    p.x = ((p.x < MinColLimit) ? MinColLimit : ((p.x > MaxColLimit) ? MaxColLimit : p.x));
    p.y = ((p.y < MinRowLimit) ? MinRowLimit : ((p.y > MaxRowLimit) ? MaxRowLimit : p.y));
  }
  
  /// <summary>
  /// Powers of two, so directions can be ORed into one mask.
  /// </summary>
  public enum GridPositions
  {
    N = 1,
    S = 2,
    E = 4,
    W = 8,
    NE = 16, 
    NW = 32,
    SE = 64,
    SW = 128
  }

  public int BusyPositions(Vector3 p_WS)
  {
    return BusyPositions(FromWorldToGrid(p_WS));
  }

  public int BusyPositions(Vector2 p_WS)
  {
    return BusyPositions((int)p_WS.x, (int)p_WS.y);
  }

  /// <summary>
  /// Bit mask of the eight neighbours that hold an occupant; with only north and southeast busy,
  /// the result is 1 | 64 = 65.
  /// </summary>
  public int BusyPositions(int col, int row)
  {
    int res = 0;

    res = IsBusy(GetPosition(col, row, (int)GridPositions.N))  ? (res | (int)GridPositions.N  ) : res  ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.S))  ? (res | (int)GridPositions.S)  : res  ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.E))  ? (res | (int)GridPositions.E ) : res ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.W))  ? (res | (int)GridPositions.W)  : res ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.NE)) ? (res | (int)GridPositions.NE ) : res ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.NW)) ? (res | (int)GridPositions.NW)  : res ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.SE)) ? (res | (int)GridPositions.SE)  : res ;
    res = IsBusy(GetPosition(col, row, (int)GridPositions.SW)) ? (res | (int)GridPositions.SW)  : res ;

    return res;
  }

  /// <summary>
  /// Manhattan distance in cells: from (1, 2) to (4, 0) it is 3 + 2 = 5.
  /// </summary>
  public static int GridDistance(Vector2 a, Vector2 b)
  {
    Vector2 distV2 = b - a;
    return (int)Mathf.Abs(distV2.x) + (int)Mathf.Abs(distV2.y);
  }

  /// <summary>
  /// Clears the references only; occupants are neither destroyed nor unparented.
  /// </summary>
  public void Destroy()
  {
    for(int col = 0; col < Cols; ++col)
    {
      for(int row = 0; row < Rows; ++row)
      {
        _matrix[col, row] = null;
      }
    }
  }

  private bool _isBusy(int col, int row)
  {
    return _matrix[col, row] != null;
  }
}
