/*
 * A default CultureInfo, plus the directory path and domain name of the default message catalog.
 */
using System.Globalization;

namespace Lorroren.Localize {
    public interface ILocalizeConfig {
        CultureInfo GetDefaultLanguageCulture();
        string GetDefaultMessageCatalogDirectoryPath();
        string GetDefaultMessageCatalogDomainName();
    }

}
