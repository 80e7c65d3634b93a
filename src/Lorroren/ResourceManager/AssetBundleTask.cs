/*
 * Queues level requests, then on start creates one load-level operation per request against the
 * same bundle and runs each through LorrorenCoroutine. Each completion or failure is reported to
 * BaseTask, so OnFinish fires after every level has reported. Requests made after Start are
 * silently dropped.
 */
using System;
using System.Collections.Generic;
using Lorroren.Coroutines;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads levels out of one scene asset bundle. Levels are requested before Start; each calls
	/// its onLoad once loaded and counts as one download of the task.
	/// </summary>
	public class AssetBundleTask : BaseTask
	{
		private class LevelRequest
		{
			public string LevelName;
			public bool IsAdditive;
			public Action OnLoad;
		}

		private string assetBundleName;
		private List<LevelRequest> levels = new List<LevelRequest>();

		public AssetBundleTask(string assetBundleName)
		{
			this.assetBundleName = assetBundleName;
		}

		public void LoadLevel(string levelName, Action onLoad)
		{
			addLevel(levelName, false, onLoad);
		}

		public void LoadLevelAdditive(string levelName, Action onLoad)
		{
			addLevel(levelName, true, onLoad);
		}

		private void addLevel(string levelName, bool isAdditive, Action onLoad)
		{
			if (started)
			{
				return;
			}
			levels.Add(new LevelRequest { LevelName = levelName, IsAdditive = isAdditive, OnLoad = onLoad });
			// One count per request, so BaseTask waits for each level before finishing.
			++downloadCount;
		}

		protected override void start()
		{
			ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogFormat("[ResourceManager] AssetBundleTask.Start() {0}", assetBundleName);
			foreach (var level in levels)
			{
				// A per-iteration copy, so each callback sees its own request whatever the
				// compiler's foreach capture rules.
				var request = level;
				var operation = AssetBundleManager.CreateLoadLevelOperation(assetBundleName, request.LevelName, request.IsAdditive);
				LorrorenCoroutine.Process(operation, () =>
				{
					if (operation.HasError || operation.IsCancelled)
					{
						// A cancellation without an Error still reports as a failure. onLoad is
						// not called for a failed level.
						afterError(operation.Error ?? new OperationCanceledException("Cancelled"));
						return;
					}
					if (request.OnLoad != null)
					{
						request.OnLoad();
					}
					afterDownload();
				});
				// The completion handler is attached by Process before the operation starts.
				AssetBundleManager.Start(operation);
			}
		}

		protected override void dispose(bool disposing)
		{
			levels.Clear();
		}
	}
}
