/*
 * Handles the re-issue button in a popup. It asks TransferService whether a transfer ID may be
 * created, and if the answer is yes it opens TransferIdCreatePage with true, which makes that page
 * skip its own existing-data check.
 */
using UnityEngine;
using Lorroren.Common;
using Lorroren.Http;

namespace Ralvizo
{
    public class TransferReIssuePopupView : MonoBehaviour
    {
        #region Component onClickEvent

        public void OnClickTransferIDButton()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
            TransferService.CheckCreateTransferId(
                res =>
                {
                    // A false result only hides the loading overlay, leaving the player on the
                    // current screen.
                    if (res.checkResult)
                    {
                        object[] _params = { true };
                        SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("TransferIdCreatePage", _params);
                    }

                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                },
                error =>
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                }
            );
        }
        #endregion
    }
}
