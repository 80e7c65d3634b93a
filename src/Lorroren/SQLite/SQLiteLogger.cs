/*
 * Registers the logger for the SQLite category when Unity loads the runtime.
 */
using UnityEngine;
using ValbeTec;

namespace Lorroren.SQLite
{
    public class SQLiteLogger : StaticUnityLoggerT<SQLiteLogger>
    {
        /// <summary>
        /// RuntimeInitializeOnLoadMethod makes Unity call SetUp automatically, so no code needs to
        /// call it.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        public static void SetUp()
        {
            createLogger("SQLite", 3);
        }
    }
}
