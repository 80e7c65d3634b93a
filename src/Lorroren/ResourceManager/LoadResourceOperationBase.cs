using System;
using System.IO;
using Lorroren.Coroutines;
using Lorroren.Http;
using Lorroren.Signals;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads one resource entry as a T: a cached file is read from disk and handed to
	/// dispatch(byte[]); anything else is downloaded, cached when it came from the server, and
	/// handed to dispatch(WWW). The result goes to OnLoad and CurrentValue, a failure to OnError.
	/// </summary>
	public abstract class LoadResourceOperationBase<T> : BasicOperation, IOperation<T>
	{
		public readonly Signal<T> OnLoad = new Signal<T>();
		public readonly Signal<Exception> OnError = new Signal<Exception>();

		protected ResourceCategory category;
		protected string filePath;
		private Connection connection;
		private T currentValue;

		protected LoadResourceOperationBase(ResourceCategory category, string filePath)
		{
			this.category = category;
			this.filePath = filePath;
			OnLoad.AddListener(value => { currentValue = value; });
		}

		public T CurrentValue
		{
			get { return currentValue; }
		}

		protected abstract void dispatch(WWW www);

		protected abstract void dispatch(byte[] bytes);

		public override void Prepare()
		{
			var entry = ResourceEntryRepository.Find((int)category, filePath);
			entry.SyncResourceLocation();

			if (entry.Location == ResourceLocation.PersistentCache)
			{
				byte[] bytes;
				try
				{
					bytes = File.ReadAllBytes(entry.CachePath);
				}
				catch (Exception e)
				{
					fail(e);
					return;
				}
				System.Threading.ThreadPool.QueueUserWorkItem(o => { ResourceEntryRepository.Update(entry); });
				resultStatus = OperationResultStatus.Succeeded;
				dispatch(bytes);
				return;
			}

			connection = GetConnection.Create(entry.Url);
			connection.OnFinish += www =>
			{
				if (entry.Location == ResourceLocation.MaybeServer)
				{
					entry.CacheContent(www.bytes);
				}
				// The repository update may block, so it runs off the main thread.
				System.Threading.ThreadPool.QueueUserWorkItem(o => { ResourceEntryRepository.Update(entry); });
				resultStatus = OperationResultStatus.Succeeded;
				dispatch(www);
			};
			connection.OnError += error => { fail(error); };
			connection.Start();
		}

		private void fail(Exception error)
		{
			ResourceManagerLogger.LogErrorFormat("[ResourceManager] failed to load {0}: {1}", filePath, error.Message);
			Error = error;
			OnError.Dispatch(error);
		}
	}
}
