/*
 * Writes the tile's Dirty count into an optional text mesh every frame, or blank text when
 * showDirtyInfo is off. The remaining fields only hold data for other code.
 */
using UnityEngine;

public class TileInfo : MonoBehaviour 
{
    public int Dirty;
    public TextMesh DirtyInfo;
    public string ToolName;
    public string EntityName;
    public BlackBoard BlackBoard =  new BlackBoard();

    public bool showDirtyInfo = true;

    void Update () 
    {
	    if (DirtyInfo != null)
	    {
		    if (showDirtyInfo)
			    DirtyInfo.text = string.Empty + Dirty;
		    else
                DirtyInfo.text = string.Empty;
	    }
    }
}
