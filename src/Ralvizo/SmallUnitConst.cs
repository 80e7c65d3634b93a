namespace Ralvizo
{
    /// <summary>
    /// Paths of the small unit models shown on the battle entry pages.
    /// </summary>
    public static class SmallUnitConst
    {
        /// <summary>Resources folder of the small unit prefabs ("unit_{id}.prefab").</summary>
        public static readonly string SMALL_UNIT_PREFAB_DIR_PATH = "Prefabs/SmallUnit/";
    }
}
