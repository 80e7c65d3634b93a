/*
 * Draws one area slot: the player name text and the unit icon, driven by the sibling
 * PreBattleUnitSelectPlayerButtonModel. Icons come from the current controller's IconSpriteDic by
 * string key. An empty or unknown key falls back to this slot's default unit id, and if that key
 * is missing too, the icon is left unchanged. Clicks pass the sibling model to the controller's
 * area selection.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

	public class PreBattleUnitSelectPlayerButtonView : MonoBehaviour
	{

		public Text textPlayerName;
		public Image imageUnitIcon;

		// プレイヤーが選択したユニットのデフォルト値
		private int defaultUnitMstId;


		// プロパティ。

		private PreBattleUnitSelectController controller {
			get { return (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}


		// MonoBehaviourメソッド。

		private void Start()
		{
			defaultUnitMstId = gameObject.GetComponent<PreBattleUnitSelectPlayerButtonModel>().DefaultUnitMstId;
		}


		// プレイヤーモデル経由でのUI制御。

		public void SetUI(string strPlayerName)
		{
			textPlayerName.text = strPlayerName;
		}

		public void SetUIUnitIcon(string strUnitIconImageName)
		{
			if (strUnitIconImageName != string.Empty && controller.IconSpriteDic.ContainsKey (strUnitIconImageName))
			{
				// An id without a loaded sprite falls through to the default icon below.
				imageUnitIcon.sprite = controller.IconSpriteDic [strUnitIconImageName];
			} else
			{
				// 登録されているプレイヤーユニットがなければ、デフォルト値の画像を表示。
				var key = defaultUnitMstId.ToString();
				if (!controller.IconSpriteDic.ContainsKey (key)) {
					// If the default sprite is not in the dictionary yet, the image keeps whatever
					// sprite it already had.
					return;
				}
				imageUnitIcon.sprite = controller.IconSpriteDic [key];
			}
		}

		public void Clear()
		{
			// The empty key makes the icon switch to the default unit rather than blanking it.
			SetUI(string.Empty);
			SetUIUnitIcon(string.Empty);
		}


		//--------------------------------------------------------------------------------
		// OnClick
		//--------------------------------------------------------------------------------

		public void OnClick()
		{
			controller.OnClickSelectArea (gameObject.GetComponent<PreBattleUnitSelectPlayerButtonModel>());
		}
		
	}
}
