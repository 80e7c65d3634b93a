/*
 * Runs the popup that creates a group room. It keeps selectedUsers, shows their count, puts one
 * row per user in a grid and grows the popup with the grid up to a cap. OnClickMakeRoom submits
 * the room through InGameChat.CreateRoom. InitData records baseline heights at Start, and
 * ReSizeScroll and OnDisable size the popup from them. SelectUser and DeselectUser act on
 * InGameChat.Instance.SelectedUser and keep ChatPopupGroupSelectList in step through
 * DeleteListById.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupNewGroup : MonoBehaviour
    {
        public InputField inputFieldRoomName;
        public Text textUserNum;
        public Text textUserMax;
        public ScrollRect scrollRect;
        public GameObject objGrid;
        public GameObject objUserPrefab;
        public GameObject objRoomNameEmpty;
        public ChatRoomCategoryList chatRoomCategoryList;

        /// <summary>
        /// This list is public because ChatPopupGroupSelectList reads it to filter searches and to
        /// rebuild its list; entries keep the order in which they were selected.
        /// </summary>
        public List<ChatUser> selectedUsers = new List<ChatUser>();

        public GameObject objUserInviteBlock;
        public GameObject objUserEditBlock;
        /// <summary>
        /// Upper limit on how much extra height ReSizeScroll adds to the popup and the scroll view.
        /// </summary>
        public float fScrollHeightMax;


        /// <summary>
        /// Baseline heights of the popup, the scroll view and the grid, read once in InitData.
        /// </summary>
        private float fPopInnerHeight;
        private float fScrollHeight;
        private float fGridHeight;
        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        private void Start()
        {
            InitData();
        }

        /// <summary>
        /// The heights are read at Start, so every later resize is measured against the layout as
        /// it was at that moment.
        /// </summary>
        private void InitData()
        {
            this.fPopInnerHeight = GetComponent<RectTransform>().rect.height;
            this.fScrollHeight = scrollRect.GetComponent<RectTransform>().rect.height;
            this.fGridHeight = objGrid.GetComponent<RectTransform>().rect.height;
            SetUIUserNum("0");
            SetUIUserMax(49.ToString());
        }

        /// <summary>
        /// Waits one frame so the grid's layout reflects the added or removed rows. Example:
        /// baseline grid 200, grid now 500 and cap 250 give a difference of 300, clamped to 250, so
        /// both the popup and the scroll view become their baseline plus 250. A negative difference
        /// is not clamped.
        /// </summary>
        public IEnumerator ReSizeScroll()
        {
            yield return null;

            var _fGridHeightDis = objGrid.GetComponent<RectTransform>().rect.height - fGridHeight;
            if (fScrollHeightMax < _fGridHeightDis) _fGridHeightDis = fScrollHeightMax;

            var size = GetComponent<RectTransform>().sizeDelta;
            size.y = fPopInnerHeight + _fGridHeightDis;
            GetComponent<RectTransform>().sizeDelta = size;

            size = scrollRect.GetComponent<RectTransform>().sizeDelta;
            size.y = fScrollHeight + _fGridHeightDis;
            scrollRect.GetComponent<RectTransform>().sizeDelta = size;

            // The frame refreshes its content size only when PopupInner has one.
            var frame = GetComponent<PopupInner>().popupFrame;

            if (frame != null)
            {
                frame.SetContentSize();
            } 
        }

        public void SetUIUserNum(string strNum)
        {
            textUserNum.text = strNum;
        }

        public void SetUIUserMax(string strNum)
        {
            textUserMax.text = strNum;
        }

        /// <summary>
        /// The invite block shows when nobody is selected, and the edit block shows otherwise.
        /// </summary>
        public void ChangeButton()
        {
            if (selectedUsers.Count > 0)
            {
                objUserInviteBlock.SetActive(false);
                objUserEditBlock.SetActive(true);
            }
            else
            {
                objUserInviteBlock.SetActive(true);
                objUserEditBlock.SetActive(false);
            }
        }

        public void SelectUser(UnitIcon.UnitIconData data)
        {
            // The user comes from InGameChat.Instance.SelectedUser; data only supplies the icon
            // values.
            selectedUsers.Add(InGameChat.Instance.SelectedUser);

            this.SetUIUserNum(selectedUsers.Count.ToString());

            var objUser = Instantiate(objUserPrefab);
            var trans = objUser.transform;
            trans.SetParent(objGrid.transform);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            // The new row is placed at sibling index 1, right after the grid's first child.
            objUser.transform.SetSiblingIndex(1);

            var unitMstRecord = this.unitMstAccess.GetDataByUnitMstId(InGameChat.Instance.SelectedUser.unitMstId);
            // The star values are overwritten from the unit master record.
            data.iStar = unitMstRecord.rarity;
            data.iStarMax = unitMstRecord.maxRarity;

            objUser.GetComponent<ChatPopupUserListPrefab>().InitData(InGameChat.Instance.SelectedUser, data);

            ChatBlockManager.Instance.ChatPopupGroupSelectList.DeleteListById(InGameChat.Instance.SelectedUser.userId);
            ChangeButton();

            StartCoroutine(ReSizeScroll());
        }

        public void DeselectUser(UnitIcon.UnitIconData data)
        {
            // The list entry is removed by equality, while the rows below are matched by userId.
            selectedUsers.Remove(InGameChat.Instance.SelectedUser);

            this.SetUIUserNum(selectedUsers.Count.ToString());

            objGrid.GetComponentsInChildren<ChatPopupUserListPrefab>().ToList().ForEach(
                pref =>
                {
                    if (pref.ChatUser.userId == InGameChat.Instance.SelectedUser.userId)
                    {
                        Destroy(pref.gameObject);
                        ChatBlockManager.Instance.ChatPopupGroupSelectList.DeleteListById(pref.ChatUser.userId);
                    }
                }
            );

            ChangeButton();

            StartCoroutine(ReSizeScroll());
        }

        private void OnDisable()
        {
            //スクロール初期化
            objGrid.GetComponentsInChildren<ChatPopupUserListPrefab>(true).ToList().ForEach(
                obj => Destroy(obj.gameObject)
            );

            this.selectedUsers.Clear();
            this.ChangeButton();
            this.inputFieldRoomName.text = string.Empty;

            // The baseline heights are restored. Unlike ReSizeScroll, the popup frame is not
            // refreshed here.
            var _size = GetComponent<RectTransform>().sizeDelta;
            _size.y = fPopInnerHeight;
            GetComponent<RectTransform>().sizeDelta = _size;

            _size = scrollRect.GetComponent<RectTransform>().sizeDelta;
            _size.y = this.fScrollHeight;
            scrollRect.GetComponent<RectTransform>().sizeDelta = _size;
        }

        public void OnClickMakeRoom()
        {
            var roomName = inputFieldRoomName.text;

            // An empty name opens the PopupButton on this object and creates nothing.
            if (string.IsNullOrEmpty(roomName))
            {
                this.GetComponent<PopupButton>().PopupOpen();
                return;
            }

            // The callback adds the room to the category list, replays the open tween if that list
            // is expanded, and closes this popup.
            InGameChat.Instance.CreateRoom(roomName, 0, chatRoomCategoryList.enumCategory, selectedUsers, (room) =>
            {
                chatRoomCategoryList.AddRoomList(room);

                if (chatRoomCategoryList.isOpen)
                {
                    StartCoroutine(chatRoomCategoryList.ResetOpenTween());
                }

                 GetComponent<PopupInner>().ClosePopup();
            });
        }

        public void OnInputEndEdit()
        {
            // Cuts the typed name down with TextUtilty.CutString to
            // InGameChat.MaxGroupTitleLength.
            inputFieldRoomName.text= TextUtilty.CutString(inputFieldRoomName.text,InGameChat.MaxGroupTitleLength);
        }
    }
}
