/*
 * Chooses the asset-bundle folder name for a runtime platform. The static constructor computes it
 * once from Application.platform.
 */
using UnityEngine;
namespace Lorroren.ResourceManager
{
	public static class AssetBundleFolder
	{
		private static string folderName;

		static AssetBundleFolder()
		{
			AssetBundleFolder.folderName = GetFolderName(Application.platform);
		}

		/// <summary>
		/// The body is empty; calling it only guarantees that the static constructor has already
		/// run.
		/// </summary>
		public static void Initialize() { }

		public static string FolderName
		{
			get { return folderName; }
		}

		public static string GetFolderName(RuntimePlatform platform)
		{
			switch (platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				// Every platform other than Android and iPhone, including desktop builds, maps to
				// "Editor".
				default:
					return "Editor";
			}
		}
	}
}
