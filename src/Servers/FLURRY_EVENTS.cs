/// <summary>
/// Names of the events sent to Flurry analytics.
/// </summary>
public static class FLURRY_EVENTS
{
	public const string PLAYER_START_LEVEL = "PLAYER_START_LEVEL";
	public const string PLAYER_END_LEVEL = "PLAYER_END_LEVEL";
	public const string PLAYER_VISIT_SHOP = "PLAYER_VISIT_SHOP";
	public const string PLAYER_BUY_ITEM = "PLAYER_BUY_ITEM";
	public const string PLAY_VUNGLE = "PLAY_VUNGLE";
}
