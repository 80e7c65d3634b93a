namespace Ralvizo {
    /// <summary>
    /// What a result reward entry gives: Item when it names an item master, None otherwise.
    /// </summary>
    public enum BattleResultRewardType : int {
        None = 0,
        Item = 1,
    }
}
