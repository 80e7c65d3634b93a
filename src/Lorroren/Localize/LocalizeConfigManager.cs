namespace Lorroren.Localize {
    /// <summary>
    /// Holds the ILocalizeConfig that T reads its catalogue from.
    /// </summary>
    public static class LocalizeConfigManager {
        internal static ILocalizeConfig Config { get; private set; }

        public static void SetConfig(ILocalizeConfig config) {
            Config = config;
            T.Reset();
        }
    }
}
