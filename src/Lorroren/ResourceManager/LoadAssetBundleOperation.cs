using System;
using System.Collections.Generic;
using Lorroren.Coroutines;
using Lorroren.Signals;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads one asset bundle after its dependencies. AssetBundleManager shares one operation per
	/// bundle: every create or Retain is matched by a Dispose, and the last Dispose unloads the
	/// bundle and releases the dependencies.
	/// </summary>
	public abstract class LoadAssetBundleOperation : BasicOperation, IDisposable
	{
		public readonly Signal OnLoad = new Signal();
		public readonly Signal<Exception> OnError = new Signal<Exception>();

		protected string assetBundleName;
		protected string variantAssetBundleName;
		protected List<LoadAssetBundleOperation> dependencies = new List<LoadAssetBundleOperation>();
		private int referenceCount = 1;

		protected LoadAssetBundleOperation(string assetBundleName) : this(assetBundleName, assetBundleName)
		{
		}

		protected LoadAssetBundleOperation(string assetBundleName, string variantAssetBundleName)
		{
			this.assetBundleName = assetBundleName;
			this.variantAssetBundleName = variantAssetBundleName;
		}

		public string AssetBundleName
		{
			get { return assetBundleName; }
		}

		public List<LoadAssetBundleOperation> Dependencies
		{
			get { return dependencies; }
			set { dependencies = value; }
		}

		internal abstract AssetBundle AssetBundle { get; }

		public abstract AssetLoader CreateAssetLoader();

		public void Retain()
		{
			++referenceCount;
		}

		public void Dispose()
		{
			if (referenceCount <= 0 || --referenceCount > 0)
			{
				return;
			}
			AssetBundleManager.UnloadAssetBundle(this);
			dependencies.ForEach(dep => dep.Dispose());
		}
	}
}
