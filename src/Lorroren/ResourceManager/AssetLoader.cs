/*
 * An abstract loader for assets of a bundle, plus the variant that reads from an already loaded
 * bundle operation. That variant queues each request on LoadAssetOperationScheduler.
 */
using System;
using Lorroren.Coroutines;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads assets out of a loaded asset bundle.
	/// </summary>
	public abstract class AssetLoader : IDisposable
	{
		public abstract AssetBundleRequestOperation LoadAssetAsync(string assetName);

		public virtual void Dispose()
		{
		}
	}

	public class AssetLoaderFull : AssetLoader
	{
		private LoadAssetBundleOperation bundle;

		public AssetLoaderFull(LoadAssetBundleOperation bundle)
		{
			this.bundle = bundle;
		}

		public override AssetBundleRequestOperation LoadAssetAsync(string assetName)
		{
			// Needs the bundle already loaded; after Dispose, bundle is null and this call throws.
			var operation = new AssetBundleRequestOperationFull(bundle.AssetBundle.LoadAssetAsync(assetName));
			OperationScheduler<LoadAssetOperationScheduler>.Enqueue(operation);
			return operation;
		}

		public override void Dispose()
		{
			// Only drops the reference and leaves the bundle operation's reference count
			// unchanged.
			bundle = null;
		}
	}
}
