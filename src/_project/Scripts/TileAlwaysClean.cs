/*
 * Forces the tile under this object's grid cell to CLEAN on Awake. It briefly lifts the tile's
 * change lock so the state can be written, then locks it again.
 */
using UnityEngine;

[RequireComponent(typeof(GridSetter))]
public class TileAlwaysClean : MonoBehaviour
{
	public GridSetter _gridSetter;
	private GridSetter GridSetter { get { if(_gridSetter == null) { _gridSetter = GetComponent<GridSetter>(); } return _gridSetter; } }

	void Awake()
	{
		mClean();
	}
	public void mClean()
	{
		int c = GridSetter.Col;
		int r = GridSetter.Row;

		if (Grid.SINGLETON.Tiles == null)
			return;

		if (Grid.SINGLETON.Tiles[c, r] != null)
		{
			Grid.SINGLETON.Tiles[c, r].ChangesAllowed = true;
			Grid.SINGLETON.Tiles[c, r].State = TileColor.TileStatus.CLEAN;
			Grid.SINGLETON.Tiles[c, r].ChangesAllowed = false;
		}
	}
}
