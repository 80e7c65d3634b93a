/*
 * Drives the settings popup of a chat room: it shows the room's name, protect state and member
 * limit, fills a grid with one row per member, and resizes itself to fit the grid. SetUI(rd,
 * users) is the entry point; it records the room, builds rows through MakeListSync on a helper
 * object, and then switches between the invite and edit blocks. Invite, remove, protect and rename
 * requests go through InGameChat, and their callbacks refresh this popup and the ChatBlockManager
 * views. ReSizeScroll depends on the baseline heights captured in Start, and OnDisable tears all
 * rows down again.
 */
using Lorroren.ResourceManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupNewGroupSetting : MonoBehaviour
    {
        /// <summary>
        /// Room currently shown; every SetUI(rd) call replaces it, even with null, and the limit
        /// label and the invite and remove refreshes read it.
        /// </summary>
        ChatRoomDataRecord roomData;
        public Image ImageFavorite;
        public Image ImageNotFavorite;
        public Toggle lockToggle;
        public Button ButtonEdit;
        public InputField inputFieldRoomName;
        public Text textUserNum;
        public Text textUserMax;
        public Text textRoomName;
        public ScrollRect scrollRect;
        public GameObject objGrid;
        public GameObject objUserPrefab;

        public GameObject RoomNamePanelFix;
        public GameObject RoomNamePanel;

        public PagerUtility pagerUtility;


        public GameObject objUserInviteBlock;
        public GameObject objUserEditBlock;

        /// <summary>
        /// Upper bound on how far ReSizeScroll may grow the popup and the scroll view beyond their
        /// baseline heights.
        /// </summary>
        public float fScrollHeightMax;

        /// <summary>
        /// Baseline heights of the popup, the scroll view and the grid, captured once in Start;
        /// ReSizeScroll adds the grid's growth on top of the first two.
        /// </summary>
        private float fPopInnerHeight;
        private float fScrollHeight;
        private float fGridHeight;

        /// <summary>
        /// Member rows currently under objGrid; their count decides which of the invite and edit
        /// blocks ChangeButton shows.
        /// </summary>
        private List<ChatPopupUserListPrefab> objList = new List<ChatPopupUserListPrefab>();
        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        public IDictionary<string, Texture2D> IconTexture;
        /// <summary>
        /// True only while SetUI itself writes lockToggle.isOn.
        /// </summary>
        private bool forbidchange;

        void Start()
        {
            InitData();
        }

        void Disable()
        {
            SetUI(roomData, new List<ChatUser>());
        }

        void InitData()
        {
            // These must be read before any rows are added, since ReSizeScroll measures growth
            // against them.
            fPopInnerHeight = GetComponent<RectTransform>().rect.height;
            fScrollHeight = scrollRect.GetComponent<RectTransform>().rect.height;
            fGridHeight = objGrid.GetComponent<RectTransform>().rect.height;
        }

        public IEnumerator ReSizeScroll()
        {
            // Waits one frame so the grid's layout has been rebuilt with the new rows before its
            // height is read.
            yield return null;
            // Growth of the grid over its baseline, capped at fScrollHeightMax: a baseline of 100,
            // a grid now 400 high and a cap of 250 give 250, so a 500-high popup becomes 750. A
            // grid smaller than its baseline gives a negative value and shrinks both.
            float _fGridHeightDis = objGrid.GetComponent<RectTransform>().rect.height - fGridHeight;
            if (fScrollHeightMax < _fGridHeightDis)
            {
                _fGridHeightDis = fScrollHeightMax;
            }

            Vector2 size = GetComponent<RectTransform>().sizeDelta;
            size.y = fPopInnerHeight + _fGridHeightDis;
            GetComponent<RectTransform>().sizeDelta = size;

            size = scrollRect.GetComponent<RectTransform>().sizeDelta;
            size.y = fScrollHeight + _fGridHeightDis;
            scrollRect.GetComponent<RectTransform>().sizeDelta = size;

            // The surrounding frame is told to fit the popup's new size.
            GetComponent<PopupInner>().popupFrame.SetContentSize();
        }

        public void SetUI(ChatRoomDataRecord rd, List<ChatUser> users)
        {
            this.SetUI(rd);
            // With a null room, only the buttons are updated.
            if (roomData != null)
            {
                this.SetUIUserNum(users.Count.ToString());

                // different instance to run invite delete coroutine parallely...
                var newobj = new GameObject();
                newobj.name = this.gameObject.name;
                var component = newobj.AddComponent<ChatPopupNewGroupSetting>();
                // MakeListSync never yields before its end, so it runs to completion inside this
                // call; it also resets roomData to the chat's current room, which the checks below
                // then read.
                component.StartCoroutine(this.MakeListSync(users, this));

                // Group rooms show a limit of 49 members and private rooms 1; any other room type
                // leaves the label as it was.
                if (roomData.roomType == (int)EnumChatCategory.Group)
                {
                    SetUIUserMax(49.ToString());
                }
                if (roomData.roomType == (int)EnumChatCategory.Private)
                {
                    SetUIUserMax(1.ToString());
                }
            }

            // Runs after the rows are built, so the invite block shows only when no member row
            // exists.
            ChangeButton();
        }


        public void SetUI(ChatRoomDataRecord rd)
        {
            roomData = rd;
            if (roomData != null)
            {
                textRoomName.text = roomData.roomName;
                inputFieldRoomName.text = roomData.roomName;
                // A non-zero protect value shows the favorite icon and turns the lock toggle on.
                if (roomData.protect != 0)
                {
                    ImageFavorite.gameObject.SetActive(true);
                    ImageNotFavorite.gameObject.SetActive(false);
                }
                else
                {
                    ImageFavorite.gameObject.SetActive(false);
                    ImageNotFavorite.gameObject.SetActive(true);
                }
                // Setting isOn raises the toggle's value-changed event; OnClickFavorite checks
                // this flag, so the sync done here does not send a protect request.
                forbidchange = true;
                lockToggle.isOn = (roomData.protect != 0);
                forbidchange = false;
                ButtonEdit.gameObject.SetActive(true);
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

        public void ChangeButton()
        {
            // Exactly one block is active: invite when the list is empty, edit otherwise.
            objUserInviteBlock.SetActive(objList.Count == 0);
            objUserEditBlock.SetActive(objList.Count > 0);
        }

        /// <summary>
        /// Rows go under component.objGrid and into component.objList; SetUI passes this popup, so
        /// the duplicate check reads the same list. IconTexture must already hold every path built
        /// here, or the lookup throws.
        /// </summary>
        IEnumerator MakeListSync(List<ChatUser> users, ChatPopupNewGroupSetting component)
        {
            component.SetUI(InGameChat.Instance.CurrentRoom);
            var texpaths = users.SelectMany(bl => bl.unit_icon_image != null
                ? new[] { RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + bl.unit_icon_image + ".png" }
                : new string[] { })
                .Concat(new[] { RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstAccess.GetUnitId(users.OrderByDescending(v => v.unitMstId).First().unitMstId).image + ".png" })
                .Distinct().ToList();

            // Resets the pager to its first page, sized to the member count.
            if (this.pagerUtility != null) // invalid in groupsetting open...
            {
                this.pagerUtility.SetCurrentPage(1);
                this.pagerUtility.Initialize(users.Count, true);
            }
            // invite start
            foreach (var bl in users)
            {
                // Wraps the one master record in a list so that ForEach runs once per user.
                new[] {
                unitMstAccess.GetDataByUnitMstId(bl.unitMstId)
                }.ToList().ForEach(unit =>
                {
                    Texture2D image = IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unit.image + ".png"];

                    // when leader change occurred, there are no two same user...
                    if (!objList.Contains(objList.FirstOrDefault(bll => bll.ChatUser.userId == bl.userId)))
                    {
                        GameObject Member = Instantiate(objUserPrefab);
                        Transform MemberTra = Member.transform;
                        MemberTra.SetParent(component.objGrid.transform, false);
                        // Each new row goes to sibling index 1, ahead of the rows added before it:
                        // users A, B, C end up as child 0, C, B, A.
                        Member.transform.SetSiblingIndex(1);

                        component.objList.Add(Member.GetComponent<ChatPopupUserListPrefab>());

                        var data2 = new UnitIcon.UnitIconData();
                        data2.iLv = bl.unitLevel;
                        data2.iStar = unit.rarity;
                        data2.iStarMax = unit.maxRarity;
                        data2.iElement = unit.element;
                        // Users with their own icon image get a sprite from it; the others get the
                        // icon of the unit master record for the highest unitMstId in the list.
                        // Each sprite covers the whole texture, with its pivot at the bottom-left
                        // corner.
                        if (bl.unit_icon_image != null)
                            data2.spriteUnit = Sprite.Create(
                                IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + bl.unit_icon_image + ".png"
                                ], new Rect(0, 0, IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + bl.unit_icon_image + ".png"].width,
                                    IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + bl.unit_icon_image + ".png"].height), Vector2.zero);
                        else
                            data2.spriteUnit = Sprite.Create(
                                IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstAccess.GetUnitId(users.OrderByDescending(v => v.unitMstId).First().unitMstId).image + ".png"
                                ], new Rect(0, 0, IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstAccess.GetUnitId(users.OrderByDescending(v => v.unitMstId).First().unitMstId).image + ".png"].width,
                                    IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstAccess.GetUnitId(users.OrderByDescending(v => v.unitMstId).First().unitMstId).image + ".png"].height), Vector2.zero);

                        // Last() is the row just added above.
                        component.objList.Last().InitData(bl, data2);
                    }
                });
            }
            // invite end... should be above order from left ...
            component.StartCoroutine(ReSizeScroll());

            yield break;
        }

        /// <summary>
        /// ユーザーをグループに招待
        /// </summary>
        public void AddUser(ChatUser user)
        {
            // Adds a row without the duplicate check that MakeListSync makes; as there, the row
            // goes to sibling index 1.
            GameObject Member = Instantiate(objUserPrefab);
            Transform MemberTra = Member.transform;
            MemberTra.SetParent(objGrid.transform, false);
            Member.transform.SetSiblingIndex(1);

            var mb = Member.GetComponent<ChatPopupUserListPrefab>();
            this.objList.Add(mb);

            UnitMstRecord unit = unitMstAccess.GetDataByUnitMstId(user.unitMstId);
            // The sprite comes from the unit master image, not from the user's own icon image, and
            // this key must be present in IconTexture.
            Texture2D image = IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unit.image + ".png"];

            var data2 = new UnitIcon.UnitIconData();
            data2.iLv = user.unitLevel;
            data2.iStar = unit.rarity;
            data2.iStarMax = unit.maxRarity;
            data2.iElement = unit.element;
            data2.spriteUnit = Sprite.Create(image, new Rect(0, 0, image.width, image.height), Vector2.zero);

            mb.InitData(user, data2);
        }

        /// <summary>
        /// ユーザーをグループに招待
        /// </summary>
        public void AddUser()
        {
            // SelectedUser is read again inside the callback, so it must still be the invited user
            // when the callback runs.
            InGameChat.Instance.InviteUserToRoom(InGameChat.Instance.SelectedUser.userId, () =>
            {
                // This row survives the rebuild in SetUI, because MakeListSync skips users that
                // already have a row.
                AddUser(InGameChat.Instance.SelectedUser);
                var cbm = RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance;
                cbm.ChatPopupGroupAddDeleteList.DeleteListById(InGameChat.Instance.SelectedUser.userId);
                InGameChat.Instance.GetRoomUsers(users =>
                {
                    InGameChat.Instance.RoomUsers = users;
                    // 招待後にレイアウトを再び構築することでページャーが正当化される...
                    this.SetUI(this.roomData, users);
                });
                // Started in the invite callback itself, separately from the room-user reply.
                StartCoroutine(ReSizeScroll());
            });
        }

        /// <summary>
        /// ユーザーをグループから削除
        /// </summary>
        public void RemoveUser()
        {
            InGameChat.Instance.RemoveUserFromRoom(InGameChat.Instance.SelectedUser.userId, () =>
            {
                // The predicate destroys each row that matches the selected user and drops that
                // user from the add/delete list; returning true removes the row from objList.
                this.objList.RemoveAll(pref =>
                {
                    if (pref.ChatUser.userId == InGameChat.Instance.SelectedUser.userId)
                    {
                        Destroy(pref.gameObject);
                        var cbm = RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance;
                        cbm.ChatPopupGroupAddDeleteList.DeleteListById(pref.ChatUser.userId);
                        return true;
                    }
                    return false;
                });
                // The member list is fetched fresh, and the popup's count, limit and rows are
                // rebuilt from it.
                InGameChat.Instance.GetRoomUsers(users =>
                {
                    InGameChat.Instance.RoomUsers = users;

                    // 削除後にレイアウトを再び構築することでページャーが正当化される...
                    this.SetUI(this.roomData, users);
                });
                StartCoroutine(ReSizeScroll());
            });
        }

        /// <summary>
        /// ルームから退出する
        /// </summary>
        public void OnClickRemoveRoom()
        {
            // The chat room view is closed only in the leave callback.
            InGameChat.Instance.UnregisterRoom(() =>
            {
                RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.CloseChatRoom();
            });
        }

        public void OnClickFavorite()
        {
            // Ignored while SetUI is syncing the toggle; otherwise the returned record refreshes
            // this popup, the chat title and the current room view.
            if (!forbidchange)
                InGameChat.Instance.ProtectRoom(rd =>
                {
                    SetUI(rd);
                    RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.SetActiveChatCommentTitle(rd);
                    RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.CurrentRoom.SetUI(rd);
                });
        }

        public void OnEditButtonClick()
        {
            // Swaps the fixed name display for the editable panel; InputRoomeName swaps them back.
            RoomNamePanelFix.SetActive(false);
            RoomNamePanel.SetActive(true);
        }

        public void InputRoomeName()
        {
            // The name is cut to InGameChat.MaxGroupTitleLength and shown at once, before the
            // server replies; the callback then applies the returned record to every view.
            inputFieldRoomName.text = TextUtilty.CutString(inputFieldRoomName.text, InGameChat.MaxGroupTitleLength);
            textRoomName.text = inputFieldRoomName.text;
            InGameChat.Instance.ChangeRoomName(textRoomName.text, rd =>
            {
                SetUI(rd);
                RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.SetActiveChatCommentTitle(rd);
                RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.CurrentRoom.SetUI(rd);
            });
            // The panels switch back without waiting for the rename callback.
            RoomNamePanelFix.SetActive(true);
            RoomNamePanel.SetActive(false);
        }


        void OnDisable()
        {
            // Every row is destroyed and the predicate returns true, so objList ends empty and
            // ChangeButton shows the invite block.
            objList.RemoveAll(obj => { Destroy(obj.gameObject); return true; });
            ChangeButton();
            inputFieldRoomName.text = string.Empty;
        }


        public void PagerInitialize()
        {
            pagerUtility.SetCurrentPage(1);
            pagerUtility.Initialize(objList.Count, true);
            // Handlers are added with +=, so each call subscribes again; after two calls every
            // page click runs its handler twice.
            pagerUtility.OnLeftButtonClickedEvent += new PagerUtility.OnLeftButtonClickedDelegate(OnClickPreviousPageButton);
            pagerUtility.OnRightButtonClickedEvent += new PagerUtility.OnRightButtonClickedDelegate(OnClickNextPageButton);
        }


        /// <summary>
        /// Both page directions pass the pager's first index and row count on to RefreshList.
        /// </summary>
        public void OnClickNextPageButton(int firstIndex, int listNum)
        {
            RefreshList(firstIndex, listNum);
        }


        public void OnClickPreviousPageButton(int firstIndex, int listNum)
        {
            RefreshList(firstIndex, listNum);
        }


        public void RefreshList(int firstIndex, int listNum)
        {
        }
    }
}
