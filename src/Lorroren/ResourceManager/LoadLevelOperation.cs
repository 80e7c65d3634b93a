using System;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads one scene out of a scene asset bundle.
	/// </summary>
	public abstract class LoadLevelOperation : BasicOperation
	{
	}

	/// <summary>
	/// Starts its bundle, loads the level (additively or not) once the bundle is loaded, and then
	/// releases its reference to the bundle.
	/// </summary>
	public class LoadLevelOperationFull : LoadLevelOperation
	{
		private LoadAssetBundleOperation bundle;
		private string levelName;
		private bool isAdditive;
		private AsyncOperation loading;

		public LoadLevelOperationFull(LoadAssetBundleOperation bundle, string levelName, bool isAdditive)
		{
			this.bundle = bundle;
			this.levelName = levelName;
			this.isAdditive = isAdditive;
		}

		public override void Prepare()
		{
			AssetBundleManager.Start(bundle);
		}

		protected override void update()
		{
			if (bundle == null)
			{
				return;
			}
			if (bundle.HasError || bundle.IsCancelled)
			{
				Error = bundle.Error ?? new OperationCanceledException("Cancelled");
				release();
				Cancel();
				return;
			}
			if (!bundle.IsDone())
			{
				return;
			}
			if (loading == null)
			{
				ResourceManagerLogger.LogFormat("[AssetBundle] load level \"{0}\" additive={1}", levelName, isAdditive);
				loading = isAdditive ? Application.LoadLevelAdditiveAsync(levelName) : Application.LoadLevelAsync(levelName);
			}
			if (!loading.isDone)
			{
				return;
			}
			release();
			Succeed();
		}

		private void release()
		{
			bundle.Dispose();
			bundle = null;
		}
	}
}
