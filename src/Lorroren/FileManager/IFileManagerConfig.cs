/*
 * A single flag for whether Android is forced to use internal storage.
 */
namespace Lorroren.FileManager {
    public interface IFileManagerConfig {
        bool GetAndroidUseForceInternalStorage();
    }
}
