// Stand-in for SQLite4Unity3d's TableQuery<T>: reads the table's rows and applies the Where
// conditions to the mapped objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SQLite4Unity3d
{
    public class TableQuery<T> : IEnumerable<T>
    {
        readonly SQLiteConnection conn;
        readonly List<Func<T, bool>> conditions;

        internal TableQuery(SQLiteConnection conn, List<Func<T, bool>> conditions)
        {
            this.conn = conn;
            this.conditions = conditions;
        }

        public TableQuery<T> Where(Expression<Func<T, bool>> predExpr)
        {
            return new TableQuery<T>(conn, new List<Func<T, bool>>(conditions) { predExpr.Compile() });
        }

        public int Count()
        {
            return Enumerable.Count(this);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Every row is read and the compiled conditions filter the objects, unlike sqlite-net,
            // which builds a SQL where clause.
            var rows = conn.Query<T>("select * from \"" + conn.GetMapping(typeof(T)).TableName + "\"");
            return rows.Where(row => conditions.All(c => c(row))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
