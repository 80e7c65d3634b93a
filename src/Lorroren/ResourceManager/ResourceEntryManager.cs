/*
 * Runs the resource-entry sync through the download scheduler and reports its outcome to
 * callbacks. It also offers a maintenance step that drops the master table and compacts the
 * database on a thread pool thread.
 */
using System;
using System.Threading;
using Lorroren.Coroutines;
using ValbeTec;
using WaitCallback = System.Threading.WaitCallback;

namespace Lorroren.ResourceManager
{
	public static class ResourceEntryManager
	{
		public static void Sync(Action onFinish, Action<Exception> onError, Action<UpdateResourceEntryOperation.Progress> onProgress = null)
		{
			var ope = new UpdateResourceEntryOperation();
			ope.OnProgress = onProgress;
			// The completion callback is attached before the operation is enqueued; it calls
			// onError with the operation's Error when HasError is set, and otherwise calls
			// onFinish.
			LorrorenCoroutine.Process(ope, () =>
			                            {
				                            if (ope.HasError)
				                            {
					                            onError(ope.Error);
				                            }
				                            else
				                            {
					                            onFinish();
				                            }
			                            }
			);

			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}


		public static void VacuumTables()
		{
			// The repository is opened on the calling thread before the pool work fetches its
			// connection.
			ResourceEntryRepository.Open();

			ThreadPool.QueueUserWorkItem(o =>
			                             {
				                             try
				                             {
					                             var conn = ResourceEntryRepository.GetConnection();
					                             // Drops the master table, reclaims space with
					                             // VACUUM, then logs every remaining entry; any
					                             // exception is only logged.
					                             conn.Execute("DROP TABLE ResourceEntryMst");
					                             conn.Execute("VACUUM");

					                             foreach (var resourceEntry in conn.Table<ResourceEntry>())
					                             {
						                             ResourceManagerLogger.Log(resourceEntry);
					                             }
				                             }
				                             catch (Exception e)
				                             {
					                             ResourceManagerLogger.LogException(e);
				                             }
			                             }
			);
		}
	}
}
