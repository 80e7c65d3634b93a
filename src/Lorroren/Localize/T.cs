namespace Lorroren.Localize {
    /// <summary>
    /// T.Get().GetString(key) translates key with the message catalogue of the configured
    /// language. The catalogue is read on first use and again after a new config is set.
    /// </summary>
    public static class T {
        private static readonly object lockObject = new object();
        private static MessageCatalog catalog;

        public static MessageCatalog Get() {
            lock (lockObject) {
                if (catalog == null) {
                    catalog = MessageCatalog.Load(LocalizeConfigManager.Config);
                }
                return catalog;
            }
        }

        internal static void Reset() {
            lock (lockObject) {
                catalog = null;
            }
        }
    }
}
