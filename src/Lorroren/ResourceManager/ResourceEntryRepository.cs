/*
 * Keeps a persistent SQLite table of ResourceEntry rows, one per category and file path, that
 * records cached resource files. Every method works through one static connection that Open
 * creates lazily, so any method can be called first. Close disposes that connection, and the next
 * call opens it again. Lookups return a new, unsaved entry for any path not in the table, and
 * Update later inserts such entries (Id 0) or updates stored ones. Write failures are logged
 * rather than thrown, and Clear can also delete the cached files that the rows point to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Lorroren.Common;
using Lorroren.FileManager;
using Lorroren.SQLite;
using SQLite4Unity3d;

namespace Lorroren.ResourceManager
{
    public class ResourceEntryRepository : LorrorenSingleton<ResourceEntryRepository>
    {
        /// <summary>
        /// Shared by all the static methods; null means closed. Open is the only method that
        /// creates it, and Close is the only one that clears it.
        /// </summary>
        private static SQLiteConnection connection = null;
        /// <summary>
        /// Set once the table-creation step has run, so reopening after Close does not repeat it.
        /// </summary>
        private static bool created = false;

        /// <summary>
        /// Full path of the database file, fixed once by the static constructor.
        /// </summary>
        private static readonly string storagePath;
        public static string StoragePath { get { return storagePath; } }

        static ResourceEntryRepository()
        {
            // The file name is the uppercase hex SHA-1 digest of this name. BitConverter writes
            // the bytes as pairs joined by dashes, and removing the dashes leaves 40 hex
            // characters.
            byte[] input = Encoding.UTF8.GetBytes("ResourceEntry.db");
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            string hashedFileName = BitConverter.ToString(sha1.ComputeHash(input)).Replace("-", string.Empty);
            storagePath = FileManager.FileManager.GetPersistentDataPath(hashedFileName);
            ResourceManagerLogger.LogFormat("[ResourceManager] ResourceEntry storagePath = {0}", storagePath);
        }

        /// <summary>
        /// Releases the database when the singleton component is disabled.
        /// </summary>
        void OnDisable() { Close(); }

        public static void Open()
        {
            if (connection == null)
            {
                connection = SQLiteRepository.DirectOpenForWrite(StoragePath);
                // Tracing is on for every connection, so each SQL statement is written to the
                // resource manager log.
                connection.Trace = true;
                connection.TraceEvent += message => { ResourceManagerLogger.LogFormat("[SQL] {0}", message); };
                // CreateTable runs only on the first open in this process.
                if (!created)
                {
                    created = true;
                    ResourceEntry.CreateTable(connection);
                }
            }
        }

        public static void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        /// <summary>
        /// Opens on demand so internal callers get a live connection. It is the shared instance, so
        /// callers must not dispose it.
        /// </summary>
        internal static SQLiteConnection GetConnection() { Open(); return connection; }

        /// <summary>
        /// Conditional removes calls to this method from builds that do not define UNITY_EDITOR.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public static void DropTable()
        {
            using (var connection = SQLiteRepository.DirectOpenForWrite(StoragePath))
            {
                created = false;
                Close();
            }
        }

        public static ResourceEntry Find(int category, string filePath)
        {
            Open();
            // Both category and path must match; a path stored under another category is not
            // found.
            var entry = connection.Find<ResourceEntry>(x => x.CategoryInt == category && x.FilePath == filePath);
            if (entry == null)
            {
                // ダウンロードしないと作成されない
                entry = new ResourceEntry(category, filePath);
            }
            // The new entry is not stored here; passing it to Update inserts it.
            return entry;
        }

        public static List<ResourceEntry> Find(int category, List<string> filePaths)
        {
            // Returns early because the IN clause built below needs at least one placeholder.
            if (filePaths.Count == 0)
            {
                return new List<ResourceEntry>();
            }

            Open();
            // The literal holds the first placeholder and the loop adds one for each remaining
            // path, so three paths give IN (?,?,?).
            StringBuilder sb = new StringBuilder("SELECT * FROM ResourceEntry WHERE Category = ? AND FilePath in (?");
            for (int i = 0, imax = filePaths.Count - 1; i < imax; ++i)
            {
                sb.Append(",?");
            }
            sb.Append(")");

            SQLiteCommand cmd = new SQLiteCommand(connection);
            cmd.CommandText = sb.ToString();
            // Parameters bind in order. The category fills the first ?, and each path fills the
            // next one in list order.
            cmd.Bind(category);

            foreach (var filePath in filePaths)
            {
                cmd.Bind(filePath);
            }
            List<ResourceEntry> entries = cmd.ExecuteQuery<ResourceEntry>();
            // Fewer rows than paths means some paths have no row. Each such path gets a new
            // unsaved entry, appended after the found rows in input order. A missing path listed
            // twice gets two new entries.
            if (entries.Count < filePaths.Count)
            {
                var notFoundEntries = filePaths
                    .Where(filePath => !entries.Any(entry => entry.CategoryInt == category && entry.FilePath == filePath))
                    .Select(filePath => new ResourceEntry(category, filePath));
                entries.AddRange(notFoundEntries);
            }
            return entries;
        }

        public static IEnumerable<ResourceEntry> GetPreFetchTargets()
        {
            Open();
            // Returns a query that runs only when it is enumerated. It selects entries flagged for
            // prefetch that are not downloaded yet.
            return connection.Table<ResourceEntry>().Where(entry => entry.PreFetch && entry.Downloaded == false);
        }

        public static bool Add(ResourceEntry entry)
        {
            Open();
            try
            {
                // The last-access stamp is set before the insert so the stored row carries it.
                entry.UpdateLastAccess();
                connection.Insert(entry);
                return true;
            }
            catch (Exception exception)
            {
                // Failures are logged and reported as false rather than thrown.
                ResourceManagerLogger.LogError("[ResourceManager] Failed to add ResourceEntries");
                ResourceManagerLogger.LogException(exception);
                return false;
            }
        }

        public static bool Add(IEnumerable<ResourceEntry> entries)
        {
            Open();
            try
            {
                // All inserts run in one transaction. If any insert throws, none of the batch is
                // kept and false is returned, although entries already stamped keep their new last
                // access in memory.
                connection.RunInTransaction(
                    () =>
                    {
                        foreach (var entry in entries)
                        {
                            entry.UpdateLastAccess();
                            connection.Insert(entry);
                        }
                    }
                );
                return true;
            }
            catch (Exception exception)
            {
                ResourceManagerLogger.LogError("[ResourceManager] Failed to add ResourceEntries");
                ResourceManagerLogger.LogException(exception);
                return false;
            }
        }

        public static void Update(ResourceEntry entry)
        {
            Open();
            // An Id of 0 marks an entry that has never been stored, so it is inserted instead.
            if (entry.Id == 0)
            {
                Add(entry);
            }
            else
            {
                try
                {
                    entry.UpdateLastAccess();
                    connection.Update(entry);
                }
                catch (Exception exception)
                {
                    // Errors are only logged; the caller gets no sign that the update failed.
                    ResourceManagerLogger.LogErrorFormat("[ResourceManager] Failed to update ResourceEntry {0}", entry);
                    ResourceManagerLogger.LogException(exception);
                }
            }
        }

        public static void Update(IEnumerable<ResourceEntry> entries)
        {
            Open();
            try
            {
                // Chooses insert or update per entry by Id, all in one transaction, so an
                // exception rolls back the whole batch and is only logged.
                connection.RunInTransaction(
                    () =>
                    {
                        foreach (var entry in entries)
                        {
                            entry.UpdateLastAccess();
                            if (entry.Id == 0)
                            {
                                connection.Insert(entry);
                            }
                            else
                            {
                                connection.Update(entry);
                            }
                        }
                    }
                );
            }
            catch (Exception exception)
            {
                ResourceManagerLogger.LogError("[ResourceManager] Failed to update ResourceEntries");
                ResourceManagerLogger.LogException(exception);
            }
        }

        public static void Clear(bool deleteCachedFiles = true)
        {
            Open();
            // Files are removed before the rows, and only for entries marked downloaded. If the
            // delete below fails, the files are already gone while their rows remain.
            if (deleteCachedFiles)
            {
                foreach (var entry in connection.Table<ResourceEntry>())
                {
                    if (entry.Downloaded)
                    {
                        FileManager.FileManager.DeleteFile(entry.CachePath);
                    }
                }
            }

            try
            {
                // The transaction empties the table fully or not at all.
                connection.RunInTransaction(
                    () => connection.DeleteAll<ResourceEntry>()
                );
            }
            catch (Exception exception)
            {
                ResourceManagerLogger.LogError("[ResourceManager] Failed to delete ResourceEntries");
                ResourceManagerLogger.LogException(exception);
            }
        }

        public static void UpdateLastAccess(IEnumerable<ResourceEntry> entries)
        {
            foreach (var entry in entries)
            {
                entry.UpdateLastAccess();
            }
            // Update stores the new stamps and also inserts any entries not stored yet.
            Update(entries);
        }
    } // class ResourceEntryRepository
} // namespace Lorroren.ResourceManager
