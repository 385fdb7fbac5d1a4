/// <summary>
/// Names and values of the parameters of the Flurry events.
/// </summary>
public static class FLURR_EVENTS_PARAMETERS
{
	public const string LEVEL_NAME = "LEVEL_NAME";
	public const string ITEM_ID = "ITEM_ID";

	public const string END_LEVEL_RESULT = "END_LEVEL_RESULT";
	public const string END_LEVEL_RESULT_WIN = "WIN";
	public const string END_LEVEL_RESULT_LOST = "LOST";
	public const string END_LEVEL_RESULT_EXIT = "EXIT";
	public const string END_LEVEL_RESULT_RESET = "RESET";
}
