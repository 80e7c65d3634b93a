/*
 * Creates the "Atlas" logger when Unity runs SetUp at runtime load.
 */
using UnityEngine;

using ValbeTec;


namespace Lorroren.JalsatoAtlas
{
	public class JalsatoAtlasLogger : StaticUnityLoggerT<JalsatoAtlasLogger>
	{
		[RuntimeInitializeOnLoadMethod]
		public static void SetUp()
		{
			createLogger("Atlas", 3);
		}
	}
}
