/*
 * Loads a set of resource files in the background and reports progress, and can be yielded from a
 * coroutine because it implements IEnumerator. Paths are collected through the constructors or Add
 * until Start runs. Start creates the operations map, lets the subclass prepare through onStart,
 * then queues enqueueOperations on the thread pool, which schedules one LoadResourceOperation per
 * path. Each operation calls back into the subclass hooks, which invoke the finished action so
 * loadedCount rises; failures raise errorCount instead. Loading counts as done once loaded plus
 * failed items reach LoadCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public abstract class AbstractResourceLoader : IDisposable, IEnumerator
	{
		private ResourceCategory category;
		private List<string> filePaths;
		private Dictionary<string, IOperation> operations;
		/// <summary>
		/// Number of paths requested, duplicates included; compared against loadedCount plus
		/// errorCount to decide completion.
		/// </summary>
		private int loadCount;
		private int loadedCount;
		private int errorCount;
		private bool disposed;

		/// <summary>
		/// Subclasses call finished when they are done with the entry; that call is what advances
		/// LoadedCount, so an entry that never calls it keeps the loader from finishing.
		/// </summary>
		protected abstract void onLoadWWW(ResourceEntry entry, WWW www, Action finished);

		protected abstract void onLoadBytes(ResourceEntry entry, byte[] bytes, Action finished);

		protected AbstractResourceLoader(ResourceCategory category)
		{
			this.category = category;
		}

		protected AbstractResourceLoader(ResourceCategory category, params string[] filePaths)
		{
			if (filePaths == null)
			{
				throw new ArgumentNullException();
			}
			this.category = category;
			if (this.filePaths == null)
			{
				this.filePaths = new List<string>(filePaths.Length);
			}
			this.filePaths.AddRange(filePaths);
			this.loadCount += filePaths.Length;
		}

		protected AbstractResourceLoader(ResourceCategory category, ICollection<string> filePaths)
		{
			if (filePaths == null)
			{
				throw new ArgumentNullException();
			}
			this.category = category;
			if (this.filePaths == null)
			{
				this.filePaths = new List<string>(filePaths.Count);
			}
			this.filePaths.AddRange(filePaths);
			this.loadCount += filePaths.Count;
		}

		public ResourceCategory Category
		{
			get
			{
				return this.category;
			}
		}

		public int LoadCount
		{
			get
			{
				return this.loadCount;
			}
		}

		public int LoadedCount
		{
			get
			{
				return this.loadedCount;
			}
		}

		public int ErrorCount
		{
			get
			{
				return this.errorCount;
			}
		}

		public void Add(string filePath)
		{
			// Paths can only be added before Start, since enqueueOperations reads filePaths on
			// another thread once Start has run.
			if (this.operations != null)
			{
				throw new InvalidOperationException("Cannot add resouce file path since it already has started the loading");
			}
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException();
			}
			if (this.filePaths == null)
			{
				this.filePaths = new List<string>(16);
			}
			this.filePaths.Add(filePath);
			this.loadCount++;
		}

		public bool Activated
		{
			get
			{
				return this.operations != null;
			}
		}

		public void Start()
		{
			if (this.Activated)
			{
				return;
			}
			// Creating the map first makes Activated true, so a repeated Start or MoveNext does
			// not schedule the files again.
			this.operations = new Dictionary<string, IOperation>(this.filePaths == null ? 0 : this.filePaths.Count);
			this.onStart();
			// Scheduling happens on a thread pool thread, so Start returns before any operation
			// has been enqueued.
			System.Threading.ThreadPool.QueueUserWorkItem(this.enqueueOperations);
		}

		protected virtual void onStart()
		{
		}

		private void onLoadWWWInternal(ResourceEntry entry, WWW www)
		{
			this.onLoadWWW(entry, www, () =>
			{
				this.loadedCount++;
			});
		}

		private void onLoadBytesInternal(ResourceEntry entry, byte[] bytes)
		{
			this.onLoadBytes(entry, bytes, () =>
			{
				this.loadedCount++;
			});
		}

		private void onLoadErrorInternal(Exception error)
		{
			this.errorCount++;
		}

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				this.dispose();
			}
		}

		protected virtual void dispose()
		{
			// With operations cleared, Activated reads false again, so a later MoveNext would
			// start loading anew.
			this.operations = null;
		}

		public bool MoveNext()
		{
			// True keeps a waiting coroutine suspended; the first call also starts loading through
			// isDone.
			return !this.isDone();
		}

		public void Reset()
		{
			throw new NotImplementedException();
		}

		public object Current
		{
			get
			{
				return null;
			}
		}

		protected virtual bool isDone()
		{
			if (!this.Activated)
			{
				this.Start();
				return false;
			}
			// Example: 3 paths with 2 loaded and 1 failed gives 3 <= 3, so done. With no paths
			// LoadCount is 0 and the first check after starting reports done.
			return (this.loadCount <= this.loadedCount + this.errorCount);
		}

		private void enqueueOperations(object state)
		{
			// A loader built with no paths and never given any through Add has a null list, so
			// nothing is scheduled.
			if (this.filePaths == null)
			{
				ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogFormat("[ResourceManager] AbstractResourceLoader.Start() no file is specified to load");
				return;
			}
			ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogFormat("[ResourceManager] AbstractResourceLoader.Start() start loading {0} resource files", this.filePaths.Count);

			foreach (var filePath in this.filePaths)
			{
				var operation = new LoadResourceOperation(this.category, filePath);
				operation.OnLoadWWW = this.onLoadWWWInternal;
				operation.OnLoadBytes = this.onLoadBytesInternal;
				operation.OnError = this.onLoadErrorInternal;
				DownloadOperationScheduler.Enqueue(operation);
				// A path listed twice gets two operations and is counted twice, but the map keeps
				// only the later one.
				this.operations[filePath] = operation;
			}
		}
	}
}
