using System.Globalization;

namespace Lorroren.Localize {
    /// <summary>
    /// Default implementation of ILocalizeConfig: the current culture, and catalogues named
    /// "messages" under the persistent data folder's "locales".
    /// </summary>
    public class LocalizeConfigDefault : ILocalizeConfig {
        public virtual CultureInfo GetDefaultLanguageCulture() {
            return CultureInfo.CurrentUICulture;
        }

        public virtual string GetDefaultMessageCatalogDirectoryPath() {
            return FileManager.FileManager.GetPersistentDataPath("locales");
        }

        public virtual string GetDefaultMessageCatalogDomainName() {
            return "messages";
        }
    }
}
