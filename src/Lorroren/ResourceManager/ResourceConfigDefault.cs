using System.Security.Cryptography;
using System.Text;
using Lorroren.FileManager;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	// Default implementation of IResourceConfig interface

	public class ResourceConfigDefault : IResourceConfig
	{
		protected bool needsHashResourceFileName = true;

		protected string assetBundleVersion = "1.0";

		protected ServerLocation serverLocation;

		protected ResourceConfigDefault()
		{
		}

		public ResourceConfigDefault(ServerLocation serverLocation, string assetBundleVersion)
		{
			this.serverLocation = serverLocation;
			this.assetBundleVersion = assetBundleVersion;

			this.SetupUnityCache();
		}

		public virtual ServerLocation GetServerLocation()
		{
			return this.serverLocation;
		}

		public virtual string GetAssetVersion()
		{
			return this.assetBundleVersion;
		}

		public virtual void SetupUnityCache()
		{
			// Disable WWW cache
			Caching.maximumAvailableDiskSpace = 0;
		}
		
		public virtual string GetStreamingAssetsUrl(ResourceCategory category, string filePath)
		{
			string assetPath;
			if (category == ResourceCategory.AssetBundle)
			{
				// It always contains AssetVersion and AssetBundleFolder.FolderName		
				assetPath = string.Format("{0}/{1}/{2}/{3}/{4}", FileManager.FileManager.StreamingAssetsPath, this.getResourceCategoryDirectory(category), this.GetAssetVersion(), AssetBundleFolder.FolderName, filePath);
			}
			else
			{
				assetPath = string.Format("{0}/{1}/{2}", FileManager.FileManager.StreamingAssetsPath, this.getResourceCategoryDirectory(category), filePath);
			}
			
			if(!assetPath.Contains("://"))
			{
				assetPath = "file://" + assetPath;
			}
			return assetPath; 
		}

		// Get ResourceEntryXX.sql file path
		// if sqlFileIndex is <= 0 no index is appended to the file name
		public virtual string GetResouceEntryMstFilePath(int sqlFileIndex = 0)
		{
			var resourceEntryAssetPath = string.Format(
				"{0}/{1}/{2}_mst{3}.sql",
				getResourceCategoryDirectory(ResourceCategory.AssetBundle), 
				GetAssetVersion(),
				AssetBundleFolder.FolderName,
				sqlFileIndex > 0 ? sqlFileIndex.ToString() : string.Empty);
			return resourceEntryAssetPath;
		}
				
		public virtual string[] GetAssetBundleGroups()
		{
			return new[] { AssetBundleFolder.FolderName };
		}

		public virtual string GetAssetBundleGroup(string assetBundleName)
		{
			// AssetBundles are always grouped into the default folder
			return AssetBundleFolder.FolderName;
		}

		public virtual string GetServerFilePath(ResourceCategory category, string filePath)
		{
			string assetPath;
			if (category == ResourceCategory.AssetBundle)
			{
				// It always contains AssetVersion and AssetFolder
				assetPath = string.Format("{0}/{1}/{2}/{3}", this.getResourceCategoryDirectory(category), this.GetAssetVersion(), AssetBundleFolder.FolderName, filePath);
			}
			else
			{
				assetPath = string.Format("{0}/{1}", this.getResourceCategoryDirectory(category), filePath);
			}
			return assetPath;
		}

		public virtual string GetLocalCacheUrl(ResourceCategory category, string filePath)
		{
			return "file://" + this.GetLocalCachePath(category, filePath);
		}
		
		public virtual string GetLocalCachePath(ResourceCategory category, string filePath)
		{
			string persistentAssetPath;
			if (!needsHashResourceFileName)
			{
				string path = string.Format("{0}-{1}", category, filePath.Replace("/", "-").Replace("\\", "-"));
				persistentAssetPath = FileManager.FileManager.GetPersistentDataPath(path);
			}
			else
			{
				var source = Encoding.UTF8.GetBytes(string.Format("{0}-{1}\n", category, filePath));
				var md5 = new SHA1CryptoServiceProvider();
				persistentAssetPath = FileManager.FileManager.GetPersistentDataPath(System.BitConverter.ToString(md5.ComputeHash(source)).Replace("-", string.Empty));
			}
			#if ENABLE_VALBETEC
			ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogFormat("[ResourceManager] path {0}:{1} => {2}", category, filePath, persistentAssetPath);
			#endif
			return persistentAssetPath;
		}

		protected virtual string getResourceCategoryDirectory(ResourceCategory category)
		{
			if (category == ResourceCategory.AssetBundle)
			{
				return "assets";
			}
			else if (category == ResourceCategory.Texture)
			{
				return "images";
			}
			else if (category == ResourceCategory.Text)
			{
				return "text";
			}
			else if (category == ResourceCategory.Bytes)
			{
				return "binary";
			}
			else if(category == ResourceCategory.Resource)
			{
				return "images";
			}
			throw new System.NotImplementedException(string.Format("ResourceCategory.{0} is not implemented", category));
		}

		// Download parameter

		public virtual int GetDownloadConcurrentCount()
		{
			return 3;
		}

		public virtual double GetConnectTimeout()
		{
			return 15; // Seconds
		}

		public virtual double GetReadTimeout()
		{
			return 30; // Seconds
		}

		public virtual int GetRetryCount()
		{
			return 3;
		}
	}
}
