/*
 * Downloads binary files through the shared loader pipeline and gathers each file's bytes into a
 * dictionary keyed by path, which the caller collects with DetachContents. Bytes taken from a WWW
 * are read under a frame job coordinator, which defers the read to the next frame when the current
 * one may not have enough time left; raw byte results are stored at once. A processed counter,
 * raised on every completion path, makes isDone wait for deferred reads too.
 */
using System;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public class ByteLoader : AbstractResourceLoader
	{
		public static readonly ResourceCategory DefaultCategory = ResourceCategory.Bytes;

		private Dictionary<string, byte[]> contents;

		// Count when the item has been processed successfully
		private int processedCount;

		private UnityFrameJobCoordinator	unityFrameJobCoordinator = new UnityFrameJobCoordinator();

		public ByteLoader() : base(DefaultCategory)
		{
		}

		public ByteLoader(params string[] filePaths) : base(DefaultCategory, filePaths)
		{
		}

		public ByteLoader(ICollection<string> filePaths) : base(DefaultCategory, filePaths)
		{
		}

		/// <summary>
		/// Only valid after Start. Reports the coordinator's measurements, then transfers the
		/// dictionary; any result finishing later is logged and dropped.
		/// </summary>
		public IDictionary<string, byte[]> DetachContents()
		{
			if (!this.Activated)
			{
				throw new System.InvalidOperationException("ResourceLoader has not been started");
			}

			this.unityFrameJobCoordinator.Report();

			var ret = this.contents;
			this.contents = null;
			return ret;
		}

		protected override void onStart()
		{
			this.contents = new Dictionary<string, byte[]>(this.LoadCount);
		}

		protected override void onLoadWWW(ResourceEntry entry, WWW www, Action finished)
		{
			if (this.contents != null)
			{

				if(this.unityFrameJobCoordinator.MayHaveEnoughTime())
				{
					this.unityFrameJobCoordinator.startMeasurement();
					this.contents[entry.FilePath] = www.bytes;
					this.unityFrameJobCoordinator.stopMeasurement();
					
					this.processedCount++;
					
					www.Dispose();
					finished.Invoke();
				}
				else
				{
					// Contents are rechecked when this runs a frame later, since DetachContents
					// may have been called in between.
					LorrorenCoroutine.OnNextFrame(()=>
					{
						if (this.contents != null)
						{
							this.unityFrameJobCoordinator.startMeasurement();
							this.contents[entry.FilePath] = www.bytes;
							this.unityFrameJobCoordinator.stopMeasurement();
						}
						// Counted even when contents were detached, so the loader still completes.
						this.processedCount++;
						
						www.Dispose();
						finished.Invoke();
					});
				}
			}
			else
			{
				ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogWarning("[ResourceManager] ResourceLoader.Detach() is called before all resources has been loaded");				
				this.processedCount++;
				finished.Invoke();
			}
		}
		
		/// <summary>
		/// Raw byte results need no frame budgeting, since the array is stored as it is.
		/// </summary>
		protected override void onLoadBytes(ResourceEntry entry, byte[] bytes, Action finished)
		{
			if (this.contents != null)
			{
				this.contents[entry.FilePath] = bytes;
			}
			else
			{
				ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogWarning("[ResourceManager] ResourceLoader.Detach() is called before all resources has been loaded");
			}
			this.processedCount++;			
			finished.Invoke();
		}

		protected override void dispose()
		{
			if (this.contents != null)
			{
				this.contents = null;
			}
			base.dispose();
		}
		
		protected override bool isDone()
		{
			if(!base.isDone())
			{
				return false;
			}
			// Example: 4 paths with 3 processed and 1 error gives 4 <= 4, so done once the base
			// counts agree too.
			return (this.LoadCount <= this.processedCount + this.ErrorCount); 
		}
	}
}
