/*
 * Shows a gold cost and colors it by whether the held gold covers it. SetUI stores the held amount
 * and the cost text, then checkMoneyColor parses that text back into an integer and picks a color
 * from the UnitPageManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	/// <summary>
	/// ユニットマテリアルの使用ゴールド
	/// </summary>
    public class UnitMaterialUnitGold : MonoBehaviour 
	{
		/// <summary>
		/// 持ってるゴールド
		/// </summary>
		private int iHaveMoney;

		/// <summary>
		/// 使用ゴールドテキスト
		/// </summary>
		public Text textUseMoney;

		/// <summary>
		/// 全体のUI表示
		/// </summary>
		public void SetUI(int haveMoney, string strUseMoney)
		{
			iHaveMoney = haveMoney;
			textUseMoney.text = strUseMoney;
			// This must run after the text is set, because the check reads the cost from the text.
			checkMoneyColor();
		}

		/// <summary>
		/// お金の色チェック
		/// </summary>
		private void checkMoneyColor()
		{
			// The cost string must be an integer or int.Parse throws; holding 500 against "600"
			// gives the error color, while 600 against "600" stays default.
			if(iHaveMoney < int.Parse(textUseMoney.text))
			{
				textUseMoney.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusError;
			}
			else
			{
				textUseMoney.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusDefault;
			}
		}
	}
}
