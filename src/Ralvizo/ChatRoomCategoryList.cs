/*
 * Shows one category of chat rooms as a collapsible list. MakeList and AddRoomList create one row
 * per room, skip rooms already listed, and keep the empty message and pull-down arrow in step with
 * the row count. TweenStart flips the open state and picks a target height; Update then animates
 * the mask height over fHeightOpenDuration and grows this element's layout height by the same
 * amount until TweenEnd clears the flag. Both heights are measured against the defaults captured
 * in InitData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatRoomCategoryList : MonoBehaviour
    {
        public GameObject objEmptyMessage;
        public GameObject objPullDownArrow;
        public GameObject objAddButton;
        public GameObject objRoomListGrid;
        public GameObject objRoomListPrefab;
        public RectTransform rectRoomListMask;
        public LayoutElement layoutThis;
        public bool isButtonArrow;
        public bool isButtonAdd;
        [EnumLabel("カテゴリー")]
        public EnumChatCategory enumCategory;
        public Color textColor;

        /// <summary>
        /// Collapsed heights of the mask and of this element, read once in Start; the tween
        /// measures all growth from them.
        /// </summary>
        float fMaskHeightDefault;
        float fThisHeightDefault;

        List<GameObject> objListRoom = new List<GameObject>();

        /// <summary>
        /// Set true in Start; TweenStart flips it and picks the matching target height.
        /// </summary>
        public bool isOpen { get; set; }
        bool isTween;
        public float fHeightOpenDuration;
        public AnimationCurve curveOpen;
        float fStartTime;
        float fStartHeight;
        float fEndHeight;

        void Start()
        {
            InitData();
            isOpen = true;
            SetActiveAdd(isButtonAdd);
            SetActiveArrow(isButtonArrow);
        }

        void Update()
        {
            if (isTween)
            {
                OpenList();
                ChangeHeightThis();
            }
        }

        public void InitData()
        {
            // Must run before any tween, since closing returns the mask to this height.
            fMaskHeightDefault = rectRoomListMask.sizeDelta.y;
            fThisHeightDefault = layoutThis.preferredHeight;
        }

        public void MakeList(List<ChatRoomDataRecord> rs)
        {
            // Existing rows are destroyed and the list is cleared first, so AddRoomList only skips
            // duplicates within rs.
            objListRoom.ForEach(obj =>
            {
                UnityEngine.Object.Destroy(obj);
            });
            objListRoom.Clear();
            rs.ForEach(r =>
            {
                AddRoomList(r);
            });

            objEmptyMessage.SetActive(rs.Count == 0);
            // The arrow appears only with two or more rooms.
            SetActiveArrow(rs.Count > 1);
        }

        private IEnumerator SetMaskHeight()
        {
            yield return null;
            float fHeight = objRoomListGrid.GetComponent<RectTransform>().sizeDelta.y;
            Vector2 v2Size = rectRoomListMask.sizeDelta;
            v2Size.y = fHeight;
            rectRoomListMask.sizeDelta = v2Size;
        }

        private void SetActiveArrow(bool isActive)
        {
            objPullDownArrow.SetActive(isActive);
        }

        private void SetActiveAdd(bool isActive)
        {
            objAddButton.SetActive(isActive);
        }

        public void TweenStart()
        {
            isTween = true;
            fStartTime = Time.timeSinceLevelLoad;
            // Opening tweens the mask from its current height to the grid's full height and turns
            // the arrow to -90 degrees; closing tweens back to the default mask height with the
            // arrow at 0.
            if (!isOpen)
            {
                fStartHeight = rectRoomListMask.sizeDelta.y;
                fEndHeight = objRoomListGrid.GetComponent<RectTransform>().sizeDelta.y;
                objPullDownArrow.transform.localEulerAngles = new Vector3(0, 0, -90);
                isOpen = true;
            }
            else
            {
                fStartHeight = rectRoomListMask.sizeDelta.y;
                fEndHeight = fMaskHeightDefault;
                objPullDownArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
                isOpen = false;
            }
        }

        public void TweenEnd()
        {
            isTween = false;
        }

        private void ChangeHeightThis()
        {
            // This element grows by the same amount as the mask: with defaults of 80 for the mask
            // and 120 for this element, a mask of 200 gives a preferred height of 240.
            var fHeightDis = rectRoomListMask.sizeDelta.y - fMaskHeightDefault;
            var fHeight = fThisHeightDefault;
            fHeight += fHeightDis;
            layoutThis.preferredHeight = fHeight;
        }

        private void OpenList()
        {
            var fTime = Time.timeSinceLevelLoad - fStartTime;
            // Elapsed time as a fraction of the duration, shaped by curveOpen: with a 0.5 s
            // duration, 0.25 s in gives 0.5. Mathf.Lerp clamps its factor to 0..1.
            var fRatio = fTime / fHeightOpenDuration;
            var fValue = curveOpen.Evaluate(fRatio);
            Vector2 v2Size = rectRoomListMask.sizeDelta;
            v2Size.y = Mathf.Lerp(fStartHeight, fEndHeight, fValue);
            rectRoomListMask.sizeDelta = v2Size;

            // The tween stops on the first frame past the duration.
            if (fHeightOpenDuration < fTime)
            {
                TweenEnd();
            }
        }

        public void OnClickAdd(PopupButton popupButton)
        {
            // The new-group popup is told which category list opened it before it opens.
            popupButton.objPopupInner.GetComponent<ChatPopupNewGroup>().chatRoomCategoryList = this;
            popupButton.PopupOpen();
        }

        public IEnumerator ResetOpenTween()
        {
            // Waits a frame so the grid has its new size, then forces the closed state so that
            // TweenStart takes the opening branch.
            yield return null;
            isOpen = false;
            TweenStart();
        }

        public ChatRoomListView AddRoomList(ChatRoomDataRecord r)
        {
            // A null record adds nothing and returns null.
            if (r == null)
                return null;

            var exists = this.objListRoom.Find(ro =>
            {
                var view = ro.GetComponent<ChatRoomListView>();
                return view != null && view.Room != null && view.Room.chatRoomDataId == r.chatRoomDataId;
            });

            // A room already listed, matched by chatRoomDataId, returns its existing view; a
            // GameObject tests false when Find returns null.
            if (exists) return exists.GetComponent<ChatRoomListView>();

            GameObject RoomObj = Instantiate(objRoomListPrefab);
            RoomObj.name = "chat" + r.chatRoomDataId;
            Transform RoomObjTrs = RoomObj.transform;
            // SetParent keeps world values here, so local position and scale are reset to zero and
            // one.
            RoomObjTrs.SetParent(objRoomListGrid.transform);
            RoomObjTrs.localPosition = Vector3.zero;
            RoomObjTrs.localScale = Vector3.one;

            var component = RoomObj.GetComponent<ChatRoomListView>();
            component.SetUI(r);
            component.textRoomTitle.color = textColor;
            component.textRoomComment.color = textColor;

            objListRoom.Add(RoomObj);
            // Kept in step with the row count, as in MakeList.
            objEmptyMessage.SetActive(objListRoom.Count == 0);
            SetActiveArrow(objListRoom.Count > 1);

            return component;

        }
    }
}
