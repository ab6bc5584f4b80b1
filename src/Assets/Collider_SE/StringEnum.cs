// String table indexes of the collection, mission and statistics screens (passed to StringTable.GetString).
public static class StringEnum
{
	// the rarity tags are the same texts the fish cards show
	public const int CAPTURE_COMMON = 33;
	public const int CAPTURE_RARE = 34;
	public const int CAPTURE_UNIQUE = 35;
	public const int CAPTURE_SPECIAL = 36;

	public const int CAPTURE_KILL = 180;
	public const int CAPTURE_UNKNOWN_SPECIES = 181;
	public const int MISSION_RARE_REQ = 182;
	public const int MISSION_SPECIAL_REQ = 183;
	public const int MISSION_UNIQUE_REQ = 184;
	public const int OVERALL = 185;
	public const int STATISTIC_FIRST = 186;
	public const int STATISTIC_OVERALL = 187;
	public const int STATISTIC_SCORE = 188;
	public const int STATISTICS_NONE = 189;
}
