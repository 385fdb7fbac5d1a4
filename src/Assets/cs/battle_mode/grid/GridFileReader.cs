/*
 * Loads a grid description from a Resources text asset into a MultiGridModel, two per-cell tables
 * and a parameter dictionary. LoadFromResources splits the text into lines and takes the first two
 * parseable "name: integer" lines as the column and row counts. It hands each later line to
 * SetTypes, which fills cell types and dirty values, and falls back to GetKeyValue for lines that
 * set no cell. A coordinate may be a number, one of the CENTER, START and LIMIT keywords, or an
 * inclusive range; GetPositions and GetValue resolve all of these.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GridFileReader
{
  /// <summary>
  /// Keywords that GetValue(s, count) turns into count / 2, 0 and count - 1 for a coordinate.
  /// </summary>
  public static string CENTER = "CENTER";
  public static string LIMIT  = "LIMIT";
  public static string START  = "START";
  /// <summary>
  /// Divides a line into a left and a right side; each parser here rejects a line that does not
  /// split into exactly two parts on it.
  /// </summary>
  public static char SEPARARTOR = ':';
  public static char VALUE_SEPARATOR = ',';
  /// <summary>
  /// Joins two coordinate values into an inclusive range, e.g. "2_4" gives 2, 3 and 4.
  /// </summary>
  public static char RANGE = '_';
  public static string COMMENT = "#";
  public static string EMPTY = "EMPTY";
  public static string HOLE = "HOLE";
  /// <summary>
  /// Fill value for dirty cells that no line gives a third number.
  /// </summary>
  public static int DIRTY_NO_VALUE = int.MaxValue;

  /// <summary>
  /// Returns null, leaving gridTypes and dirty null, when the asset is missing or either count
  /// cannot be found. parameters must be non-null once any line falls through to key:value parsing,
  /// since it is read and written in place.
  /// </summary>
  public static MultiGridModel LoadFromResources(Transform owner, string resourceName, 
                                                out string[,] gridTypes, ref Dictionary<string,string> parameters, out int[,] dirty)
  {
    dirty = null;
    gridTypes = null;
    MultiGridModel multiGridModel = null;
    TextAsset textAsset = Resources.Load(resourceName) as TextAsset;

    if (textAsset != null)
    {
      string[] lines = textAsset.text.Split('\n');

      Resources.UnloadAsset(textAsset);

      int lineNumber = 0;

      int cols = -1;
      int rows = -1;
      // The name before ':' is not checked: the first line whose value parses as an integer is the
      // column count, and the next such line is the row count.
      while (cols == -1 && lineNumber < lines.Length)
      {
        cols = GetValueFromLine(lines[lineNumber++]);
      }

      while (rows == -1 && lineNumber < lines.Length)
      {
        rows = GetValueFromLine(lines[lineNumber++]);
      }

      if (cols == -1 || rows == -1)
      {
        return null;
      }

      // Both tables are indexed [col, row], the same order SetTypes writes them in.
      multiGridModel = new MultiGridModel(owner, cols, rows);
      gridTypes = new string[cols, rows];
      dirty = new int[cols,rows];
      for (int i = 0; i < cols; ++i)
      {
        for (int j = 0; j < rows; ++j)
        {
          dirty[i, j] = DIRTY_NO_VALUE;
        }
      }

      // Lines after the counts are tried as cell lines first; only when one assigns no cell is it
      // read as key:value, and a key seen again overwrites the earlier value.
      for (int i = lineNumber; i < lines.Length; ++i)
      {
        bool tieneFormatoLaGrid = SetTypes(lines[i], cols, rows, ref gridTypes, ref dirty);
        if(!tieneFormatoLaGrid)
        {
          string line = lines[i];
          string key, value;
          if (GetKeyValue(ref line, out key, out value))
          {
            if(!parameters.ContainsKey(key))
            {
              parameters.Add(key, value);
            }
            else
            {
              parameters[key] = value;
            }
          }
        }
      }
    }
    return multiGridModel;
  }

  public static bool IsValidLine(ref string line)
  {
    if(string.IsNullOrEmpty(line))
    {
      return false;
    }
    if(line.StartsWith(COMMENT))
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Requires exactly one ':', so "TILE: a:b" fails. Unlike SetTypes, this does not strip a '#'
  /// that is not at the start, so the text after it stays in the value.
  /// </summary>
  public static bool GetKeyValue(ref string line, out string key, out string value)
  {
    key = value = null;

    if(!IsValidLine(ref line))
    {
      return false;
    }
    
    bool ret = false;
    string[] splittedLine = line.Split(SEPARARTOR);
    if(splittedLine.Length != 2)
    {
      return ret;
    }
    key = splittedLine[0].Trim();
    value = splittedLine[1].Trim();
    return true;
  }

  /// <summary>
  /// Null or empty input gives null; otherwise the comma-separated pieces, each trimmed, e.g. " a ,
  /// b" gives "a" and "b".
  /// </summary>
  public static string[] SeparateInto(string line)
  {
    if(string.IsNullOrEmpty(line))
    {
      return null;
    }

    string[] values = line.Trim().Split(GridFileReader.VALUE_SEPARATOR);
    for(int i = 0; i < values.Length; ++i)
    {
      values[i] = values[i].Trim();
    }

    return values;
  }

  /// <summary>
  /// Reads "col,row[,dirty]: type" and writes type and dirty into every listed cell. With cols 7
  /// and rows 5, "START_CENTER,LIMIT,2: HOLE" gives columns 0 to 3 and row 4, so four cells get
  /// "HOLE" and dirty 2. Returns true only when at least one cell was written.
  /// </summary>
  private static bool SetTypes(string line, int cols, int rows, ref string[,] gridTypes, ref int[,] dirty)
  {
    bool ret = false;

    if(string.IsNullOrEmpty(line))
    {
      return ret;
    }
    if(line.StartsWith(COMMENT))
    {
      return ret;
    }
    // Drops a trailing comment, so "1,1: HOLE # note" keeps only "HOLE" as the type.
    line = line.Split(COMMENT.ToCharArray())[0];

    string[] splittedLine = line.Split(SEPARARTOR);
    if(splittedLine.Length != 2)
    {
      return ret;
    }

    string[] res = splittedLine[0].Split(VALUE_SEPARATOR);

    if(res.Length < 2)
    {
      return ret;
    }
    int[] res_col = GetPositions(res[0], cols);
    int[] res_rows = GetPositions(res[1], rows);

    int d = DIRTY_NO_VALUE;
    // The optional third field uses the keyword-free GetValue, so text that is not a number stores
    // -1 rather than DIRTY_NO_VALUE.
    if(res.Length > 2)
    {
      d = GetValue(res[2]);
    }

    string type = GetGridType(splittedLine[1]);

    for(int i = 0; i < res_col.Length; ++i)
    {
      for(int j = 0; j < res_rows.Length; ++j)
      {
        ret = true;
        try
        {
          gridTypes[res_col[i], res_rows[j]] = type;
          dirty[res_col[i], res_rows[j]] = d;
        }
        catch(System.Exception e)
        {
          // An index outside the tables lands here; the indices are logged and the exception
          // rethrown, so loading stops.
          Debug.LogError(" i " + i +" j " + j + "  res_col.Length; " + res_col.Length + " res_rows.Length " + res_rows.Length);
          throw e;
        }
      }
    }
    return ret;
  }

  /// <summary>
  /// Tries a single value first, then an "a_b" range; anything else gives an empty list and the
  /// line writes no cell. A range needs start no greater than limit, e.g. "1_3" gives 1, 2 and 3.
  /// </summary>
  private static int[] GetPositions(string s, int count)
  {
    s = s.Trim();
    int val = GetValue(s, count);
    if(val != -1)
    {
      return new int[]{val};
    }

    string[] res = s.Split(RANGE);
    if(res.Length < 2)
    {
      return new int[0];
    }

    int start = GetValue(res[0], count);
    int limit = GetValue(res[1], count);

    int[] valuesOut = new int[limit - start + 1];
    for(int i = 0; i < valuesOut.Length; ++i)
    {
      valuesOut[i] = start + i;
    }
    return valuesOut;
  }

  /// <summary>
  /// Returns the integer after ':' or -1, so a count written as -1 reads as missing and the search
  /// moves on to the next line.
  /// </summary>
  private static int GetValueFromLine(string line)
  {
    if(string.IsNullOrEmpty(line))
    {
      return -1;
    }
    if(line.StartsWith(COMMENT))
    {
      return -1;
    }

    string[] splittedLine = line.Split(SEPARARTOR);
    if(splittedLine.Length != 2)
    {
      return -1;
    }
    string s = splittedLine[1];

    s = s.Trim().ToUpper();
    int d = 0;
    if(int.TryParse(s, out d))
    {
      return d;
    }
    return -1;
  }

  /// <summary>
  /// Numbers pass through without being checked against count, while keywords depend on it, e.g.
  /// CENTER with count 6 or 7 gives 3. Any other text gives -1.
  /// </summary>
  private static int GetValue(string s, int count)
  {
    s = s.Trim().ToUpper();
    int d = 0;
    if(int.TryParse(s, out d))
    {
      return d;
    }

    if(s == CENTER)
    {
      return count / 2;
    }
    if(s == START)
    {
      return 0;
    }
    if(s == LIMIT)
    {
      return count - 1;
    }
    return -1;
  }

  private static int GetValue(string s)
  {
    s = s.Trim().ToUpper();
    int d = 0;
    if(int.TryParse(s, out d))
    {
      return d;
    }
    
    return -1;
  }

  private static string GetGridType(string s)
  {
    return s.Trim();
  }
}
