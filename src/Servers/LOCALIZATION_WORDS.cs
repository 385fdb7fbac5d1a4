/// <summary>
/// Keys of the localized texts that the code names (the strings file has a KEY=text line for each).
/// </summary>
public static class LOCALIZATION_WORDS
{
	/// <summary>
	/// Each value is spelled exactly as its constant's name, so when the strings file has no line
	/// for a key, LocalizationServer's indexer returns the key itself and this name appears on
	/// screen as it stands.
	/// </summary>
	public const string MISSION_PALL = "MISSION_PALL";
	public const string MISSION_PALL_CAT = "MISSION_PALL_CAT";
	public const string MISSION_PALL_SUR = "MISSION_PALL_SUR";
	public const string MISSION_PEND = "MISSION_PEND";
	public const string MISSION_SUR = "MISSION_SUR";
	public const string MISSION_SUR_CAT = "MISSION_SUR_CAT";
	public const string MISSION_SUR_PEND = "MISSION_SUR_PEND";
	public const string MISSION_CAT = "MISSION_CAT";
	public const string MISSION_CAT_PEND = "MISSION_CAT_PEND";

	/// <summary>
	/// These keys repeat the nine suffixes of the MISSION keys above, in the same order, behind the
	/// COMMENT_START_ prefix.
	/// </summary>
	public const string COMMENT_START_PALL = "COMMENT_START_PALL";
	public const string COMMENT_START_PALL_CAT = "COMMENT_START_PALL_CAT";
	public const string COMMENT_START_PALL_SUR = "COMMENT_START_PALL_SUR";
	public const string COMMENT_START_PEND = "COMMENT_START_PEND";
	public const string COMMENT_START_SUR = "COMMENT_START_SUR";
	public const string COMMENT_START_SUR_CAT = "COMMENT_START_SUR_CAT";
	public const string COMMENT_START_SUR_PEND = "COMMENT_START_SUR_PEND";
	public const string COMMENT_START_CAT = "COMMENT_START_CAT";
	public const string COMMENT_START_CAT_PEND = "COMMENT_START_CAT_PEND";

	/// <summary>
	/// Eight numbered keys, COMMENTEND1 to COMMENTEND8, with no underscore before the number,
	/// unlike the groups above.
	/// </summary>
	public const string COMMENTEND1 = "COMMENTEND1";
	public const string COMMENTEND2 = "COMMENTEND2";
	public const string COMMENTEND3 = "COMMENTEND3";
	public const string COMMENTEND4 = "COMMENTEND4";
	public const string COMMENTEND5 = "COMMENTEND5";
	public const string COMMENTEND6 = "COMMENTEND6";
	public const string COMMENTEND7 = "COMMENTEND7";
	public const string COMMENTEND8 = "COMMENTEND8";
}
