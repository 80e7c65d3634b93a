/*
 * Creates the WWW-tagged static logger automatically when the runtime loads.
 */
using UnityEngine;

using ValbeTec;


namespace Lorroren.Http
{
	public class WwwLogger : StaticUnityLoggerT<WwwLogger>
	{
		[RuntimeInitializeOnLoadMethod]
		public static void SetUp()
		{
			createLogger("WWW", 3);
		}
	}
}
