/*
 * Holds one locally tracked resource as an SQLite row: where its content lives, plus its size,
 * hash, download flag and last access time. Rows are built from a server master row or from a
 * category and path, and updateWith refreshes them when the master hash changes. CacheContent or
 * CacheDownloadedFile moves them into the persistent cache. CachePath and Url resolve locations
 * through the container's resource configuration.
 */
using System;
using System.Diagnostics;
using System.IO;
using Lorroren.Common;
using Lorroren.FileManager;
using ValbeTec;
using SQLite4Unity3d;

namespace Lorroren.ResourceManager
{
	public class ResourceEntry
	{
		private int id;
		private ResourceCategory category;
		private string filePath;
		private long size;
		private ResourceLocation location;
		private bool preFetch;
		private string hash;

		private bool downloaded;
		private DateTime lastAccess;


		[PrimaryKey, AutoIncrement]
		public int Id
		{
			get { return id; }
			set { id = value; }
		}


		/// <summary>
		/// The enums stay out of the table; CategoryInt and LocationInt store them as int columns
		/// named Category and Location, which the index and merge queries use.
		/// </summary>
		[Ignore]
		public ResourceCategory Category
		{
			get { return category; }
			set { category = value; }
		}

		[Column("Category")]
		[NotNull]
		public int CategoryInt
		{
			get { return (int) category; }
			set { category = (ResourceCategory) value; }
		}
		

		[NotNull]
		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}


