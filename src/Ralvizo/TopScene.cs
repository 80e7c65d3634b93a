/*
 * Loads app config and installs the retry helper before base scene initialization runs.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
    public class TopScene : SceneRoot
    {
        protected override void init()
        {
            AppConfig.Initilize();
            AppUtilty.InstallRetryHelper();
            base.init();
        }
    }
}
