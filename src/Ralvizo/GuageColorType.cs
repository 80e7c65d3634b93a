namespace Ralvizo {
    /// <summary>
    /// Index into ViewElementEintity.spriteListGuageColor; the merge page uses the same slots, 4
    /// for a gauge below maximum and 5 (gold) at maximum.
    /// </summary>
    public enum GuageColorType : int {
        Blue = 4,
        Yellow = 5,
    }
}
