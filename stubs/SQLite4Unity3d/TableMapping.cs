// Stand-in for SQLite4Unity3d's TableMapping: a class mapped to a table through the attributes in
// Attributes.cs (public instance properties with a setter, less [Ignore]), and the SQL it needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SQLite4Unity3d
{
    /// <summary>
    /// Unlike sqlite-net, whose nested Column class, Columns and FindColumn are public, those
    /// members are internal here, and so is CreateSql, so code outside this assembly sees only
    /// MappedType and TableName; the create statement is built here, not by the connection's
    /// CreateTable.
    /// </summary>
    public class TableMapping
    {
        internal class Column
        {
            internal readonly PropertyInfo Prop;
            internal readonly string Name;
            internal readonly bool IsPK, IsAutoInc, NotNull;
            internal readonly IndexedAttribute Index;

            internal Column(PropertyInfo prop)
            {
                Prop = prop;
                var col = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), true);
                Name = col != null ? col.Name : prop.Name;
                IsPK = Attribute.IsDefined(prop, typeof(PrimaryKeyAttribute), true);
                IsAutoInc = Attribute.IsDefined(prop, typeof(AutoIncrementAttribute), true);
                NotNull = IsPK || Attribute.IsDefined(prop, typeof(NotNullAttribute), true);
                Index = (IndexedAttribute)Attribute.GetCustomAttribute(prop, typeof(IndexedAttribute), true);
            }

            internal object GetValue(object obj) { return Prop.GetValue(obj, null); }

            internal void SetValue(object obj, object val) { Prop.SetValue(obj, val, null); }

            internal string Decl(bool storeDateTimeAsTicks, bool inlinePK)
            {
                var decl = "\"" + Name + "\" " + SqlType(Prop.PropertyType, storeDateTimeAsTicks) + " ";
                if (IsPK && inlinePK) decl += "primary key ";
                if (IsAutoInc) decl += "autoincrement ";
                if (NotNull) decl += "not null ";
                return decl.TrimEnd();
            }
        }

        public Type MappedType { get; private set; }

        public string TableName { get; private set; }

        internal readonly Column[] Columns;
        internal readonly Column PK;

        internal TableMapping(Type type)
        {
            MappedType = type;
            var table = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute), true);
            TableName = table != null && !string.IsNullOrEmpty(table.Name) ? table.Name : type.Name;
            var names = new HashSet<string>();
            Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && !Attribute.IsDefined(p, typeof(IgnoreAttribute), true))
                .Where(p => names.Add(p.Name))
                .Select(p => new Column(p)).ToArray();
            PK = Columns.FirstOrDefault(c => c.IsPK);
        }

        internal Column FindColumn(string name)
        {
            return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal string CreateSql(bool storeDateTimeAsTicks)
        {
            // Several [PrimaryKey] columns make one composite key rather than a table SQLite refuses.
            var pks = Columns.Where(c => c.IsPK).ToArray();
            var decls = Columns.Select(c => c.Decl(storeDateTimeAsTicks, pks.Length == 1)).ToList();
            if (pks.Length > 1)
            {
                decls.Add("primary key (" + string.Join(", ", pks.Select(c => "\"" + c.Name + "\"")) + ")");
            }
            return "create table if not exists \"" + TableName + "\"(\n" + string.Join(",\n", decls) + ")";
        }

        internal static string SqlType(Type t, bool storeDateTimeAsTicks)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(bool) || t == typeof(byte) || t == typeof(sbyte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int) || t.IsEnum) return "integer";
            if (t == typeof(uint) || t == typeof(long) || t == typeof(ulong) || t == typeof(TimeSpan)) return "bigint";
            if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return "float";
            if (t == typeof(string)) return "varchar";
            if (t == typeof(DateTime)) return storeDateTimeAsTicks ? "bigint" : "datetime";
            if (t == typeof(byte[])) return "blob";
            if (t == typeof(Guid)) return "varchar(36)";
            throw new NotSupportedException("Don't know about " + t);
        }
    }
}
