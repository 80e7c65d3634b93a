/*
 * Sends the platform back button on the battle scene to BattleController's OnNativeBackBtnClick.
 */
using Lorroren.Common;

namespace Ralvizo
{
    public class BattleSceneRoot : SceneRoot
    {
        protected override void onNativeBackBtnClick()
        {
            PhotonSingletonMonoBehaviour<BattleController>.Instance.OnNativeBackBtnClick();
        }
    }
}
