namespace P8Core.P8Common
{
	/// <summary>States of a floor tile as the grid counts them: EMPTY is a tile with no dirt.</summary>
	public static class GridTileState
	{
		public const TileColor.TileStatus EMPTY = TileColor.TileStatus.CLEAN;
	}
}
