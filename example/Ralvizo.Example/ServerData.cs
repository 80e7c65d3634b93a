// Files of the server's data folder that are made at run time rather than kept as binaries: each
// master DB file (resources/binary/db/<Table>.db) from its rows in <Table>.json, written with the
// game's own SQLite code and record type, and a blank placeholder for each image named in
// resources/images/placeholders.txt.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using SQLite4Unity3d;

namespace Ralvizo.Example
{
    public static class ServerData
    {
        // The smallest PNG: one transparent pixel (missing art is a blank placeholder).
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void Prepare(string dataDir)
        {
            var images = Path.Combine(dataDir, "resources", "images");
            var list = Path.Combine(images, "placeholders.txt");
            foreach (var name in File.Exists(list) ? File.ReadAllLines(list) : new string[0])
            {
                var file = Path.Combine(images, name.Trim());
                if (name.Trim().Length == 0 || name.StartsWith("#") || File.Exists(file)) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, BlankPng);
            }
            var dbDir = Path.Combine(dataDir, "resources", "binary", "db");
            if (!Directory.Exists(dbDir)) return;
            foreach (var json in Directory.GetFiles(dbDir, "*.json"))
            {
                var table = Path.GetFileNameWithoutExtension(json);
                var db = Path.Combine(dbDir, table + ".db");
                var type = typeof(AppRecordBase).Assembly.GetTypes().First(t => typeof(AppRecordBase).IsAssignableFrom(t)
                    && ((t.GetCustomAttributes(typeof(TableAttribute), false).FirstOrDefault() as TableAttribute)?.Name ?? t.Name.Replace("Record", "")) == table);
                var rows = (Array)JsonSerializer.Deserialize(File.ReadAllText(json), type.MakeArrayType());
                if (!File.Exists(db) || File.GetLastWriteTimeUtc(db) < File.GetLastWriteTimeUtc(json))
                {
                    File.Delete(db);
                    using (var connection = new SQLiteConnection(db, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true))
                    {
                        connection.CreateTable(type);
                        foreach (var row in rows) connection.Insert(row);
                    }
                }
            }
        }
    }
}
