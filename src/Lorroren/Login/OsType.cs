namespace Lorroren.Login {
    /// <summary>
    /// The values match Ralvizo.OSType.
    /// </summary>
    public enum OsType {
        iOS = 1,
        Android = 2,
        PC = 3,
    }
}
