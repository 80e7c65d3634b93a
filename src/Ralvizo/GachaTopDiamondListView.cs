/*
 * Forwards the rates buttons of the gacha list area to the top controller, which opens the special
 * or diamond rates in a web view.
 */
using UnityEngine;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    /// <summary>
    /// ガチャ：トップ画面のガチャ一覧表示エリアのクラス
    /// ※ガチャトップのレスポンスデータを適応させる必要がある.
    /// </summary> 
    public class GachaTopDiamondListView : BaseGachaView
    {
        /// <summary>
        /// スペシャルガチャプレハブ
        /// </summary>
        public GameObject specailGacha;

        /// <summary>
        /// ダイア召喚ガチャプレハブ
        /// </summary>
        public GameObject diamondGacha;

        /// <summary>
        /// レア演出選択プレハブ
        /// </summary>
        public GameObject rareGachaReport;

        /// <summary>
        /// スペシャル登場率の確認ポップアップを押下した際のイベント
        /// </summary>
        public void OpenPopUpSpecialEmergencePercentage()
        {
            // Only forwards, so the URL parameters come from the controller's loaded model.
            gachaTopController.OpenPopUpSpecialEmergencePercentage();
        }

        /// <summary>
        /// ダイヤ登場率の確認ポップアップを押下した際のイベント
        /// </summary>
        public void OpenPopUpDiamondEmergencePercentage()
        {
            gachaTopController.OpenPopUpDiamondEmergencePercentage();
        }
    }
}
