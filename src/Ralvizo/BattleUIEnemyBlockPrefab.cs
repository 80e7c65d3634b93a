/*
 * Displays one enemy's entry in the battle UI: SetUI assigns the unit and element sprites,
 * SetUICount writes the count and shows a death icon when revival is impossible, and SetActive
 * shows or hides the whole entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// バトルUI 敵1体情報.
	/// </summary>
	public class BattleUIEnemyBlockPrefab : MonoBehaviour
	{
		#region 構造体

		//カウント
		[SerializeField] private Text textCount;

		//ユニット
		[SerializeField] private Image imageUnit;

		//属性
		[SerializeField] private Image imageElement;

		/// <summary>
		/// Icon shown only while the enemy cannot revive.
		/// </summary>
		[SerializeField] private GameObject objDeatIcon;

		#endregion

		#region 参照変数

		#endregion

		#region 管理用変数

		#endregion

		#region 定数宣言


		#endregion
		/// <summary>
		/// UI登録
		/// </summary>
		public void SetUI(Sprite spriteUnit, Sprite spriteElement)
		{
			imageUnit.sprite = spriteUnit;
			imageElement.sprite = spriteElement;
		}

		/// <summary>
		/// カウントUI表示更新
		/// </summary>
		public void SetUICount(int iCount, bool canRevival)
		{
			// For example, a count of 3 displays as ×3.
			textCount.text = "×" + iCount.ToString();

			if (canRevival == false)
			{
				objDeatIcon.SetActive(true);
			}
			else
			{
				objDeatIcon.SetActive(false);
			}
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}
	}
}
