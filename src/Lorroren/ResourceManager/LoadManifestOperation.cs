/*
 * For each nonempty group, starts a manifest bundle operation and polls until all are loaded. It
 * then loads each bundle's "AssetBundleManifest" asset and registers it under its group. A failure
 * of any bundle cancels the whole operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads the manifest bundle of each asset bundle group (named like the group) and hands its
	/// AssetBundleManifest to AssetBundleManifestManager. Dispose releases the manifest bundles.
	/// </summary>
	public class LoadManifestOperation : BasicOperation, IDisposable
	{
		private const string MANIFEST_ASSET_NAME = "AssetBundleManifest";

		private string[] groups;
		private List<LoadAssetBundleOperation> bundles = new List<LoadAssetBundleOperation>();
		private List<AssetBundleRequestOperation> requests;

		public LoadManifestOperation(string[] groups)
		{
			// Null or empty group names are dropped here, so groups, bundles and requests share
			// indexes.
			this.groups = groups.Where(group => !string.IsNullOrEmpty(group)).ToArray();
		}

		public override void Prepare()
		{
			foreach (var group in groups)
			{
				var bundle = AssetBundleManager.CreateAssetBundleOperationForManifest(group);
				bundles.Add(bundle);
				AssetBundleManager.Start(bundle);
			}
		}

		protected override void update()
		{
			// Guards against update running before Prepare has created every bundle.
			if (bundles.Count < groups.Length)
			{
				return;
			}
			foreach (var bundle in bundles)
			{
				// A failure leaves the other bundles retained until Dispose.
				if (bundle.HasError || bundle.IsCancelled)
				{
					Error = bundle.Error ?? new OperationCanceledException("Cancelled");
					Cancel();
					return;
				}
				if (!bundle.IsDone())
				{
					return;
				}
			}
			if (requests == null)
			{
				requests = new List<AssetBundleRequestOperation>(bundles.Count);
				foreach (var bundle in bundles)
				{
					// Disposing the loader only drops its bundle reference, so the queued request
					// keeps running.
					using (var loader = bundle.CreateAssetLoader())
					{
						requests.Add(loader.LoadAssetAsync(MANIFEST_ASSET_NAME));
					}
				}
			}
			if (requests.Any(request => !request.IsDone()))
			{
				return;
			}
			for (int i = 0; i < groups.Length; i++)
			{
				// requests[i] belongs to groups[i] since both were built in the same order; an
				// asset that is not an AssetBundleManifest is registered as null.
				AssetBundleManifestManager.SetAssetBundleManifest(groups[i], requests[i].asset as AssetBundleManifest);
			}
			Succeed();
		}

		public void Dispose()
		{
			bundles.ForEach(bundle => bundle.Dispose());
			bundles.Clear();
		}
	}
}
