/*
 * Tiles the floor texture once per grid cell, columns by rows.
 */
using UnityEngine;

public class TilingFloor : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Renderer>().material.mainTextureScale =
			new Vector2(Grid.SINGLETON.Cols, Grid.SINGLETON.Rows);
		return;
	}
}
