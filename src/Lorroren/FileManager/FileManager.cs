using System.IO;
using UnityEngine;

namespace Lorroren.FileManager {
    /// <summary>
    /// Paths and file operations of the app's storage: the persistent data folder and the
    /// streaming assets folder that the platform gives.
    /// </summary>
    public static class FileManager {
        public static string PersistentDataPath {
            get { return Application.persistentDataPath; }
        }

        public static string StreamingAssetsPath {
            get { return Application.streamingAssetsPath; }
        }

        public static string GetPersistentDataPath(string fileName) {
            return Path.Combine(PersistentDataPath, fileName);
        }

        public static bool FileExists(string path) {
            return File.Exists(path);
        }

        /// <summary>
        /// A missing file is not an error.
        /// </summary>
        public static void DeleteFile(string path) {
            if (File.Exists(path)) {
                File.Delete(path);
            }
        }

        public static void CreateDirectory(string path) {
            Directory.CreateDirectory(path);
        }
    }
}
