/// <summary>
/// SQLite table names of the global-namespace record classes ([Table(Common.TABLE_NAME_X)]).
/// </summary>
public static class Common
{
    /// <summary>
    /// The record classes pass these strings to their Table attribute, so each value decides which
    /// SQLite table a class maps to and must match the table name exactly.
    /// DeltaDataEntryManager.findResType also compares Table attribute names with the tableName of
    /// DeltaDataEntryMst entries, so a changed value can stop a response type from being found.
    /// </summary>
    public const string TABLE_NAME_BANNER_MST = "BannerMst";
    public const string TABLE_NAME_BATTLE_COMMON_MST = "BattleCommonMst";
    public const string TABLE_NAME_BATTLE_CONQUEST_CPU_UNIT_MST = "BattleConquestCpuUnitMst";
    public const string TABLE_NAME_BATTLE_CPU_MOVE_PATTERN_DETAIL_MST = "BattleCpuMovePatternDetailMst";
    public const string TABLE_NAME_BATTLE_CPU_MOVE_PATTERN_MST = "BattleCpuMovePatternMst";
    public const string TABLE_NAME_BATTLE_DATA = "BattleData";
    public const string TABLE_NAME_BATTLE_FIRST_RELATION_REWARD_DATA = "BattleFirstRelationRewardData";
    public const string TABLE_NAME_BATTLE_MST = "BattleMst";
    public const string TABLE_NAME_BATTLE_REWARD_MST = "BattleRewardMst";
    public const string TABLE_NAME_BATTLE_REWARD_PROBABILITY_MST = "BattleRewardProbabilityMst";
    public const string TABLE_NAME_BATTLE_SOLO_CATEGORY_MST = "BattleSoloCategoryMst";
    public const string TABLE_NAME_BATTLE_SOLO_CPU_UNIT_MST = "BattleSoloCpuUnitMst";
    public const string TABLE_NAME_BATTLE_SOLO_MST = "BattleSoloMst";
    public const string TABLE_NAME_BATTLE_SOLO_REWARD_MST = "BattleSoloRewardMst";
    public const string TABLE_NAME_BATTLE_SOLO_USER_HISTORY_DATA = "BattleSoloUserHistoryData";
    public const string TABLE_NAME_BATTLE_TIP_MST = "BattleTipMst";
    public const string TABLE_NAME_BATTLE_TUTORIAL_MST = "BattleTutorialMst";
    public const string TABLE_NAME_BATTLE_USER_CAREER_DATA = "BattleUserCareerData";
    public const string TABLE_NAME_BATTLE_USER_DATA = "BattleUserData";
    public const string TABLE_NAME_BATTLE_USER_UNIT_DATA = "BattleUserUnitData";
    /// <summary>
    /// Values are kept in alphabetical order, with the Battle names grouped together; a new name
    /// fits in by that order.
    /// </summary>
    public const string TABLE_NAME_MULTI_BATTLE_PARTY_DATA = "MultiBattlePartyData";
    public const string TABLE_NAME_UNIT_ABILITY_BREAK_MST = "UnitAbilityBreakMst";
    public const string TABLE_NAME_UNIT_ABILITY_ELEMENT_ATTACK_MST = "UnitAbilityElementAttackMst";
    public const string TABLE_NAME_UNIT_ABILITY_ELEMENT_DEFENSE_MST = "UnitAbilityElementDefenseMst";
}
