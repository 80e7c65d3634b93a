/*
 * Dispatch methods wrap failure details in argument objects and raise the matching static event.
 */
using System;

namespace SQLite4Unity3d {
  public static class SQLiteErrorService {
    /// <summary>
    /// Each event starts with an empty handler, so raising it never meets a null delegate, even
    /// with no subscribers.
    /// </summary>
    public static event Action<SQLiteOpenErrorArg> OnOpenError = a => { };

    public static event Action<SQLitePrepareErrorArg> OnPrepareError = a => { };

    public static void DispatchOpenError(string databasePath, SQLiteException exception) {
      OnOpenError(new SQLiteOpenErrorArg(databasePath, exception));
    }

    public static void DispatchPrepareError(SQLiteConnection connection, string command, SQLiteException exception, Type tableType = null) {
      OnPrepareError(new SQLitePrepareErrorArg(connection, command, exception, tableType));
    }
  }
}
