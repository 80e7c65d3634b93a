/*
 * Sets up the shared ResourceManager logger once, when Unity loads the runtime.
 */
using UnityEngine;

using ValbeTec;


namespace Lorroren.ResourceManager
{
	public class ResourceManagerLogger : StaticUnityLoggerT<ResourceManagerLogger>
	{
		[RuntimeInitializeOnLoadMethod]
		public static void SetUp()
		{
			createLogger("ResourceManager", 3);
		}
	}
}
