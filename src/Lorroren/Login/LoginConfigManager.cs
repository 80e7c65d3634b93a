/*
 * Holds one ILoginConfig in a static field: SetConfig replaces it and GetConfig returns it, null
 * until set; both are marked obsolete in favour of DefaultContainer.
 */
using Lorroren.Common;

namespace Lorroren.Login
{
    /** コンフィグ管理クラス */
    public class LoginConfigManager
    {
        private static ILoginConfig config;

        [System.Obsolete("use DefaultContainer.Bind<ILoginConfig>()")]
        public static void SetConfig(ILoginConfig _config)
        {
            config = _config;
        }

        [System.Obsolete("use DefaultContainer.Resolve<ILoginConfig>()")]
        public static ILoginConfig GetConfig()
        {
            return config;
        }
    }
}
