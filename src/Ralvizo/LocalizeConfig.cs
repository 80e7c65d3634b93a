/*
 * Configures localization by overriding defaults. Japanese is fixed as the default culture. The
 * message catalog is looked up under a "locales" folder that FileManager resolves in persistent
 * data, and its domain name is "messages".
 */
using Lorroren.Localize;
using Lorroren.FileManager;

using System.Globalization;

namespace Ralvizo
{
    public class LocalizeConfig : LocalizeConfigDefault
    {
        #region 外部に公開しているメソッド

        /// <summary>
        ///  デフォルト言語のカルチャを取得
        /// </summary>
        /// <returns>デフォルト言語のカルチャ</returns>
        public override CultureInfo GetDefaultLanguageCulture()
        {
            // 日本語で固定
            return CultureInfo.GetCultureInfo("ja");
        }

        /// <summary>
        /// 言語ファイルのパスの取得
        /// </summary>
        /// <returns>言語ファイルのパス</returns>
        public override string GetDefaultMessageCatalogDirectoryPath()
        {
            // The path is resolved through FileManager on each call, so it follows FileManager's
            // persistent-data location on the running platform.
            return FileManager.GetPersistentDataPath("locales");
        }

        /// <summary>
        /// 言語ファイルの名前を取得
        /// </summary>
        /// <returns>言語ファイルの名前</returns>
        public override string GetDefaultMessageCatalogDomainName()
        {
            // Per the summary, this is the name of the language file.
            return "messages";
        }
        #endregion
    }
}
