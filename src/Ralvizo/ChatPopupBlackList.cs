/*
 * Lists blocked users as rows under a grid. MakeList compares the given relations with the
 * existing rows by userId, destroys rows that are no longer listed, instantiates rows for new
 * ones, toggles the empty marker and clears the selection. Setting CurrentBlockUser from a row
 * fills the remove popup with that relation and opens it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class ChatPopupBlackList : MonoBehaviour
    {
        public GameObject objListPrefab;

        public GameObject objGrid;

        public GameObject objNoData;

        public PagerUtility pagerUtility;

        public PopupButton popupButtonRemove;

        public PopupButton popupButtonRemoveConfirm;

        private ChatPopupBlackListPrefab currentBlockUser;

        public void MakeList(List<RelationshipDataRecord> relations)
        {
            objNoData.SetActive(relations.Count == 0);
            currentBlockUser = null;

            // Without an includeInactive argument, only active rows are compared.
            var objlist = objGrid.GetComponentsInChildren<ChatPopupBlackListPrefab>().ToList();
            // 追加
            var noobjrs = relations.Where(r => !objlist.Exists(obj => obj.Relation.userId == r.userId)).ToList();
            //不要判定
            objlist.ForEach(obj =>
            {
                if (!relations.Exists(r => r.userId == obj.Relation.userId))
                {
                    Destroy(obj.gameObject);
                }
            });
            //追加
            foreach (RelationshipDataRecord r in noobjrs)
            {
                GameObject objUnitInfo = Instantiate(objListPrefab);
                Transform t = objUnitInfo.transform;
                // Passing false keeps the prefab's local layout under the grid.
                t.SetParent(objGrid.transform, false);
                ChatPopupBlackListPrefab chatBlackInfo = objUnitInfo.GetComponent<ChatPopupBlackListPrefab>();
                chatBlackInfo.InitData(r);
            }
            // The pager receives the count of rows just added, which is 1 in the example above.
            PagerInitialize(noobjrs.Count);
        }

        public ChatPopupBlackListPrefab CurrentBlockUser
        {
            get
            {
                return currentBlockUser;
            }
            // Assigning opens the remove popup, and value.Relation is read, so only a non-null row
            // may be assigned.
            set
            {
                currentBlockUser = value;
                popupButtonRemove.objPopupInner.GetComponent<ChatPopupBlackListRemove>().SetUI(currentBlockUser.Relation);
                popupButtonRemove.PopupOpen();
            }
        }
        // Pager 初期化
        public void PagerInitialize(int listNum)
        {
            //	現在ページ初期化
            pagerUtility.SetCurrentPage(1);
            pagerUtility.Initialize(listNum, true);
            pagerUtility.OnLeftButtonClickedEvent += OnClickPreviousPageButton;
            pagerUtility.OnRightButtonClickedEvent += OnClickNextPageButton;
        }

        // 次ページを表示
        public void OnClickNextPageButton(int firstIndex, int listNum)
        {
            RefreshList(firstIndex, listNum);
        }

        // 前ページを表示
        public void OnClickPreviousPageButton(int firstIndex, int listNum)
        {
            RefreshList(firstIndex, listNum);
        }

        public void RefreshList(int firstIndex, int listNum)
        {

        }
    }
}
