/*
 * Adapts a Unity AssetBundleRequest to the BasicOperation model. Each update checks isDone and
 * marks the operation Succeeded, which is the only result status it ever sets. The asset getters
 * read straight through to the request.
 */
using System;
using Lorroren.Common;
using UnityEngine;
using Lorroren.Coroutines;

using Object = UnityEngine.Object;


namespace Lorroren.ResourceManager
{
	public abstract class AssetBundleRequestOperation : BasicOperation
	{
		public abstract Object[] allAssets { get; }
		public abstract Object asset { get; }
	}

	public class AssetBundleRequestOperationFull : AssetBundleRequestOperation
	{
		private AssetBundleRequest request;

		public AssetBundleRequestOperationFull(AssetBundleRequest request)
		{
			this.request = request;
		}

		/// <summary>
		/// Nothing changes until the request reports isDone, so the operation waits for as many
		/// updates as Unity needs to finish.
		/// </summary>
		protected override void update()
		{
			if (request.isDone)
			{
				resultStatus = OperationResultStatus.Succeeded;
			}
		}

		public override Object[] allAssets
		{
			get { return request.allAssets; }
		}

		public override Object asset
		{
			get { return request.asset; }
		}
	}
}
