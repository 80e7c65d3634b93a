/*
 * Records a resolved database and opens connections to it. SourceStoragePath keeps the requested
 * path, and RealStoragePath keeps the file actually opened, which may be a cached copy under
 * persistentDataPath. The constructor is internal, so code outside the assembly gets instances
 * from SQLiteRepository.Create.
 */
using Lorroren.Common;
using SQLite4Unity3d;
using UnityEngine;

namespace Lorroren.SQLite {
  public class SQLiteStorage {
    internal SQLiteStorage(string sourceStoragePath, string realStoragePath) {
      SourceStoragePath = sourceStoragePath;
      RealStoragePath = realStoragePath;
    }

    /// <summary>
    /// Triggers the Android native library load before any connection is opened.
    /// </summary>
    static SQLiteStorage() {
      SQLite3AndroidLoadLibrary.Init();
    }

    public string SourceStoragePath { get; private set; }

    public string RealStoragePath { get; private set; }

    public SQLiteConnection SQLiteOpenForRead() {
      var config = DefaultContainer.Resolve<ISQLiteConfig>();
      var connection = new SQLiteConnection(RealStoragePath, config.OpenFlagsForRead, true);

      var cryptoKey = config.CryptoKey;
      if (!string.IsNullOrEmpty(cryptoKey)) {
        connection.SetCryptoKey(cryptoKey);
      }
      return connection;
    }

    public SQLiteConnection SQLiteOpenForWrite() {
      var config = DefaultContainer.Resolve<ISQLiteConfig>();
      var connection = new SQLiteConnection(RealStoragePath, config.OpenFlagsForReadWrite, true);

      var cryptoKey = config.CryptoKey;
      if (!string.IsNullOrEmpty(cryptoKey)) {
        connection.SetCryptoKey(cryptoKey);
      }
      return connection;
    }

    public string GetVersion(string storagePath) {
      return "0";
    }
  }
}
