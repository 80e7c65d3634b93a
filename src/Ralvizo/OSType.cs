namespace Ralvizo {
    /// <summary>
    /// The values match OsType in Lorroren.Login, 1 to 3, so the two can be cast between each other.
    /// </summary>
    public enum OSType : int {
        iOS = 1,
        Android = 2,
        PC = 3,
    }
}
