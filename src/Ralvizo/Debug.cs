/*
 * Sets up the "Ralvizo" logger at load time and passes line drawing through to UnityEngine.Debug,
 * which this class shadows inside the namespace.
 */
using UnityEngine;

using ValbeTec;


namespace Ralvizo
{
	public class Debug : StaticUnityLoggerT<Debug>
	{
		[RuntimeInitializeOnLoadMethod]
		public static void SetUp()
		{
			createLogger("Ralvizo", 3);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
			UnityEngine.Debug.DrawLine(start, end, color);
		}
	}
}
