public static class SkiLifeGPGS
{
    public const string achievement_date1 = "ACHIEVEMENT_ID_DATE1";
    public const string achievement_fashionista_iii = "ACHIEVEMENT_ID_FASHIONISTA_III";
    public const string achievement_date3 = "ACHIEVEMENT_ID_DATE3";
    public const string achievement_makeovermagician_iii = "ACHIEVEMENT_ID_MAKEOVERMAGICIAN_III";
    public const string achievement_hair_master_ii = "ACHIEVEMENT_ID_HAIR_MASTER_II";
    public const string achievement_hotchocolate2 = "ACHIEVEMENT_ID_HOTCHOCOLATE2";
    public const string achievement_hotchocolate3 = "ACHIEVEMENT_ID_HOTCHOCOLATE3";
    public const string achievement_hair_master_iii = "ACHIEVEMENT_ID_HAIR_MASTER_III";
    public const string achievement_topglider1 = "ACHIEVEMENT_ID_TOPGLIDER1";
    /// <summary>
    /// This is the only leaderboard identifier; every other constant is an achievement.
    /// </summary>
    public const string leaderboard_top_skiers = "LEADERBOARD_ID_TOP_SKIERS";
    public const string achievement_hair_master_i = "ACHIEVEMENT_ID_HAIR_MASTER_I";
    /// <summary>
    /// The topjumper set puts an underscore before its tier number, unlike the other numbered sets.
    /// </summary>
    public const string achievement_topjumper_1 = "ACHIEVEMENT_ID_TOPJUMPER_1";
    public const string achievement_topjumper_2 = "ACHIEVEMENT_ID_TOPJUMPER_2";
    public const string achievement_topjumper_3 = "ACHIEVEMENT_ID_TOPJUMPER_3";
    public const string achievement_fashionista_ii = "ACHIEVEMENT_ID_FASHIONISTA_II";
    public const string achievement_date2 = "ACHIEVEMENT_ID_DATE2";
    public const string achievement_persistentglider1 = "ACHIEVEMENT_ID_PERSISTENTGLIDER1";
    public const string achievement_persistentglider2 = "ACHIEVEMENT_ID_PERSISTENTGLIDER2";
    public const string achievement_persistentglider3 = "ACHIEVEMENT_ID_PERSISTENTGLIDER3";
    public const string achievement_fashionista_i = "ACHIEVEMENT_ID_FASHIONISTA_I";
    public const string achievement_hotchocolate1 = "ACHIEVEMENT_ID_HOTCHOCOLATE1";
    public const string achievement_makeovermagician_i = "ACHIEVEMENT_ID_MAKEOVERMAGICIAN_I";
    public const string achievement_makeovermagician_ii = "ACHIEVEMENT_ID_MAKEOVERMAGICIAN_II";
    public const string achievement_topglider2 = "ACHIEVEMENT_ID_TOPGLIDER2";
    public const string achievement_topglider3 = "ACHIEVEMENT_ID_TOPGLIDER3";
}
