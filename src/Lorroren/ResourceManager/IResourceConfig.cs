namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Paths, server location and download parameters of the resource manager (@see
	/// ResourceConfigDefault.cs).
	/// </summary>
	public interface IResourceConfig
	{
		ServerLocation GetServerLocation();
		string GetAssetVersion();
		void SetupUnityCache();
		string GetStreamingAssetsUrl(ResourceCategory category, string filePath);
		string GetResouceEntryMstFilePath(int sqlFileIndex = 0);
		string[] GetAssetBundleGroups();
		string GetAssetBundleGroup(string assetBundleName);
		string GetServerFilePath(ResourceCategory category, string filePath);
		string GetLocalCacheUrl(ResourceCategory category, string filePath);
		string GetLocalCachePath(ResourceCategory category, string filePath);
		int GetDownloadConcurrentCount();
		double GetConnectTimeout();
		double GetReadTimeout();
		int GetRetryCount();
	}

	/// <summary>
	/// URLs on the resource server (@see ResourceServerConfigDefault.cs).
	/// </summary>
	public interface IResourceServerConfig
	{
		string GetResouceEntryMstFileUrl(int sqlFileIndex = 0);
		string GetServerUrl(ResourceCategory category, string filePath);
	}
}
