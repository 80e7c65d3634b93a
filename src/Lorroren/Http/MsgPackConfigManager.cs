/*
 * Static pass-throughs for the MessagePack config: SetConfig binds an IMsgPackConfig in
 * DefaultContainer and GetConfig resolves it from there, so a config set here is what container
 * users receive.
 */
using System;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.Http
{
    public class MsgPackConfigManager
    {
        // instance of the class that implements IMsgPackConfig (@see MsgPackDefaultConfig.cs)

        static IMsgPackConfig config;

        [Obsolete("use DefaultContainer.Bind<IMsgPackConfig>()")]
        public static void SetConfig(IMsgPackConfig _config) {
            DefaultContainer.Bind<IMsgPackConfig>(_config);
        }

        [Obsolete("use DefaultContainer.Resolve<IMsgPackConfig>()")]
        public static IMsgPackConfig GetConfig() {
            return DefaultContainer.Resolve<IMsgPackConfig>();
        }
    }
}
