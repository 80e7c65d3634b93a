/*
 * Extends the default resource config with per-table database file paths and a directory for the
 * Sound category, and reads the locally saved resource entry version. Each database path comes
 * from the record type: its Table attribute name, or else the type name with "Record" removed,
 * placed as db/<name>.db. The local cache and the server path both put that file under the Bytes
 * category.
 */
namespace Ralvizo
{
    using System;
    using System.IO;
    using Lorroren.ResourceManager;
    using SQLite4Unity3d;
    using UnityEngine;

    /// <summary>
    /// ResourceConfigDefault にゲーム独自のパス (ローカルDB、サーバDBファイル、サウンド) を加えた設定
    /// </summary>
    public class AppExtensionResourceConfig : ResourceConfigDefault, IAppExtensionResourceConfig
    {
        public AppExtensionResourceConfig(ServerLocation serverLocation, string assetBundleVersion)
            : base(serverLocation, assetBundleVersion)
        {
        }

        public float GetLocalResourceEntryVersion()
        {
            // Returns 0 when no version has been saved in PlayerPrefs yet.
            return PlayerPrefs.GetFloat(ResourceEntryHelper.ResourceEntryVersionKeyName, 0f);
        }

        /// <summary>
        /// レコードの型ごとのDBファイル。サーバからダウンロードしたDBファイルもここに置かれる
        /// </summary>
        public string GetLocalDBFileCachePath(Type t)
        {
            // Uses the bare db/<name>.db path and passes Bytes as the category separately.
            return this.GetLocalCachePath(ResourceCategory.Bytes, this.GetServerDBFilePath(t, false));
        }

        public string GetServerDBFilePath(Type t, bool requireCategoryPath = true)
        {
            var attr = Attribute.GetCustomAttribute(t, typeof(TableAttribute)) as TableAttribute;
            // For example, UnitRecord with no Table name gives "Unit", so the path is db/Unit.db.
            // Replace removes every "Record" in the name, not only a suffix.
            var tableName = attr != null && !string.IsNullOrEmpty(attr.Name) ? attr.Name : t.Name.Replace("Record", string.Empty);
            var filePath = string.Format("db/{0}.db", tableName);
            if (!requireCategoryPath)
            {
                return filePath;
            }
            // The Bytes directory comes from getResourceCategoryDirectory, so an override of that
            // method also changes this server path.
            return string.Format("{0}/{1}", this.getResourceCategoryDirectory(ResourceCategory.Bytes), filePath);
        }

        public string GetLocalFileFullPath(ResourceCategory category, string filePath)
        {
            return this.GetLocalCachePath(category, filePath);
        }

        public string GetLocalFileName(ResourceCategory category, string filePath)
        {
            return Path.GetFileName(this.GetLocalCachePath(category, filePath));
        }

        public string GetLocalOnlyPath(ResourceCategory category, string filePath)
        {
            return Path.GetDirectoryName(this.GetLocalCachePath(category, filePath));
        }

        protected override string getResourceCategoryDirectory(ResourceCategory category)
        {
            // Sound is a value outside the base enum, so it is mapped here before the base lookup.
            if (category == ResourceCategoryEx.Sound)
            {
                return "sound";
            }
            return base.getResourceCategoryDirectory(category);
        }
    }
}
