/// <summary>
/// What LevelServer knows of a map: its name, its tier (the ship), its level in the ship (from 1), and the gold
/// medals the player needs to play it.
/// </summary>
public class Map
{
	public string Name;
	public int Tier;
	public int Level;
	public int Gold_Medals;
}