		[NotNull]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}

		[Ignore]
		public ResourceLocation Location
		{
			get { return location; }
			set { location = value; }
		}

		[NotNull, Column("Location")]
		public int LocationInt
		{
			get { return (int) location; }
			set { location = (ResourceLocation) value; }
		}

		[NotNull]
		public bool PreFetch
		{
			get { return preFetch; }
			set { preFetch = value; }
		}
		

		[NotNull]
		public string Hash
		{
			get { return hash; }
			set { hash = value; }
		}

		[NotNull]
		public bool Downloaded
		{
			get { return downloaded; }
			set { downloaded = value; }
		}

		
		[NotNull, Indexed]
		public DateTime LastAccess
		{
			get { return lastAccess; }
			set { lastAccess = value; }
		}


		/// <summary>
		/// Id stays 0 until the row is inserted and given its autoincremented key.
		/// </summary>
		[Ignore]
		public bool IsNewEntry
		{
			get { return id == 0; }
		}
		

		public ResourceEntry()
		{}


		/// <summary>
		/// Copies a master row; Downloaded stays false and LastAccess starts at MinValue.
		/// </summary>
		public ResourceEntry(ResourceEntryMst mst)
		{
			category = (ResourceCategory) mst.Category;
			filePath = mst.FilePath;
			size = mst.Size;
			location = (ResourceLocation) mst.Location;
			preFetch = mst.PreFetch;
			hash = mst.Hash;
			lastAccess = DateTime.MinValue;
		}


		/// <summary>
		/// Builds an entry known only by category and path, with size 65536, location MaybeServer
		/// and an empty hash.
		/// </summary>
		public ResourceEntry(int category, string filePath)
		{
			this.category = (ResourceCategory) category;
			this.filePath = filePath;
			size = 65536;
			location = ResourceLocation.MaybeServer;
			hash = string.Empty;
			lastAccess = DateTime.MinValue;
		}


		/// <summary>
		/// Takes the master's new values and marks the content as not downloaded; Id, Category and
		/// FilePath are kept.
		/// </summary>
		public void updateWith(ResourceEntryMst mst)
		{
			size = mst.Size;
			location = (ResourceLocation) mst.Location;
			preFetch = mst.PreFetch;
			hash = mst.Hash;
			downloaded = false;
			lastAccess = DateTime.MinValue;
		}


		/// <summary>
		/// A PersistentCache entry whose cache file is gone falls back to MaybeServer; other
		/// locations are left as they are.
		/// </summary>
		public void SyncResourceLocation()
		{
			if (Location == ResourceLocation.PersistentCache)
			{
				if (!FileManager.FileManager.FileExists(CachePath))
				{
					location = ResourceLocation.MaybeServer;
				}
			}
		}
		

		public string CachePath
		{
			get { return DefaultContainer.Resolve<IResourceConfig>().GetLocalCachePath(category, filePath); }
		}

		/// <summary>
		/// Picks the URL by location: MaybeServer gives the server URL only when the server
		/// location is Remote and otherwise throws InvalidOperationException; StreamingAssets and
		/// PersistentCache give local URLs; any other location throws NotImplementedException.
		/// </summary>
		public string Url
		{
			get
			{
				var resourceConfig = DefaultContainer.Resolve<IResourceConfig>();

				if (Location == ResourceLocation.MaybeServer)
				{
					var serverLocation = resourceConfig.GetServerLocation();

					if (serverLocation == ServerLocation.Remote)
					{
						var serverConfig = DefaultContainer.Resolve<IResourceServerConfig>();

						return serverConfig.GetServerUrl(category, filePath);
					}
					else
					{
						throw new InvalidOperationException();
					}
				}
				else if (Location == ResourceLocation.StreamingAssets)
				{
					return resourceConfig.GetStreamingAssetsUrl(category, filePath);
				}
				else if (Location == ResourceLocation.PersistentCache)
				{
					return resourceConfig.GetLocalCacheUrl(category, filePath);
				}
				else
				{
					throw new NotImplementedException();
				}
			}
		}


		internal void UpdateLastAccess()
		{
			if (Downloaded)
			{
				LastAccess = DateTime.UtcNow;
			}
			else
			{
				LastAccess = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Writes the bytes to CachePath and only then switches the entry to PersistentCache with
		/// the new size; if the write throws, the fields stay unchanged and false is returned.
		/// </summary>
		public bool CacheContent(byte[] content)
		{
			try
			{
				File.WriteAllBytes(CachePath, content);
				location = ResourceLocation.PersistentCache;
				size = content.Length;
				downloaded = true;
				UpdateLastAccess();
				return true;
			}
			catch (Exception e)
			{
				ResourceManagerLogger.LogErrorFormat("[ResourceEntry] Failed to save file: {0}", this);
				ResourceManagerLogger.LogException(e);
				return false;
			}
		}

		public bool CacheDownloadedFile(string downloadedFilePath)
		{
			var cachePath = CachePath;
			try
			{
				// File.Move fails when the destination exists, so any old cache file is removed
				// first; File.Delete does nothing when the file is missing. Size is not changed
				// here.
				File.Delete(cachePath);
				File.Move(downloadedFilePath, cachePath);
				location = ResourceLocation.PersistentCache;
				downloaded = true;
				UpdateLastAccess();
				return true;
			}
			catch (Exception e)
			{
				ResourceManagerLogger.LogErrorFormat("[ResourceEntry] Failed to move file: {0} => {1}", downloadedFilePath, cachePath);
				ResourceManagerLogger.LogException(e);
				return false;
			}
		}


		public override string ToString()
		{
			return string.Format("ResourceEntry{{Id={0}, FilePath={1}, location={2}, downloaded={3}, hash={4}}}", id, filePath, location, downloaded, hash);
		}

		/// <summary>
		/// Equality uses only FilePath and Hash, so entries in different categories with the same
		/// path and hash compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			ResourceManagerLogger.Log("[ResourceEntry] Equals()");

			var entry = obj as ResourceEntry;
			if (entry == null)
			{
				return false;
			}

			return FilePath == entry.FilePath && Hash == entry.Hash;
		}

		public override int GetHashCode()
		{
			ResourceManagerLogger.Log("[ResourceEntry] GetHashCode()");

			// Mixes FilePath and Hash with the multiplier 397 and skips null parts; with both null
			// the result is 37 × 397 × 397 = 5,831,533.
			var result = 37;
			unchecked
			{
				result *= 397;
				if (FilePath != null)
				{
					result += FilePath.GetHashCode();
				}
				result *= 397;
				if (Hash != null)
				{
					result += Hash.GetHashCode();
				}
			}
			return result;
		}


		public bool IsStreamingAsset()
		{
			return Location == ResourceLocation.StreamingAssets;
		}


		public static void CreateTable(SQLiteConnection connection)
		{
			connection.CreateTable<ResourceEntry>();
			connection.CreateIndex("ResourceEntry", new[]
			                                        {
				                                        "Category",
				                                        "FilePath",
				                                        "Downloaded",
			                                        }
			);
		}

		/// <summary>
		/// Calls to this method are compiled out unless UNITY_EDITOR is defined.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public static void DropTable(SQLiteConnection connection)
		{
			connection.DropTable<ResourceEntry>();
		}
	}
}
