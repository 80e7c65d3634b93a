using System;
using Lorroren.Coroutines;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads one asset of a bundle; Asset is null until it succeeds.
	/// </summary>
	public abstract class LoadAssetOperation : BasicOperation
	{
		public abstract Object Asset { get; }
	}

	/// <summary>
	/// Starts its bundle, loads the asset once the bundle is loaded, and then releases its
	/// reference to the bundle. An asset that is not of the given type reads as null.
	/// </summary>
	public class LoadAssetOperationFull : LoadAssetOperation
	{
		private LoadAssetBundleOperation bundle;
		private string assetName;
		private Type type;
		private AssetBundleRequest request;
		private Object asset;

		public LoadAssetOperationFull(LoadAssetBundleOperation bundle, string assetName, Type type)
		{
			this.bundle = bundle;
			this.assetName = assetName;
			this.type = type;
		}

		public override Object Asset
		{
			get { return asset; }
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
			if (request == null)
			{
				request = bundle.AssetBundle.LoadAssetAsync(assetName);
			}
			if (!request.isDone)
			{
				return;
			}
			if (type == null || type.IsInstanceOfType(request.asset))
			{
				asset = request.asset;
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
