// Stand-in for SQLite4Unity3d's SQLiteConnection (sqlite-net API shape) on SQLitePCLRaw: real tables in
// a real file. SetCryptoKey only keeps the key on the connection: the served SQLite does not encrypt,
// so files stay plain.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLitePCL;

namespace SQLite4Unity3d
{
    public class SQLiteConnection : IDisposable
    {
        static readonly ConcurrentDictionary<Type, TableMapping> mappings = new ConcurrentDictionary<Type, TableMapping>();

        internal sqlite3 Handle { get; private set; }
        internal bool StoreDateTimeAsTicks { get; private set; }
        string cryptoKey;
        int transactionDepth;

        public string DatabasePath { get; private set; }

        public bool Trace { get; set; }

        public event Action<string> TraceEvent;

        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
        {
            SQLite3.Init();
            DatabasePath = databasePath;
            StoreDateTimeAsTicks = storeDateTimeAsTicks;
            sqlite3 handle;
            var r = (SQLite3.Result)raw.sqlite3_open_v2(databasePath, out handle, (int)openFlags, null);
            if (r != SQLite3.Result.OK)
            {
                var ex = SQLiteException.New(r, string.Format("Could not open database file: {0} ({1})", databasePath, r));
                handle.Dispose();
                SQLiteErrorService.DispatchOpenError(databasePath, ex);
                throw ex;
            }
            Handle = handle;
            raw.sqlite3_busy_timeout(handle, 100);
        }

        public void SetCryptoKey(string key)
        {
            cryptoKey = key;
        }

        internal void TraceCommand(SQLiteCommand cmd)
        {
            if (Trace && TraceEvent != null) TraceEvent("Executing: " + cmd);
        }

        public TableMapping GetMapping(Type type, CreateFlags createFlags = CreateFlags.None)
        {
            // The createFlags argument is ignored here, so options such as ImplicitPK or AutoIncPK
            // add no key, unlike sqlite-net, which applies them when it builds the mapping.
            return mappings.GetOrAdd(type, t => new TableMapping(t));
        }

        public int CreateTable<T>(CreateFlags createFlags = CreateFlags.None)
        {
            return CreateTable(typeof(T), createFlags);
        }

        // Creates the table, or adds the columns an existing table lacks, then the [Indexed] indexes.
        public int CreateTable(Type ty, CreateFlags createFlags = CreateFlags.None)
        {
            var map = GetMapping(ty);
            var existing = CreateCommand("pragma table_info(\"" + map.TableName + "\")").ExecuteNames();
            int count = 0;
            if (existing.Count == 0)
            {
                count = Execute(map.CreateSql(StoreDateTimeAsTicks));
            }
            else
            {
                foreach (var col in map.Columns.Where(c => !existing.Contains(c.Name, StringComparer.OrdinalIgnoreCase)))
                {
                    count += Execute("alter table \"" + map.TableName + "\" add column " + col.Decl(StoreDateTimeAsTicks, false));
                }
            }
            foreach (var index in map.Columns.Where(c => c.Index != null).GroupBy(c => c.Index.Name ?? map.TableName + "_" + c.Name))
            {
                CreateIndex(index.Key, map.TableName, index.OrderBy(c => c.Index.Order).Select(c => c.Name).ToArray(), index.First().Index.Unique);
            }
            return count;
        }

        public int CreateIndex(string tableName, string[] columnNames, bool unique = false)
        {
            return CreateIndex(tableName + "_" + string.Join("_", columnNames), tableName, columnNames, unique);
        }

        int CreateIndex(string indexName, string tableName, string[] columnNames, bool unique)
        {
            return Execute(string.Format("create {0}index if not exists \"{1}\" on \"{2}\"(\"{3}\")",
                unique ? "unique " : "", indexName, tableName, string.Join("\", \"", columnNames)));
        }

        public int DropTable<T>()
        {
            return Execute("drop table if exists \"" + GetMapping(typeof(T)).TableName + "\"");
        }

        public SQLiteCommand CreateCommand(string cmdText, params object[] ps)
        {
            var cmd = new SQLiteCommand(this) { CommandText = cmdText };
            foreach (var o in ps)
            {
                cmd.Bind(o);
            }
            return cmd;
        }

        public int Execute(string query, params object[] args)
        {
            return CreateCommand(query, args).ExecuteNonQuery();
        }

        public List<T> Query<T>(string query, params object[] args)
        {
            return CreateCommand(query, args).ExecuteQuery<T>();
        }

        public TableQuery<T> Table<T>()
        {
            return new TableQuery<T>(this, new List<Func<T, bool>>());
        }

        public T Find<T>(Expression<Func<T, bool>> predicate)
        {
            return Table<T>().Where(predicate).FirstOrDefault();
        }

        public int Insert(object obj)
        {
            return Insert(obj, "");
        }

        public int InsertOrReplace(object obj)
        {
            return Insert(obj, "or replace ");
        }

        // A plain insert leaves an auto-increment key to SQLite and writes the new id back.
        int Insert(object obj, string extra)
        {
            if (obj == null) return 0;
            var map = GetMapping(obj.GetType());
            var cols = map.Columns.Where(c => extra.Length > 0 || !c.IsAutoInc).ToArray();
            var sql = cols.Length == 0
                ? "insert " + extra + "into \"" + map.TableName + "\" default values"
                : "insert " + extra + "into \"" + map.TableName + "\"(" + string.Join(",", cols.Select(c => "\"" + c.Name + "\"")) + ") values (" + string.Join(",", cols.Select(c => "?")) + ")";
            var count = Execute(sql, cols.Select(c => c.GetValue(obj)).ToArray());
            if (map.PK != null && map.PK.IsAutoInc)
            {
                map.PK.SetValue(obj, Convert.ChangeType(raw.sqlite3_last_insert_rowid(Handle), map.PK.Prop.PropertyType));
            }
            return count;
        }

        public int Update(object obj)
        {
            if (obj == null) return 0;
            var map = GetMapping(obj.GetType());
            if (map.PK == null) throw new NotSupportedException("Cannot update " + map.TableName + ": it has no PK");
            var cols = map.Columns.Where(c => c != map.PK).ToArray();
            var args = cols.Select(c => c.GetValue(obj)).Concat(new[] { map.PK.GetValue(obj) }).ToArray();
            return Execute("update \"" + map.TableName + "\" set " + string.Join(",", cols.Select(c => "\"" + c.Name + "\" = ?")) + " where \"" + map.PK.Name + "\" = ?", args);
        }

        public int Delete<T>(object primaryKey)
        {
            var map = GetMapping(typeof(T));
            if (map.PK == null) throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
            return Execute("delete from \"" + map.TableName + "\" where \"" + map.PK.Name + "\" = ?", primaryKey);
        }

        public int DeleteAll<T>()
        {
            return Execute("delete from \"" + GetMapping(typeof(T)).TableName + "\"");
        }

        // Nested calls use nested savepoints; a failure undoes only its own level and is rethrown.
        public void RunInTransaction(Action action)
        {
            var savepoint = "S" + (++transactionDepth);
            try
            {
                Execute("savepoint " + savepoint);
                action();
                Execute("release " + savepoint);
            }
            catch (Exception)
            {
                try { Execute("rollback to " + savepoint); Execute("release " + savepoint); } catch (SQLiteException) { }
                throw;
            }
            finally
            {
                transactionDepth--;
            }
        }

        public void Close()
        {
            if (Handle != null)
            {
                raw.sqlite3_close_v2(Handle);
                Handle.Dispose();
                Handle = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
