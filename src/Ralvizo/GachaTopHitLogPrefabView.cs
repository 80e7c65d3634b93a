/*
 * One entry of the hit-log list: it shows who got which unit and how long ago, holds the report it
 * was built from, and forwards taps to whatever OnClickIcon the list assigned.
 */
using System;
using Lorroren.Common;
using Lorroren.Localize;
using UnityEngine.UI;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ――賞品名称――
    /// ガチャ：トップ画面のヒットログ一覧表示オブジェクトのクラス
    /// ※ガチャトップのレスポンスデータを適応させる必要がある。
    /// </summary>
    public class GachaTopHitLogPrefabView : BaseGachaView
	{
        /// <summary>
        /// アイコン押下時に呼び出される関数を設定
        /// </summary>
        public Action<GameObject> OnClickIcon;

		/// <summary>
		/// “文言”
		/// </summary>
		public Text textDetail;

		/// <summary>
		/// 日付関連
		/// </summary>
		public Text textDate;

        /// <summary>
        /// ヒットログデータ
        /// </summary>
        public QuickReport model;

        public QuickReport Model
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// Returns the view itself so calls can be chained.
        /// </summary>
        public GachaTopHitLogPrefabView SetModel(QuickReport quickReportModel)
        {
            this.model = quickReportModel;
            return this;
        }

		public void SetUI(GachaModel gachaModel, QuickReport quickReport)
        {
            textDate.text = timeConvert(quickReport);

			// “文言”表示
            textDetail.text = T.Get().GetString(quickReport.playerName + "が\n<color=yellow>" + quickReport.unitName + "</color>を\nGET!!");

			// 対象のユーザーアイコン
			gameObject.GetComponent<GachaCommonUnitIconView>().CreateUnitIcon(gachaModel, quickReport);
		}

        private string timeConvert(QuickReport quickReport)
        {
            string resultText = string.Empty;

            // Only the largest nonzero unit is shown: 1 day 3 hours gives 1日前 and 45 seconds gives
            // 45秒前; under one second, or a time in the future where every component is negative,
            // yields an empty string.
            TimeSpan time = DateTime.Now - quickReport.getUnitTime;

            if (time.Days > 0)
            {
                resultText = time.Days + "日前";
            }
            else if (time.Hours > 0)
            {
                resultText = time.Hours + "時間前";
            }
            else if (time.Minutes > 0)
            {
                resultText = time.Minutes + "分前";
            }
            else if (time.Seconds > 0)
            {
                resultText = time.Seconds + "秒前";
            }

            return resultText;
        }

        public void OnClick()
        {
            // Does nothing when no handler is assigned; passes its own GameObject so the handler
            // can read this component's model.
            if (OnClickIcon != null) OnClickIcon(this.gameObject);
        }

	}
}
