using System;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Coroutines;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Progress of a PrefetchTask; RemainingSeconds is estimated from the time taken so far and is
	/// 0 until the first file is done.
	/// </summary>
	public class PrefetchProgress
	{
		public PrefetchProgress(int downloadCount, int downloadedCount, int remainingSeconds)
		{
			DownloadCount = downloadCount;
			DownloadedCount = downloadedCount;
			RemainingSeconds = remainingSeconds;
		}

		public int DownloadCount { get; private set; }

		public int DownloadedCount { get; private set; }

		public int RemainingSeconds { get; private set; }
	}

	/// <summary>
	/// Brings the resource entries in line with the server's entry list (ResourceEntryManager.Sync,
	/// counted as one load), then downloads every entry marked PreFetch that is not downloaded yet
	/// into the local cache, reporting progress after each file.
	/// </summary>
	public class PrefetchTask : BaseTask
	{
		public event Action<PrefetchProgress> OnPrefetchProgress;

		private List<IOperation> operations = new List<IOperation>();
		private DateTime startTime;
		private int targetCount;
		private int doneCount;
		private int loadedCount;

		protected override void start()
		{
			downloadCount = 1;
			ResourceEntryManager.Sync(fetch, afterError);
		}

		private void fetch()
		{
			var targets = ResourceEntryRepository.GetPreFetchTargets().ToList();
			ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogFormat("[ResourceManager] PrefetchTask.Start() {0} files", targets.Count);
			targetCount = targets.Count;
			downloadCount = targets.Count + 1;
			startTime = DateTime.UtcNow;
			report();
			foreach (var entry in targets)
			{
				var operation = new LoadBytesOperation(entry.Category, entry.FilePath);
				operation.OnLoad.AddOnce(bytes => { ++doneCount; ++loadedCount; report(); afterDownload(); });
				operation.OnError.AddOnce(error => { ++doneCount; report(); afterError(error); });
				operations.Add(operation);
				OperationScheduler<DownloadOperationScheduler>.Enqueue(operation);
			}
			afterDownload();
		}

		protected override void dispose(bool disposing)
		{
			foreach (var operation in operations)
			{
				if (!operation.IsDone())
				{
					operation.Cancel();
				}
			}
			operations.Clear();
		}

		private void report()
		{
			if (OnPrefetchProgress == null)
			{
				return;
			}
			var remainingSeconds = 0;
			if (doneCount > 0)
			{
				var elapsed = (DateTime.UtcNow - startTime).TotalSeconds;
				remainingSeconds = (int)Math.Ceiling(elapsed / doneCount * (targetCount - doneCount));
			}
			OnPrefetchProgress(new PrefetchProgress(targetCount, loadedCount, remainingSeconds));
		}
	}
}
