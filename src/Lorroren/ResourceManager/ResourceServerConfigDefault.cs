/*
 * Builds server URLs by joining a fixed base URL with paths produced by the registered
 * IResourceConfig. The config is resolved from the container on every call, so each URL reflects
 * whatever implementation is registered at that moment.
 */
using Lorroren.Common;
using Lorroren.Http.Util;

namespace Lorroren.ResourceManager
{
	public class ResourceServerConfigDefault : IResourceServerConfig
	{
		private string serverBaseUrl;

		public ResourceServerConfigDefault(string serverBaseUrl)
		{
			this.serverBaseUrl = serverBaseUrl;
		}

		public string GetResouceEntryMstFileUrl(int sqlFileIndex = 0)
		{
			var resourceConfig = DefaultContainer.Resolve<IResourceConfig>();
			return EncodingUtility.UrlString.Join(this.serverBaseUrl, resourceConfig.GetResouceEntryMstFilePath(sqlFileIndex));
		}
		
		public string GetServerUrl(ResourceCategory category, string filePath)
		{
			var resourceConfig = DefaultContainer.Resolve<IResourceConfig>();
			
			return EncodingUtility.UrlString.Join(this.serverBaseUrl, resourceConfig.GetServerFilePath(category, filePath));
		}
	}
}
