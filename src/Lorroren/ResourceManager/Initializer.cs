using Lorroren.Common;
using Lorroren.Http;

namespace Lorroren.ResourceManager
{
	public static class Initializer
	{
		static Initializer()
		{
			initialize();
		}

		public static void Initialize()
		{
		}

		private static void initialize()
		{
#if ENABLE_VALBETEC
			ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.Log("[ResourceEntry] initialize");
#endif
			MonoBehaviourUpdateEvent.GetInstance();
			AssetBundleFolder.Initialize();

			ResourceEntryRepository.Open();
		}
	}
}
