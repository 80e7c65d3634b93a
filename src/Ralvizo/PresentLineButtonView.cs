/*
 * Fills one present row's texts and icons from the PresentLineButtonModel on the same GameObject,
 * and forwards a tap to the page controller to open the receipt-completion popup. SetUI picks the
 * name and count by present type and the icon by action type. A scale-in tween whose delay grows
 * with the row index makes rows appear one after another.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    public class PresentLineButtonView : BasePresentView
    {
        [SerializeField] private uTweenScale tweenScale;

        /// <summary>プレゼント受け取りアイコン</summary>
        public GameObject iconReward;
		/// <summary>運営からのプレゼントアイコン</summary>
		public GameObject iconManagement;
		/// <summary>プレゼントの名前</summary>
		public Text textName;
		/// <summary>プレゼントの詳細</summary>
		public Text textDetail;
		/// <summary>受け取り期限</summary>
		public Text textTime;
		/// <summary>プレゼント数</summary>
		public Text textNum;
			
		/// <summary>UI初期化</summary>
		public void SetUI()
		{
			var model = GetComponent<PresentLineButtonModel>();

			// Item and unit rows need their master record. When it is missing, the row shows a
			// type-specific fallback message, hides both icons, clears the name and deadline, and
			// returns early, so the count text keeps whatever it showed before.
			if (PresentLineList.PRESENT_TYPE_ITEM == model.PresentData.presentType)
			{
				if (null == model.ItemMst)
				{
					textName.text = string.Empty;
					textDetail.text = TextUtilty.GetMsg(PresentController.PRESENT_DOMAIN, "1023");
					iconManagement.SetActive(false);
					iconReward.SetActive(false);
					textTime.text = string.Empty;
					return;
				}

				textName.text = model.ItemMst.name; // アイテム名表示
                textNum.text = "×" + model.PresentData.num; // アイテム個数表示
			}
			else if (PresentLineList.PRESENT_TYPE_UNIT == model.PresentData.presentType)
			{
				if (null == model.UnitMst)
				{
					textName.text = string.Empty;
					textDetail.text = TextUtilty.GetMsg(PresentController.PRESENT_DOMAIN, "1024");
					iconManagement.SetActive(false);
					iconReward.SetActive(false);
					textTime.text = string.Empty;
					return;
                }

                textName.text = model.UnitMst.name; // ユニット名表示
                textNum.text = "×" + model.PresentData.num; // ユニット個数表示
            }
			else if (PresentLineList.PRESENT_TYPE_GOLD == model.PresentData.presentType)
			{
				textName.text = TextUtilty.GetMsgName(PresentController.PRESENT_DOMAIN, "1028"); // Goldプレゼント
				textNum.text = "×" + model.PresentData.num;
			}
			else if (PresentLineList.PRESENT_TYPE_MEDAL == model.PresentData.presentType)
			{
					textName.text = TextUtilty.GetMsgName(PresentController.PRESENT_DOMAIN, "1029"); // メダルプレゼント
					textNum.text = "×" + model.PresentData.num;
			}
			else if (PresentLineList.PRESENT_TYPE_COIN == model.PresentData.presentType)
			{
					textName.text = TextUtilty.GetMsgName(PresentController.PRESENT_DOMAIN, "1010"); // コインプレゼント
					textNum.text = "×" + model.PresentData.num;
			}

			// Reached by every row except the early returns above; a type matching none of the
			// branches also gets here, with its name and count left unchanged.
			textDetail.text = model.PresentData.infoText; // プレゼント詳細 (特殊処理)

				// アイコン制御
				if (PresentLineList.PRESENT_ACTION_TYPE_APOLOGY == model.PresentData.actionType ||
					PresentLineList.PRESENT_ACTION_TYPE_GIFT == model.PresentData.actionType) // 運営からのプレゼント
				{
					iconManagement.SetActive(true);
					iconReward.SetActive(false);
				}
				else
				{
					iconManagement.SetActive(false);
					iconReward.SetActive(true);
				}

            // プレゼント受け取り期限管理
            System.DateTime endDate = System.DateTime.Parse(model.PresentData.createdTime.ToString());
			// The deadline is the creation time plus PRESENT_DEADLINE_DAYS, so a present created
			// at 10:00 expires 30 days later at 10:00. It is shown on a 12-hour clock (hh) with an
			// AM/PM marker (tt).
			System.DateTime limitDate = endDate.AddDays(PresentLineList.PRESENT_DEADLINE_DAYS);
			// 作成時間から受取期限30日間
			textTime.text = TextUtilty.GetMsg(PresentController.PRESENT_DOMAIN, "1026") + limitDate.ToString("yyyy/MM/dd tthh:mm" + TextUtilty.GetMsg(PresentController.PRESENT_DOMAIN, "1027"));
        }

		/// <summary>受取完了ポップアップ開く</summary>
		public void OpenPopUpReceiptCompletion()
		{
			// 選択プレゼント情報取得
			var model = GetComponent<PresentLineButtonModel>();
			// 受取完了ポップアップに遷移
			controller.OpenPopUpReceiptCompletion (model);
		}

        //list間のアニメ表現ため
        private void SetUITween(int iNum)
        {

            tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
            // The delay scales with the row index: with iNum 3 the row waits three times
            // fListScaleDelay, so rows animate top to bottom in sequence.
            tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
            tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
            // Putting the scale back to the tween's start value before ResetBegin keeps a reused
            // row from first showing at its previous end scale.
            tweenScale.transform.localScale = tweenScale.from;
            tweenScale.ResetBegin();
        }

        public void StartTween()
        {
            tweenScale.Play(PlayDirection.Forward);
        }

        /// <summary>
        /// SetUITween must run before Play so the new delay and curve apply to this play.
        /// </summary>
        public void StartAnimation(int iNum)
        {
            SetUITween(iNum);
            StartTween();
        }
	}
}
