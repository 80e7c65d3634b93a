/*
 * Drives the unit box expansion popup. SetUI fills its texts and decides whether OK can be
 * pressed. OnClickOKButton then either opens the purchase popup when the header's coin count is
 * below the diamonds needed, or asks UnitTopController to run the expansion.
 */
namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;
	using Lorroren.Localize;

	public class UnitBoxPopupView : BaseUnitView
	{
		[SerializeField] Text textComment;              //拡張コメント
		[SerializeField] Text textHasUnitNum;           //現在所有しているユニット数
		[SerializeField] Text textAfterExtensionNum;    //拡張後上限ユニット数
		[SerializeField] GameObject textCaution;        //上限超えテキスト
		[SerializeField] Button buttonOk;               //OKボタン

		private int intNeedNum;         //必要ダイヤ数
		private int intMaxLimitNum;     //所持枠上限値
		bool isTap;

		public void SetUI(int intNeedNum, int intExtensionNum, int intHasUnitNum, int intAfterExtensionNum, int intMaxLimitNum)
		{
			this.intNeedNum = intNeedNum;
			this.intMaxLimitNum = intMaxLimitNum;
			this.isTap = false;
			this.textComment.text = T.Get().GetString(string.Concat("ダイヤを", this.intNeedNum.ToString(), "個消費し\r\nユニットBOX上限数を", intExtensionNum, "枠拡張します\n\rよろしいですか？"));
			this.textHasUnitNum.text = intHasUnitNum.ToString();
			this.textAfterExtensionNum.text = intAfterExtensionNum.ToString();

			// When expansion would pass the limit, the popup shows the limit itself in red with
			// the caution text and a disabled OK. For example, 100 slots plus 10 against a limit
			// of 105 shows 105.
			if (intAfterExtensionNum > this.intMaxLimitNum) {
				this.textCaution.SetActive(true);
				this.buttonOk.interactable = false;
				this.textAfterExtensionNum.text = this.intMaxLimitNum.ToString();
				this.textAfterExtensionNum.color = Color.red;
			} else {
				this.textCaution.SetActive(false);
				this.buttonOk.interactable = true;
				this.textAfterExtensionNum.color = Color.white;
			}
		}

		public void OnClickOKButton()
		{
			// isTap blocks repeat taps. SetUI clears it, and so does the close action of the
			// purchase popup. On the confirmation path it stays set.
			if (this.isTap) {
				return;
			}
			this.isTap = true;

			if (HeaderManager.Instance.GetCoinNum() < this.intNeedNum) {
				this.UnitTopController.OpenPopUpPurchaseConfirmation(() => {
					this.isTap = false;
				});

			} else {
				this.UnitTopController.OpenPopUpUnitBoxConfirmation();
			}
		}
	}
}
