/*
 * Registers the "Login" logger through createLogger when Unity loads the runtime, via
 * RuntimeInitializeOnLoadMethod.
 */
using UnityEngine;

namespace Lorroren.Login
{
    public class LoginLogger : ValbeTec.StaticUnityLoggerT<LoginLogger>
    {
        [RuntimeInitializeOnLoadMethod]
        public static void SetUp()
        {
            createLogger("Login", 3);
        }
    }
}
