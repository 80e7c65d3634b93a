using System;
using System.IO;
using Lorroren.Common;
using Lorroren.Coroutines;
using ValbeTec;
using SQLite4Unity3d;
using UnityEngine;

namespace Lorroren.SQLite {
  public static class SQLiteRepository {
    /// <summary>
    /// Init has an empty body; calling it forces SQLite3AndroidLoadLibrary's static constructor,
    /// which loads the native library, to run before this class opens anything.
    /// </summary>
    static SQLiteRepository() {
      SQLite3AndroidLoadLibrary.Init();
    }

    private static void logVersion() {
      StaticUnityLoggerT<SQLiteLogger>.LogFormat("[SQLite] sqlite module version = {0}", SQLite3.LibVersionNumber());
    }

    /// <summary>
    /// Exactly one of onFound or onError is called. The call is made synchronously when the file is
    /// found or missing, and later from the coroutine callback when a copy is needed.
    /// </summary>
    public static void Create(string sourceStoragePath, StorageUsage usage, Action<SQLiteStorage> onFound, Action<Exception> onError) {
      var useCache = false;
      var trueStreamingAssets = false;
      var isStreamingAssets = false;
      if (sourceStoragePath.StartsWith(Application.streamingAssetsPath)) {
        useCache = true;
        trueStreamingAssets = true;
        isStreamingAssets = true;
      }

      string realStoragePath = null;
      if (!useCache) {
        if (!trueStreamingAssets) {
          // A path outside streaming assets is used as is when the file exists, or even when it is
          // missing if usage is ForWrite; otherwise onError gets FileNotFoundException.
          if (usage == StorageUsage.ForWrite || File.Exists(sourceStoragePath)) {
            realStoragePath = sourceStoragePath;
          }
        } else {
          var cachePath = Application.persistentDataPath + sourceStoragePath.Substring(Application.streamingAssetsPath.Length);
          if (File.Exists(cachePath)) {
            realStoragePath = cachePath;
          } else if (File.Exists(sourceStoragePath)) {
            realStoragePath = sourceStoragePath;
          }
        }
      } else {
        // Example: with streamingAssetsPath "/sa" and persistentDataPath "/p", "/sa/db/main.db"
        // maps to "/p/db/main.db". If that copy exists it is used, and clearing isStreamingAssets
        // skips the copy step.
        var cachePath = Application.persistentDataPath + sourceStoragePath.Substring(Application.streamingAssetsPath.Length);
        if (File.Exists(cachePath)) {
          realStoragePath = cachePath;
          isStreamingAssets = false;
        } else if (!isStreamingAssets && File.Exists(sourceStoragePath)) {
          isStreamingAssets = true;
        }
      }

      // load from local
      if (realStoragePath != null) {
        onFound(new SQLiteStorage(sourceStoragePath, realStoragePath));
        return;
      }

      // not found
      if (!isStreamingAssets) {
        onError(new FileNotFoundException(sourceStoragePath));
        return;
      }

      // copy from streamingassets
      StaticUnityLoggerT<SQLiteLogger>.LogFormat("Copy SQLite file from StreamAssets to cache dir: {0}", sourceStoragePath);
      var www = new WWW(sourceStoragePath);
      LorrorenCoroutine.Process(www, () => {
        if (string.IsNullOrEmpty(www.error)) {
          try {
            var cachePath = Application.persistentDataPath + sourceStoragePath.Substring(Application.streamingAssetsPath.Length);
            // WriteAllBytes replaces any existing file at the cache path; a failure such as a
            // missing target directory reaches onError instead of onFound.
            File.WriteAllBytes(cachePath, www.bytes);
            onFound(new SQLiteStorage(sourceStoragePath, cachePath));
          } catch (Exception ex) {
            onError(ex);
          }
        } else {
          onError(new FileLoadException(www.error));
        }
      });
    }

    /// <summary>
    /// Resolves paths the same way as the callback overload, but returns the storage or throws
    /// FileNotFoundException or FileLoadException instead of calling back.
    /// </summary>
    public static SQLiteStorage Create(string sourceStoragePath, StorageUsage usage) {
      var useCache = false;
      var trueStreamingAssets = false;
      var isStreamingAssets = false;
      if (sourceStoragePath.StartsWith(Application.streamingAssetsPath)) {
        useCache = true;
        trueStreamingAssets = true;
        isStreamingAssets = true;
      }

      string realStoragePath = null;
      if (!useCache) {
        if (!trueStreamingAssets) {
          if (usage == StorageUsage.ForWrite || File.Exists(sourceStoragePath)) {
            realStoragePath = sourceStoragePath;
          }
        } else {
          var cachePath = Application.persistentDataPath + sourceStoragePath.Substring(Application.streamingAssetsPath.Length);
          if (File.Exists(cachePath)) {
            realStoragePath = cachePath;
          } else if (File.Exists(sourceStoragePath)) {
            realStoragePath = sourceStoragePath;
          }
        }
      } else {
        var cachePath = Application.persistentDataPath + sourceStoragePath.Substring(Application.streamingAssetsPath.Length);
        if (File.Exists(cachePath)) {
          realStoragePath = cachePath;
          isStreamingAssets = false;
        } else if (!isStreamingAssets && File.Exists(sourceStoragePath)) {
          isStreamingAssets = true;
        }
      }

      // load from local
      if (realStoragePath != null) {
        return new SQLiteStorage(sourceStoragePath, realStoragePath);
      }

      // not found
      if (!isStreamingAssets) {
        throw new FileNotFoundException(sourceStoragePath);
      }

      // copy from streamingassets
      if (Debug.isDebugBuild) {
        throw new InvalidOperationException("DO NOT CALL THIS FOR THE STORAGE REQUIRES ON DEMAND COPY.\nCall Create(string sourceStoragePath, StorageUsage usage, Action<SQLiteStorage> onFound, Action<Exception> onError) instead.");
      }
      StaticUnityLoggerT<SQLiteLogger>.LogFormat("Copy SQLite file from StreamAssets to cache dir: {0}", sourceStoragePath);
      var www = new WWW(sourceStoragePath);
      while (!www.isDone && string.IsNullOrEmpty(www.error))
        System.Threading.Thread.Sleep(1);
      if (string.IsNullOrEmpty(www.error)) {
        try {
          var cachePath = Application.persistentDataPath + sourceStoragePath.Substring(Application.streamingAssetsPath.Length);
          File.WriteAllBytes(cachePath, www.bytes);
          return new SQLiteStorage(sourceStoragePath, cachePath);
        } catch (Exception ex) {
          throw ex;
        }
      } else {
        throw new FileLoadException(www.error);
      }
    }

    public static SQLiteConnection DirectOpenForRead(string storagePath) {
      // Uses the read flags from the resolved config and applies its crypto key only when the key
      // is non-empty; the caller owns the returned connection.
      var config = DefaultContainer.Resolve<ISQLiteConfig>();
      var connection = new SQLiteConnection(storagePath, config.OpenFlagsForRead, true);

      var cryptoKey = config.CryptoKey;
      if (!string.IsNullOrEmpty(cryptoKey)) {
        connection.SetCryptoKey(cryptoKey);
      }
      return connection;
    }

    public static SQLiteConnection DirectOpenForWrite(string storagePath) {
      var config = DefaultContainer.Resolve<ISQLiteConfig>();
      var connection = new SQLiteConnection(storagePath, config.OpenFlagsForReadWrite, true);

      var cryptoKey = config.CryptoKey;
      if (!string.IsNullOrEmpty(cryptoKey)) {
        connection.SetCryptoKey(cryptoKey);
      }
      return connection;
    }


  }

}
