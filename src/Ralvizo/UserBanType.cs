namespace Ralvizo {
    /// <summary>
    /// User ban state (UserDataRecord.banType). An illegal user may still play but is matched
    /// only in its own lobby, like BattleBanType.MatchingOnly.
    /// </summary>
    public enum UserBanType : int {
        None = 0,
        IllegalUser = 10,
    }
}
