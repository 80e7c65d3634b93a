/*
 * Fills in a unit's before and after level, owned count, maximum count and experience to the next
 * level. It then colors the after-level text by comparing the level strings, parsed as integers,
 * against a stored level cap. Colors come from the UnitPageManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	/// <summary>
	/// ユニットマテリアルのユニットのステータス表示
	/// </summary>
	public class UnitMaterialUnitStatus : MonoBehaviour 
	{
		/// <summary>
		/// レベル前
		/// </summary>
		public Text textBeforeLv;
		/// <summary>
		/// レベル後
		/// </summary>
		public Text textAfterLv;
		/// <summary>
		/// 持っている数
		/// </summary>
		public Text textHaveNum;
		/// <summary>
		/// 最大所持数
		/// </summary>
		public Text textMaxNum;
		/// <summary>
		/// 次のレベルまでの経験値
		/// </summary>
		public Text textNexExp;

		/// <summary>
		/// レベルの最大値
		/// </summary>
		private int iLvMax;

		/// <summary>
		/// 全UIの値をセット
		/// </summary>
		public void SetUI(string strBeforeLv, string strAfterLv, string strHaveNum, string strMaxNum, string strNextExp, int iLvMax)
		{
			textBeforeLv.text = strBeforeLv;
			textAfterLv.text = strAfterLv;
			textHaveNum.text = strHaveNum;
			textMaxNum.text = strMaxNum;
			textNexExp.text = strNextExp;
			// This is stored before checkLevelColor runs, because that method compares the after
			// level against it.
			this.iLvMax = iLvMax;

			checkLevelColor();
		}

		/// <summary>
		/// レベルの色チェック
		/// </summary>
		private void checkLevelColor()
		{
			// Reaching the cap wins over a rise: before 9, after 10 and cap 10 give the max color.
			// Before 8, after 9 and cap 10 give the up color.
			if(int.Parse(textAfterLv.text) == iLvMax)
			{
				textAfterLv.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusMax;
			}	
			else if(int.Parse(textBeforeLv.text) < int.Parse(textAfterLv.text))
			{
				textAfterLv.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusUp;
			}
			else
			{
				// This covers an unchanged level, and also an after level below the before level.
				textAfterLv.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusDefault;
			}
		}
	}
}
