namespace Lorroren.FileManager {
    /// <summary>
    /// Default implementation of IFileManagerConfig: Android may use external storage.
    /// </summary>
    public class FileManagerDefaultConfig : IFileManagerConfig {
        public virtual bool GetAndroidUseForceInternalStorage() {
            return false;
        }
    }
}
