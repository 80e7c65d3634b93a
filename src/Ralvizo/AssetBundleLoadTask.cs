using System;
using System.Collections;

namespace Ralvizo
{
	/// <summary>
	/// A load run as a coroutine through Execute, then disposed.
	/// </summary>
	public abstract class AssetBundleLoadTask : IDisposable
	{
		public abstract IEnumerator Execute();

		public virtual void Dispose()
		{
		}
	}
}
