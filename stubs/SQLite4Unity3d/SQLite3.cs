// Stand-in for the core of SQLite4Unity3d (a fork of sqlite-net): the native entry points, result
// codes, open flags and the exception, on SQLitePCLRaw's e_sqlite3 bundle.
using System;
using SQLitePCL;

namespace SQLite4Unity3d
{
    public static class SQLite3
    {
        public enum Result
        {
            OK = 0, Error = 1, Internal = 2, Perm = 3, Abort = 4, Busy = 5, Locked = 6, NoMem = 7,
            ReadOnly = 8, Interrupt = 9, IOError = 10, Corrupt = 11, NotFound = 12, Full = 13,
            CannotOpen = 14, LockErr = 15, Empty = 16, SchemaChngd = 17, TooBig = 18, Constraint = 19,
            Mismatch = 20, Misuse = 21, NotImplementedLFS = 22, AccessDenied = 23, Format = 24,
            Range = 25, NonDBFile = 26, Row = 100, Done = 101
        }

        static SQLite3()
        {
            Batteries_V2.Init();
        }

        // Touching the class runs the static constructor, which loads the native library once.
        internal static void Init() { }

        public static int LibVersionNumber()
        {
            return raw.sqlite3_libversion_number();
        }
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1, ReadWrite = 2, Create = 4,
        FullMutex = 0x10000, SharedCache = 0x20000
    }

    [Flags]
    public enum CreateFlags
    {
        None = 0
    }

    public class SQLiteException : Exception
    {
        public SQLite3.Result Result { get; private set; }

        protected SQLiteException(SQLite3.Result r, string message) : base(message)
        {
            Result = r;
        }

        public static SQLiteException New(SQLite3.Result r, string message)
        {
            return new SQLiteException(r, message);
        }
    }
}
