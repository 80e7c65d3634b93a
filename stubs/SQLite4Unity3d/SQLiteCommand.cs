// Stand-in for SQLite4Unity3d's SQLiteCommand: one SQL statement with "?" parameters, run on
// SQLitePCLRaw; result rows are mapped to objects by column name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SQLitePCL;

namespace SQLite4Unity3d
{
    public class SQLiteCommand
    {
        const string DateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffff";

        readonly SQLiteConnection conn;
        readonly List<object> bindings = new List<object>();

        public string CommandText { get; set; }

        public SQLiteCommand(SQLiteConnection conn)
        {
            this.conn = conn;
            CommandText = "";
        }

        public void Bind(object val)
        {
            bindings.Add(val);
        }

        internal int ExecuteNonQuery()
        {
            using (var stmt = Prepare())
            {
                var r = (SQLite3.Result)raw.sqlite3_step(stmt);
                // A step that yields a row still counts as success here and returns the changes
                // count, whereas sqlite-net's ExecuteNonQuery throws for any result other than
                // Done.
                if (r != SQLite3.Result.Done && r != SQLite3.Result.Row) throw Error(r);
                return raw.sqlite3_changes(conn.Handle);
            }
        }

        public List<T> ExecuteQuery<T>()
        {
            var map = conn.GetMapping(typeof(T));
            var result = new List<T>();
            using (var stmt = Prepare())
            {
                var cols = new TableMapping.Column[raw.sqlite3_column_count(stmt)];
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i] = map.FindColumn(raw.sqlite3_column_name(stmt, i).utf8_to_string());
                }
                SQLite3.Result r;
                while ((r = (SQLite3.Result)raw.sqlite3_step(stmt)) == SQLite3.Result.Row)
                {
                    var obj = Activator.CreateInstance(map.MappedType, true);
                    for (int i = 0; i < cols.Length; i++)
                    {
                        // A NULL or unmatched column is skipped, so the property keeps whatever
                        // the constructor gave it, whereas sqlite-net also sets the property from
                        // a NULL column, giving null or the type's default.
                        if (cols[i] == null || raw.sqlite3_column_type(stmt, i) == raw.SQLITE_NULL) continue;
                        cols[i].SetValue(obj, ReadColumn(stmt, i, cols[i].Prop.PropertyType));
                    }
                    result.Add((T)obj);
                }
                if (r != SQLite3.Result.Done) throw Error(r);
            }
            return result;
        }

        // Reads the names in column 1 of a result, such as that of "pragma table_info".
        internal List<string> ExecuteNames()
        {
            var names = new List<string>();
            using (var stmt = Prepare())
            {
                while (raw.sqlite3_step(stmt) == raw.SQLITE_ROW)
                {
                    names.Add(raw.sqlite3_column_text(stmt, 1).utf8_to_string());
                }
            }
            return names;
        }

        sqlite3_stmt Prepare()
        {
            conn.TraceCommand(this);
            sqlite3_stmt stmt;
            var r = (SQLite3.Result)raw.sqlite3_prepare_v2(conn.Handle, CommandText, out stmt);
            if (r != SQLite3.Result.OK)
            {
                stmt.Dispose();
                var ex = Error(r);
                SQLiteErrorService.DispatchPrepareError(conn, CommandText, ex);
                throw ex;
            }
            try
            {
                for (int i = 0; i < bindings.Count; i++)
                {
                    BindValue(stmt, i + 1, bindings[i]);
                }
            }
            catch (Exception)
            {
                stmt.Dispose();
                throw;
            }
            return stmt;
        }

        SQLiteException Error(SQLite3.Result r)
        {
            return SQLiteException.New(r, raw.sqlite3_errmsg(conn.Handle).utf8_to_string());
        }

        void BindValue(sqlite3_stmt stmt, int index, object value)
        {
            if (value == null) { raw.sqlite3_bind_null(stmt, index); return; }
            var t = value.GetType();
            if (value is string) raw.sqlite3_bind_text(stmt, index, (string)value);
            else if (value is bool) raw.sqlite3_bind_int64(stmt, index, (bool)value ? 1 : 0);
            else if (value is float || value is double || value is decimal) raw.sqlite3_bind_double(stmt, index, Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else if (t.IsEnum || t.IsPrimitive) raw.sqlite3_bind_int64(stmt, index, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (value is DateTime)
            {
                var d = (DateTime)value;
                if (conn.StoreDateTimeAsTicks) raw.sqlite3_bind_int64(stmt, index, d.Ticks);
                else raw.sqlite3_bind_text(stmt, index, d.ToString(DateFormat, CultureInfo.InvariantCulture));
            }
            else if (value is TimeSpan) raw.sqlite3_bind_int64(stmt, index, ((TimeSpan)value).Ticks);
            else if (value is byte[]) raw.sqlite3_bind_blob(stmt, index, (byte[])value);
            else if (value is Guid) raw.sqlite3_bind_text(stmt, index, value.ToString());
            else throw new NotSupportedException("Cannot store type: " + t);
        }

        object ReadColumn(sqlite3_stmt stmt, int index, Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            var isText = raw.sqlite3_column_type(stmt, index) == raw.SQLITE_TEXT;
            if (t == typeof(string)) return raw.sqlite3_column_text(stmt, index).utf8_to_string();
            if (t == typeof(DateTime))
            {
                return isText
                    ? DateTime.Parse(raw.sqlite3_column_text(stmt, index).utf8_to_string(), CultureInfo.InvariantCulture)
                    : new DateTime(raw.sqlite3_column_int64(stmt, index));
            }
            if (t == typeof(bool)) return raw.sqlite3_column_int64(stmt, index) != 0;
            if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(raw.sqlite3_column_double(stmt, index), t, CultureInfo.InvariantCulture);
            if (t.IsEnum) return Enum.ToObject(t, raw.sqlite3_column_int64(stmt, index));
            if (t.IsPrimitive) return Convert.ChangeType(raw.sqlite3_column_int64(stmt, index), t, CultureInfo.InvariantCulture);
            if (t == typeof(TimeSpan)) return new TimeSpan(raw.sqlite3_column_int64(stmt, index));
            if (t == typeof(byte[])) return raw.sqlite3_column_blob(stmt, index).ToArray();
            if (t == typeof(Guid)) return new Guid(raw.sqlite3_column_text(stmt, index).utf8_to_string());
            throw new NotSupportedException("Don't know how to read " + t);
        }

        public override string ToString()
        {
            return CommandText + string.Concat(bindings.Select((b, i) => "\n  " + i + ": " + b));
        }
    }
}
