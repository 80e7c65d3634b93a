/*
 * Static pass-throughs for the connection config: SetConfig binds an IConnectionConfig in
 * DefaultContainer and GetConfig resolves it from there, so a config set here is what container
 * users receive.
 */
using System;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.Http
{
    public class ConnectionConfigManager
    {
        // instance of the class that implements IConnectionConfig (@see ConnectionDefaultConfig.cs)

        static IConnectionConfig config;

        [Obsolete("use DefaultContainer.Bind<IConnectionConfig>()")]
        public static void SetConfig(IConnectionConfig _config) {
            DefaultContainer.Bind<IConnectionConfig>(_config);
        }

        [Obsolete("use DefaultContainer.Resolve<IConnectionConfig>()")]
        public static IConnectionConfig GetConfig() {
            return DefaultContainer.Resolve<IConnectionConfig>();
        }
    }
}
