namespace Ralvizo {
    /// <summary>
    /// Match kinds compared with the int BattleDataRecord.matchType by the result screens; each
    /// name stands for a BattleMatchType value (Normal and WORLD are the random quick match, Lan
    /// the private room).
    /// </summary>
    public static class MatchType {
        public const int Normal = (int)BattleMatchType.Quick;
        public const int WORLD = (int)BattleMatchType.Quick;
        public const int Private = (int)BattleMatchType.Private;
        public const int Lan = (int)BattleMatchType.Private;
        public const int Solo = (int)BattleMatchType.Solo;
    }
}
