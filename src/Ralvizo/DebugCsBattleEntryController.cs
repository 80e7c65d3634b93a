/*
 * Debug page with a solo reset button: the button asks BattleService to reset the solo battle
 * career, and the callback then deletes the locally stored solo battle history. Each time the page
 * is shown, its popup container is handed to PopupManager.
 */
using Lorroren.Common;
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class DebugCsBattleEntryController : PageRoot
    {
        public Button buttonSoloReset;

        public GameObject PupupInner;


        /// <summary>対戦相手取得できないエラー時のポップアップ.</summary>
        [SerializeField] private GameObject popupOk;


        public override void Show(object[] parameters = null)
        {
            base.Show(null);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);
        }

        public void OnClickBattleSoloReset()
        {
		    BattleService.ResetSoloBattleCareerForDebug(
		           res =>
		           {
		               var battleDataAccess = new BattleDataAccess();
		               // This runs inside the service callback, so local history is deleted only
		               // once the service invokes it.
		               battleDataAccess.DeleteBattleSoloHistoryDataForDebug();
		           }
		       );
        }

    }
}
