/*
 * Downloads the server's resource master as one or more SQL files, imports them into
 * ResourceEntryMst and merges the result into the local ResourceEntry table, deleting stale cache
 * files. Downloads are started from Prepare and update(), while import and merge run on a thread
 * pool thread. update() relays the progress flags set there: it calls OnProgress, marks success at
 * the Finished step, and starts the next file when the import found a full batch. Files are
 * numbered from 0 by sqlFileIndex.
 */
#define ENABLE_VALBETEC

using System;
using System.Linq;
using System.Threading;
using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.FileManager;
using Lorroren.Http;
using ValbeTec;
using SQLite4Unity3d;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// サーバー上の ResourceEntryMst を取得し、
	/// ローカルの ResourceEntry を更新する。
	/// 更新処理は CachedFile のファイル削除が入るため時間がかかる可能性がある。
	/// </summary>
	public class UpdateResourceEntryOperation : BasicOperation
	{
		public enum Progress
		{
			DownloadStarting       = 10,
			ImportMasterStarting   = 20,
			UpdateResourceEntryStarting = 30,
			UpdateResourceEntryFinished = 100,
		}

		/// <summary>
		/// When the master table's total row count is a positive multiple of this, another SQL file
		/// is fetched.
		/// </summary>
		private const int MAX_BULK_INSERT_COUNT = 500;
		private int  sqlFileIndex;
		private bool needsMoreSql;

		private Progress progress;
		private bool     progressChanged;

		public UpdateResourceEntryOperation()
		{}


		public Action<Progress> OnProgress;

		/// <summary>
		/// Opens the repository before the first download so the pool thread can get a connection.
		/// </summary>
		public override void Prepare()
		{
			ResourceEntryRepository.Open();
			downloadSql();
		}

		protected override void update()
		{
			if (progressChanged)
			{
				progressChanged = false;

				if (OnProgress != null)
				{
					try
					{
						OnProgress(progress);
					}
					catch
					{}
				}

				// Success is reported only after OnProgress has seen the Finished step.
				if (progress == Progress.UpdateResourceEntryFinished)
				{
					resultStatus = OperationResultStatus.Succeeded;
				}
			}

			// The next download is started from update(), with the index advanced first, rather
			// than from the worker thread.
			if (needsMoreSql)
			{
				needsMoreSql = false;
				sqlFileIndex++;
				downloadSql();
			}
		}

		private void downloadSql()
		{
			progress = Progress.DownloadStarting;
			progressChanged = true;

			var resourceConfig = DefaultContainer.Resolve<IResourceConfig>();
			var serverLocation = resourceConfig.GetServerLocation();

			// When the server location is not Remote, no request is made and progress stays at
			// DownloadStarting.
			if (serverLocation == ServerLocation.Remote)
			{
				var serverConfig = DefaultContainer.Resolve<IResourceServerConfig>();
				var url = serverConfig.GetResouceEntryMstFileUrl(sqlFileIndex);

				var conn = GetConnection.Create(url, null);
				conn.OnFinish += www => { startMerge(www.text); };
				conn.OnError += onDownloadError;
				conn.OnCancel += onDownloadCancel;
				conn.Start();
			}
		}

		private void onDownloadError(LorrorenHttpException error)
		{
			Error = error;
		}

		private void onDownloadCancel()
		{
			Cancel();
		}

		private void startMerge(string sql)
		{
			ThreadPool.QueueUserWorkItem(o =>
			                             {
				                             try
				                             {
					                             var conn = ResourceEntryRepository.GetConnection();

					                             // The merge runs only after the last file is
					                             // imported; a full batch leaves needsMoreSql set for
					                             // update().
					                             if (!importToMst(conn, sql))
					                             {
						                             merge(conn);
					                             }
				                             }
				                             catch (Exception e)
				                             {
					                             Error = e;
				                             }
			                             }
			);
		}

		private bool importToMst(SQLiteConnection conn, string sql)
		{
			progress = Progress.ImportMasterStarting;
			progressChanged = true;

			// Only the first file resets the master table; later files append to it.
			if (sqlFileIndex == 0)
			{
				ResourceEntryMst.DropTable(conn);
				ResourceEntryMst.CreateTable(conn);
			}
			conn.RunInTransaction(() =>
			                      {
				                      conn.Execute(sql);
			                      }
			);

			var count = conn.Table<ResourceEntryMst>()
				.Count();
			// Example: 500 rows after file 0 gives 500 % 500 = 0, so file 1 is fetched; 730 rows
			// after file 1 is not a multiple, so the merge follows. An empty table never counts as
			// full.
			var isFull = 0 < count && 0 == count % MAX_BULK_INSERT_COUNT;
			needsMoreSql = isFull;
			return isFull;
		}

		private void merge(SQLiteConnection conn)
		{
			progress = Progress.UpdateResourceEntryStarting;
			progressChanged = true;

			// Selects master rows that have no matching local entry (the joined hash is NULL) or
			// whose hash differs.
			var diffs = conn.Query<ResourceEntryMst>(@"
SELECT m.* FROM ResourceEntryMst m
  LEFT OUTER JOIN ResourceEntry e ON m.Category = e.Category AND m.FilePath = e.FilePath
 WHERE m.Hash <> e.Hash
    OR e.Hash is NULL
");

			conn.RunInTransaction(() =>
			                      {
				                      foreach (var mst in diffs)
				                      {
					                      var entry = ResourceEntryRepository.Find(mst.Category, mst.FilePath);
					                      // An entry with Id 0 has no cache file yet; existing
					                      // entries have their old cached file deleted before
					                      // being refreshed.
					                      if (!entry.IsNewEntry)
					                      {
						                      FileManager.FileManager.DeleteFile(entry.CachePath);
					                      }
					                      entry.updateWith(mst);
					                      ResourceEntryRepository.Update(entry);
				                      }


				                      var mstCount = conn.Table<ResourceEntryMst>()
					                      .Count();
				                      var entryCount = conn.Table<ResourceEntry>()
					                      .Count();

				                      // Stale entries are searched for only when local entries
				                      // outnumber master rows; each stale entry's cache file and
				                      // row are deleted.
				                      if (mstCount < entryCount)
				                      {
					                      var deleteCandidates = conn.Query<ResourceEntry>(@"
	SELECT * FROM ResourceEntry
	 WHERE NOT EXISTS (SELECT 1 FROM ResourceEntryMst
						WHERE ResourceEntryMst.Category = ResourceEntry.Category
                          AND ResourceEntryMst.FilePath = ResourceEntry.FilePath)
	");

					                      ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogFormat("Deleted entry count = {0}", deleteCandidates.Count);

					                      foreach (var resourceEntry in deleteCandidates)
					                      {
						                      FileManager.FileManager.DeleteFile(resourceEntry.CachePath);

						                      conn.Delete<ResourceEntry>(resourceEntry.Id);
					                      }
				                      }

				                      // Set inside the transaction callback, after the deletions,
				                      // for update() to pick up.
				                      progress = Progress.UpdateResourceEntryFinished;
				                      progressChanged = true;
			                      }
			);
		}
	}
}
