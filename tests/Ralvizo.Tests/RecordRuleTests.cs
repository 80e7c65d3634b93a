/*
 * Checks that constructing a record type with no primary key property throws a SQLiteException
 * naming that type, and that every Table-attributed AppRecordBase subclass in the assembly has a
 * PrimaryKey property.
 */
using System;
using System.Linq;
using SQLite4Unity3d;
using Xunit;

namespace Ralvizo.Tests
{
    // The local DB's record rule (AppRecordBase): a record type must name its primary key.
    public class RecordRuleTests
    {
        class KeylessRecord : AppRecordBase
        {
            public int value { get; set; }
        }

        [Fact]
        public void RecordsWithoutAPrimaryKeyCannotBeMadeAndEveryTableRecordHasOne()
        {
            var e = Assert.Throws<SQLiteException>(() => new KeylessRecord());
            Assert.Contains(typeof(KeylessRecord).FullName, e.Message);
            var tables = typeof(AppRecordBase).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(AppRecordBase)) && Attribute.IsDefined(t, typeof(TableAttribute))).ToList();
            // The count floor keeps the next assertion from passing with an empty scan.
            Assert.True(tables.Count > 90);
            Assert.DoesNotContain(tables, t => !t.GetProperties().Any(p => Attribute.IsDefined(p, typeof(PrimaryKeyAttribute))));
        }
    }
}
