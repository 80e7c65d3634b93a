/*
 * One row of the stamina-recovery list, holding the count and description texts, an icon made on
 * demand, use and buy buttons, and whether the row stands for an item or for diamonds. The parent
 * list calls SetData, SetUI, SetItemData and, when needed, SetActiveButtonBuy, and the button
 * handlers forward to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleEntryTopPopupItemListPrefab : MonoBehaviour
	{
		[SerializeField]
		private Transform transCover;
		[SerializeField]
		private Text textInfo;
		[SerializeField]
		private Text textNum;
		[SerializeField]
		private GameObject objItemPrefab;
		[SerializeField]
		private GameObject objButtonUse;
		[SerializeField]
		private GameObject objButtonBuy;
		
		//データ
		private BattleEntryTopPopupItemList itemList;
		private ItemIcon itemIcon;
		private bool isItem;
		private int itemId;
		
		
		private void MakeIcon()
		{
			// The icon is made once per row and reused on later SetUI calls.
			if(itemIcon == null)
			{
				var obj = Instantiate(objItemPrefab);
				var tran = obj.transform;
				tran.SetParent(transCover);
				tran.localPosition = Vector3.zero;
				tran.localScale = Vector3.one;
				itemIcon = obj.GetComponent<ItemIcon>();
			}
		}
		
		public void SetData(BattleEntryTopPopupItemList itemList)
		{
			this.itemList = itemList;
		}
		
		public void SetItemData(bool isItem,int itemId)
		{
			this.isItem = isItem;
			this.itemId = itemId;
		}
		
		public void SetActiveButtonBuy(bool isActive)
		{
			// Only one of buy and use is shown at a time.
			objButtonBuy.SetActive(isActive);
			objButtonUse.SetActive(!isActive);
		}

		/// <summary>
		/// サイズとスプライトの指定
		/// </summary>
		public void SetUI(
			Sprite spriteItemIcon,
			string strItemNum,
			string strItemInfo
		)
		{
			textNum.text = strItemNum;
			textInfo.text = strItemInfo;
			
			MakeIcon();
			// MakeIcon runs first, so itemIcon is set here.
			itemIcon.SetUI(1, 1 ,spriteItemIcon);
			itemIcon.SetActiveAll(false);
		}

		public void OnClickUse()
		{
			// Item rows pass their stored id; coin rows take the coin path, where the stored id 0
			// goes unused.
			if(isItem)
				itemList.OnClickUseItem(itemId);
			else
				itemList.OnClickUseCoin();
		}
		
		public void OnClickBuy()
		{
			itemList.OnClickBuy();
		}
	}
}
