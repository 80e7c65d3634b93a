/*
 * Resource settings: a float entry version, DB cache and server paths by System.Type, and three
 * path or name lookups by resource category and file path.
 */
namespace Ralvizo {
    public interface IAppExtensionResourceConfig {
        float GetLocalResourceEntryVersion();
        string GetLocalDBFileCachePath(System.Type t);
        /// <summary>
        /// Omitting requireCategoryPath passes true; C# compiles default argument values into each
        /// call site.
        /// </summary>
        string GetServerDBFilePath(System.Type t, bool requireCategoryPath = true);
        string GetLocalFileFullPath(Lorroren.ResourceManager.ResourceCategory category, string filePath);
        string GetLocalFileName(Lorroren.ResourceManager.ResourceCategory category, string filePath);
        string GetLocalOnlyPath(Lorroren.ResourceManager.ResourceCategory category, string filePath);
    }
}
