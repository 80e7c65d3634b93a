/// <summary>
/// Holds 24 compile-time string constants, one per achievement. By name they group as battleroyal,
/// teambattle and buffingcharacter at 5, 25, 50, 100 and 150; rankup at 10 to 50 in steps of 10;
/// and questclear for tutorial, fire, water and wind. Each value is the field name in upper case
/// with the prefix changed, so achievement_rankup40 holds "ACHIEVEMENT_ID_RANKUP40". Because these
/// are const, callers compile the string in directly, so changing a value means rebuilding every
/// assembly that reads it. The entries are not in grouped order, so check for an existing one
/// before adding another.
/// </summary>
public static class AchievementsIds {
    public const string achievement_battleroyal150 = "ACHIEVEMENT_ID_BATTLEROYAL150";
    public const string achievement_rankup40 = "ACHIEVEMENT_ID_RANKUP40";
    public const string achievement_battleroyal5 = "ACHIEVEMENT_ID_BATTLEROYAL5";
    public const string achievement_battleroyal25 = "ACHIEVEMENT_ID_BATTLEROYAL25";
    public const string achievement_teambattle5 = "ACHIEVEMENT_ID_TEAMBATTLE5";
    public const string achievement_questclearwind = "ACHIEVEMENT_ID_QUESTCLEARWIND";
    public const string achievement_rankup30 = "ACHIEVEMENT_ID_RANKUP30";
    public const string achievement_teambattle25 = "ACHIEVEMENT_ID_TEAMBATTLE25";
    public const string achievement_buffingcharacter50 = "ACHIEVEMENT_ID_BUFFINGCHARACTER50";
    public const string achievement_teambattle150 = "ACHIEVEMENT_ID_TEAMBATTLE150";
    public const string achievement_rankup20 = "ACHIEVEMENT_ID_RANKUP20";
    public const string achievement_questclearwater = "ACHIEVEMENT_ID_QUESTCLEARWATER";
    public const string achievement_teambattle100 = "ACHIEVEMENT_ID_TEAMBATTLE100";
    public const string achievement_rankup10 = "ACHIEVEMENT_ID_RANKUP10";
    public const string achievement_battleroyal50 = "ACHIEVEMENT_ID_BATTLEROYAL50";
    public const string achievement_buffingcharacter5 = "ACHIEVEMENT_ID_BUFFINGCHARACTER5";
    public const string achievement_teambattle50 = "ACHIEVEMENT_ID_TEAMBATTLE50";
    public const string achievement_questcleartutorial = "ACHIEVEMENT_ID_QUESTCLEARTUTORIAL";
    public const string achievement_buffingcharacter25 = "ACHIEVEMENT_ID_BUFFINGCHARACTER25";
    public const string achievement_questclearfire = "ACHIEVEMENT_ID_QUESTCLEARFIRE";
    public const string achievement_battleroyal100 = "ACHIEVEMENT_ID_BATTLEROYAL100";
    public const string achievement_rankup50 = "ACHIEVEMENT_ID_RANKUP50";
    public const string achievement_buffingcharacter100 = "ACHIEVEMENT_ID_BUFFINGCHARACTER100";
    public const string achievement_buffingcharacter150 = "ACHIEVEMENT_ID_BUFFINGCHARACTER150";
}
