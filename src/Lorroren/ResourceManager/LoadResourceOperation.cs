/*
 * Fetches one resource file for a loader: Prepare looks up its entry, refreshes where the entry
 * lives and starts a connection to the entry's URL. Results leave through callback fields the
 * caller sets, OnLoadWWW on success and OnError on failure, which the loaders map onto their
 * counters.
 */
using System;
using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Http;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public class LoadResourceOperation : BasicOperation
	{
		public Action<ResourceEntry, WWW> 		OnLoadWWW;
		public Action<ResourceEntry, byte[]> 	OnLoadBytes;
		public Action<Exception> 				OnError;

		protected ResourceCategory category;
		protected string filePath;
		private Connection connection;
		private AssetBundleCreateRequest createRequest;
		
		public LoadResourceOperation(ResourceCategory category, string filePath)
		{
			this.category = category;
			this.filePath = filePath;
		}
		
		public override void Prepare()
		{
			var entry = ResourceEntryRepository.Find((int)this.category, this.filePath);
			entry.SyncResourceLocation();

			var resourceConfig = DefaultContainer.Resolve<IResourceConfig>();
			// Entries not marked MaybeServer are fetched from entry.Url directly; server-marked
			// ones are too when the config reports an external server.
			if(entry.Location != ResourceLocation.MaybeServer)
			{
				this.downloadFromGenericServer(entry);				
			}
			else
			{
				var serverLocation = resourceConfig.GetServerLocation();
				if(serverLocation == ServerLocation.External)
				{
					this.downloadFromGenericServer(entry);
				}
				else // InGame
				{
					throw new System.NotImplementedException();
				}
			}
		}
		
		private void downloadFromGenericServer(ResourceEntry entry)
		{
			this.connection = GetConnection.Create(entry.Url);
			this.connection.OnFinish += www => 
			{
				if (entry.Location == ResourceLocation.MaybeServer)
				{
					// A file that came from the server is cached locally from the downloaded bytes
					// before it is handed on.
					entry.CacheContent (www.bytes);
				}

				// The repository update may block, so it runs on the thread pool instead of the
				// callback thread.
				System.Threading.ThreadPool.QueueUserWorkItem (o=> 
				{
					this.updateLastAccess(entry);
				});		
				
				this.resultStatus = OperationResultStatus.Succeeded;
				OnLoadWWW(entry, www);
				// Called after OnLoadWWW returns; the loaders may keep the WWW for a later frame
				// and dispose it themselves.
				this.connection.DetachWWW();
			};
			
			this.connection.OnError += error => 
			{
				this.Error = error;
				this.OnError(error);
			};
			
			this.connection.Start();
		}
		
		private void updateLastAccess(ResourceEntry entry)
		{
			// This may blocking
			ResourceEntryRepository.Update (entry);
		}
	}
}
