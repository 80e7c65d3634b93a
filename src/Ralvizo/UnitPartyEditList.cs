/*
 * Builds and tracks the horizontally centered list of party entries, one per deck, for
 * UnitPartyEditController. The controller clears it with ResetData and fills it with MakeList in
 * deck order, so index i in transList holds deck i+1. When CenterOnChild finishes a scroll,
 * OnFinishScroll updates the arrows and the title. It also moves the icon row beside the centered
 * entry, records that deck as current and active, and asks the controller to refresh the reset
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// ユニット編成リストページのコントローラー.
	/// </summary>
	public class UnitPartyEditList : MonoBehaviour
	{
		#region SerializedField

		/// <summary>
		/// 編成リストプレファブ.
		/// </summary>
		[SerializeField]
		private GameObject objListPrefab;

		/// <summary>
		/// 矢印（左）
		/// </summary>
		[SerializeField]
		private GameObject objArrowLeft;

		/// <summary>
		/// 矢印（右）
		/// </summary>
		[SerializeField]
		private GameObject objArrowRight;

		/// <summary>
		/// ユニット編成リストが入っているもの
		/// </summary>
		[SerializeField]
		private Transform transGrid;

		/// <summary>
		/// ユニット編成画面に並んでいるもののTransform（ユニット追加画面で使用している）
		/// </summary>
		[SerializeField]
		private Transform transListIcon;

		[SerializeField]
		private CenterOnChild centerOnChild;

		/// <summary>
		/// テキスト
		/// </summary>
		[SerializeField]
		private Text textTitle;

		#endregion

		#region DataStore

		/// <summary>
		/// ユニットリストのトランスフォーム
		/// </summary>
		private List<Transform> transList = new List<Transform>();

		#endregion

		/// <summary>
		/// 編成コントローラー.
		/// </summary>
		/// <value>編成コントローラー.</value>
		private UnitPartyEditController controller
		{
			get
			{
				// The cast assumes the party-edit page is the current page; any other page
				// controller makes it throw.
				return (UnitPartyEditController)SingletonGameObjectComponent<PageSwitcher>
				.Instance.currentPageController;
			}
		}

		private void Start()
		{
			// Hooks up the scroll callback and runs it once so the arrows and title match the
			// starting position.
			centerOnChild.onFinished = new CenterOnChild.OnFinished(OnFinishScroll);
			OnFinishScroll();
		}

		//ユニットリストを作成　設定されているユニットによって表示を変更する
		public void MakeList(UnitIconButtonModel[] unitPartyList, UnitDeck.UnitDeckMainData unitDeckData, object[] parameters)
		{
			GameObject objPrefab = Instantiate(objListPrefab);
			Transform trans = objPrefab.transform;

			trans.SetParent(transGrid);
			// Set after parenting so the entry takes its place in the grid with no leftover offset
			// or scale.
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;

			BattleEntryDeckStatus battleEntryDeckStatus = objPrefab.GetComponent<BattleEntryDeckStatus>();
			battleEntryDeckStatus.SetUIIcon(unitPartyList);
			battleEntryDeckStatus.Parameters = parameters;

			// ユニット編成リストページに無いものは非表示
			battleEntryDeckStatus.SetActivePartyTitle(false);


			BattleEntryDeckStatus.DeckStatus deckStatus = UnitLogic.GetUnitDeckData(unitDeckData);

			battleEntryDeckStatus.SetUIStatus(deckStatus);
			battleEntryDeckStatus.SetActiveStatusInfo(BattleEntryDeckStatus.EnumPartyMode.PartyEditView);

			// Entries are added in call order, which is what ties list indices to deck numbers.
			transList.Add(trans);

		}

		public void SetTutorialLead(int deckNo)
		{
			// Takes a 0-based index, so deck 1 is index 0.
			transList[deckNo].GetComponent<BattleEntryDeckStatus>().SetTutorialLead();
		}

		/// <summary>
		/// ユニット編成リストのスクロール終了した時のメソッド
		/// </summary>
		public void OnFinishScroll()
		{
			if (transList.Count == 0)
			{
				return;
			}

			// With three entries centered on the first, the left arrow hides and the right one
			// shows; with a single entry both hide.
			if (transList[0] == centerOnChild.targetObjTrans)
			{
				objArrowLeft.SetActive(false);
				objArrowRight.SetActive(transList[transList.Count - 1] != centerOnChild.targetObjTrans);
			}
			else if (transList[transList.Count - 1] == centerOnChild.targetObjTrans)
			{
				objArrowRight.SetActive(false);
				objArrowLeft.SetActive(true);
			}
			else
			{
				objArrowLeft.SetActive(true);
				objArrowRight.SetActive(true);
			}

			UnitDeckActiveAccess unitDeckActiveAccess = new UnitDeckActiveAccess();

			for (int i = 0, Count = transList.Count; i < Count; i++)
			{
				if (transList[i] == centerOnChild.targetObjTrans)
				{
					// The icon row moves to the centered entry's sibling position, and the 1-based
					// deck number goes to the title, UnitPageManager and the active-deck store.
					transListIcon.SetSiblingIndex(i);
					textTitle.text = "編成" + (i + 1);
					RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo = i + 1;
					unitDeckActiveAccess.UpdateUnitDeckActiveData(i + 1);

					controller.CheckResetButton(i + 1);
				}
			}
		}

		/// <summary>
		/// リストをリセットする
		/// </summary>
		public void ResetData()
		{
			// Destroy takes effect at the end of the frame, so childCount stays the same while
			// this loop runs.
			transList.Clear();
			for (var i = 0; i < transGrid.transform.childCount; i++)
			{
				Destroy(transGrid.transform.GetChild(i).gameObject);
			}
		}

		/// <summary>
		/// ユニット編成アイコンのトランスフォーム情報取得
		/// </summary>
		/// <param name="deckNo">編成番号</param>
		/// <returns>ユニット編成アイコンのトランスフォーム情報を返す</returns>
		public Transform GetTransByUnitDeck(int deckNo)
		{

			if (transList == null)
			{
				return null;
			}

			// A 0-based index; an index out of range throws.
			return transList[deckNo];
		}

		/// <summary>
		/// 次の編成に進むボタン処理
		/// </summary>
		public void OnClickNextDeck()
		{
            centerOnChild.Next();
        }


        /// <summary>
        /// 前の編成に戻るボタン処理
        /// </summary>
        public void OnClickBackDeck()
		{
            centerOnChild.Back();
        }
	}
}
