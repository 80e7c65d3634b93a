/*
 * Displays the login day count from the player info response followed by the 日 suffix, passed
 * through the localizer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PlayerHistoryView : BasePlayerInfoView
    {
        [SerializeField] private Text textLoginDayNum;

        public void SetUI(PlayerInfoRes playerInfo)
        {
            // The suffix is appended before lookup, so the localizer receives, for example, "12日".
            textLoginDayNum.text = Lorroren.Localize.T.Get().GetString(playerInfo.loginHistoryCount.ToString() + "日");
        }
    }

}
