namespace P8Core.P8Input
{
	/// <summary>The four points of the compass rose; on the screen, NORTH is up.</summary>
	public enum RoseDirection
	{
		NORTH,
		SOUTH,
		WEST,
		EAST
	}
}
