/*
 * Asset bundle operation that downloads a bundle over GetConnection and keeps the resulting
 * AssetBundle. The bundle is exposed as Current and through AssetLoaderFull. Nothing is cached, so
 * every Prepare downloads again.
 */
using System;
using Lorroren.Coroutines;
using Lorroren.Http;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Downloads one asset bundle from a URL, without a resource entry or a local cache.
	/// </summary>
	public class LoadWebAssetBundleOperation : LoadAssetBundleOperation
	{
		private string url;
		private AssetBundle assetBundle;

		public LoadWebAssetBundleOperation(string assetBundleName, string url) : base(assetBundleName)
		{
			this.url = url;
		}

		public override object Current
		{
			get { return assetBundle; }
		}

		internal override AssetBundle AssetBundle
		{
			get { return assetBundle; }
		}

		public override AssetLoader CreateAssetLoader()
		{
			return new AssetLoaderFull(this);
		}

		public override void Prepare()
		{
			ResourceManagerLogger.LogFormat("[AssetBundle] start loading {0}", url);
			var connection = GetConnection.Create(url);
			connection.OnFinish += www =>
			{
				assetBundle = www.assetBundle;
				// A finished download whose bytes do not form a bundle is reported as an error,
				// and Succeed is never called.
				if (assetBundle == null)
				{
					Error = new Exception(String.Format("[AssetBundle] File collapsed: {0}", url));
					OnError.Dispatch(Error);
					return;
				}
				// The status is set before OnLoad listeners run, so they see the operation as
				// succeeded.
				Succeed();
				OnLoad.Dispatch();
			};
			connection.OnError += error =>
			{
				Error = error;
				OnError.Dispatch(error);
			};
			connection.Start();
		}
	}
}
