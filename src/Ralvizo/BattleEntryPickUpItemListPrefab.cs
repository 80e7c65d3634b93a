/*
 * One row of the reward list: SetUI writes the item name and description, creates the item icon
 * under transCover on first use, then passes it the rarity, element and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleEntryPickUpItemListPrefab : MonoBehaviour
	{	
		[SerializeField]
		Transform transCover;				//アイテムアイコン.transCover

		[SerializeField]
		GameObject objItemPrefab;			//アイテムアイコンPrefab.objItemPrefab

		[SerializeField]
		Text textItemName;					//アイテム名.textItemName

		[SerializeField]
		Text textItemInfo;					//アイテムの説明文.textItemInfo

		ItemIcon itemIcon;					//アイテムアイコン
		
		/// <summary>
		/// The null check lets repeated SetUI calls reuse one icon instead of stacking new copies.
		/// </summary>
		private void MakeIcon()
		{
			if( itemIcon == null )
			{
				GameObject obj = Object.Instantiate( objItemPrefab );
				Transform trans = obj.transform;
				trans.SetParent( transCover );
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;
				itemIcon = obj.GetComponent<ItemIcon>();
			}
		}

		public void SetUI( string strItemName, string strItemInfo, ItemIcon.ItemIconData itemData )
		{
			textItemName.text = strItemName;
			
			textItemInfo.text = strItemInfo;
			
			MakeIcon();
			
			itemIcon.SetUI( itemData.iStar, itemData.iElement, itemData.spriteItem );
		}
	}
}
