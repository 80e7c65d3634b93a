/*
 * Creates the HTTP-tagged static logger automatically when the runtime loads.
 */
using UnityEngine;

using ValbeTec;


namespace Lorroren.Http
{
	public class HttpLogger : StaticUnityLoggerT<HttpLogger>
	{
		[RuntimeInitializeOnLoadMethod]
		public static void SetUp()
		{
			createLogger("HTTP", 3);
		}
	}
}
