/*
 * Loads audio files through the shared loader pipeline and collects one AudioClip per path into a
 * dictionary that the caller takes with DetachContents. Pulling a clip out of its WWW is timed by
 * a frame job coordinator; when the current frame may lack time, the work moves to the next frame.
 * A separate processed counter makes isDone also wait for those deferred steps. Entries are looked
 * up under the Bytes category.
 */
using System;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public class AudioClipLoader : AbstractResourceLoader
	{
		public static readonly ResourceCategory DefaultCategory = ResourceCategory.Bytes;

		private Dictionary<string, AudioClip> contents;
		
		// Count when the item has been processed successfully
		private int processedCount;

		private UnityFrameJobCoordinator	unityFrameJobCoordinator = new UnityFrameJobCoordinator();
		
		public AudioClipLoader() : base(DefaultCategory)
		{
		}
		
		public AudioClipLoader(params string[] filePaths) : base(DefaultCategory, filePaths)
		{
		}
		
		public AudioClipLoader(ICollection<string> filePaths) : base(DefaultCategory, filePaths)
		{
		}
		
		/// <summary>
		/// Hands the collected clips to the caller and drops this loader's reference, so results
		/// arriving afterwards are not stored but are still counted.
		/// </summary>
		public IDictionary<string, AudioClip> DetachContents()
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
			// Sized by LoadCount; runs inside Start, before any operation is scheduled.
			this.contents = new Dictionary<string, AudioClip>(this.LoadCount);
		}

		protected override void onLoadWWW(ResourceEntry entry, WWW www, Action finished)
		{
			// Occupy CPU resource to get audioClip
			if (this.contents != null)
			{
				if(this.unityFrameJobCoordinator.MayHaveEnoughTime())
				{
					this.unityFrameJobCoordinator.startMeasurement();
					this.contents[entry.FilePath] = www.audioClip;
					this.unityFrameJobCoordinator.stopMeasurement();
					this.processedCount++;
					
					// The WWW is disposed only after the clip has been read from it.
					www.Dispose ();
					
					finished.Invoke();
				}
				else
				{
					// The deferred path rechecks contents, since it may be detached in
					// between.
					LorrorenCoroutine.OnNextFrame(()=>
					{
						this.unityFrameJobCoordinator.startMeasurement();
						if (this.contents != null)
						{
							this.contents[entry.FilePath] = www.audioClip;
						}
						this.unityFrameJobCoordinator.stopMeasurement();						
						this.processedCount++;
						
						www.Dispose ();
						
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

		protected override void onLoadBytes(ResourceEntry entry, byte[] bytes, Action finished)
		{
			throw new System.NotImplementedException();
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
			// Both counters must reach LoadCount: the base checks loadedCount, this checks
			// processedCount, and each success path raises both.
			return (this.LoadCount <= this.processedCount + this.ErrorCount); 
		}
	}
}
