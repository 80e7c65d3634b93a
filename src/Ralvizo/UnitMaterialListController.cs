/*
 * Controller for the unit material list page. On show it hands its popup container to the shared
 * PopupManager. It opens a unit sort popup and passes the chosen sort model to the unit list. It
 * handles back navigation by closing the topmost open layer before it leaves the page.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralvizo
{
	public class UnitMaterialListController : PageRoot, IEventSystemHandler, IUnitSortPopUpEventHandler
	{
		public GameObject PupupInner;

		[SerializeField]
		private GameObject popupUnitSort = null;
		[SerializeField]
		private UnitMaterialListUnitList unitMaterialListUnitList = null;

		public override void Show(object[] parameters = null)
		{
			base.Show();
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);		  
		}

		public void OnPopupUnitSort()
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("ユニットソート", popupUnitSort, PopupManager.EnumTitle.On);
		}

		/// <summary>
		/// Sorting and filtering are done by the list component; this controller keeps no sort
		/// state of its own.
		/// </summary>
		public void ExecSort(UnitSortMenuModel model)
		{
			unitMaterialListUnitList.SortFilter(model);
		}

		public void PlaySoundSelect()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
		}

		/// <summary>
		/// Back handling goes in order: any error popup blocks everything, then an open unit detail
		/// popup is closed, then the newest active viewing popup. Only when none of these apply
		/// does it return to the unit page. Each branch returns, so one back press closes at most
		/// one layer.
		/// </summary>
		public override void BackPage()
		{
			// エラーがあれば何もしない
			if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
			{
				return;
			}

			PopupUnitDetail unitDetail = (PopupUnitDetail)GameObject.FindObjectOfType(typeof(PopupUnitDetail));
			if (unitDetail != null && unitDetail.isOpen)
			{
				unitDetail.CloseTweenScale();
				unitDetail.SetActiveUnitBackEffCover(false);
				return;
			}
			// ポップアップが開かれた時ののデフォルトの動作
			for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
			{
				if(RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
				{
					RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
					return;
				}
				
			}

			// ユニット画面に推し戻す
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.OnClickBackPageFromUnitList();
		}
		
	}
}
