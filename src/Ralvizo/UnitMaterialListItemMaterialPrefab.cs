/*
 * One cell in the material item list. SetUI stores the item model and its owned count. OnClick
 * records the item's user item id on the shared page manager and switches to the merge page.
 */
using UnityEngine;
using UnityEngine.UI;
using ValbeTec;
using Lorroren.Common;

namespace Ralvizo
{
	public class UnitMaterialListItemMaterialPrefab : MonoBehaviour
	{
		public GameObject objIconCover;
		public ItemIconButtonModel itemIconButtonModel;
		public Text textHaveNum;

		public void SetUI(ItemIconButtonModel itemIconButtonModel, string strHaveNum)
		{
			this.itemIconButtonModel = itemIconButtonModel;
			this.textHaveNum.text = strHaveNum;
		}

		public void OnClick()
		{
			// マテリアルユニットが１体以上設定されている場合は選択不可にする
			if(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count > 0)
			{
				return;
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			// The id is stored on the shared page manager before the page switch.
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialItemId = itemIconButtonModel.UserItemData.userItemId;

			PageSwitcher.Instance.SwitchPage("UnitMergePage");
			RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
		}
	}
}
