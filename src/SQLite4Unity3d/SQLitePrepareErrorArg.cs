/*
 * Argument objects for SQLiteErrorService events. They classify a failure on each property read by
 * checking the file system and the exception's result code and message.
 */
using System;
using System.IO;
using System.Runtime;

namespace SQLite4Unity3d {
  public class SQLiteOpenErrorArg {
    public SQLiteOpenErrorArg(string databasePath, SQLiteException exception) {
      DatabasePath = databasePath;
      Exception = exception;
    }

    public string DatabasePath { get; private set; }

    public SQLiteException Exception { get; private set; }

    public bool DbFileNotFound {
      get {
        return !File.Exists(DatabasePath);
      }
    }
  }

  public class SQLitePrepareErrorArg {
    public SQLitePrepareErrorArg(SQLiteConnection connection, string commandText, SQLiteException exception, Type tableType = null) {
      Connection = connection;
      CommandText = commandText;
      Exception = exception;
      TableType = tableType;
    }

    public SQLiteConnection Connection { get; private set; }

    public string CommandText { get; private set; }

    public SQLiteException Exception { get; private set; }

    public Type TableType { get; private set; }

    /// <summary>
    /// Broken requires the file to exist, so it and DbFileNotFound are never both true.
    /// </summary>
    public bool Broken {
      get {
        return !DbFileNotFound &&
               Exception.Result == SQLite3.Result.NonDBFile;
      }
    }

    /// <summary>
    /// File.Exists is re-run on every read, so the answer reflects the disk at that moment, not at
    /// the time of the error.
    /// </summary>
    public bool DbFileNotFound {
      get {
        return !File.Exists(Connection.DatabasePath);
      }
    }

    public bool TableNotFound {
      get {
        return Exception.Message.StartsWith("no such table: ");
      }
    }

    public bool InvalidSQL {
      get {
        return Exception.Message.EndsWith("syntax error");
      }
    }

    /// <summary>
    /// True only when none of the four checks above matched.
    /// </summary>
    public bool MiscError {
      get {
        return !Broken && !DbFileNotFound && !TableNotFound && !InvalidSQL;
      }
    }
  }

}
