/*
 * Fills a user-detail popup with a player's name, rank, comment, colosseum class sprite, guild
 * name and one unit, and sends friend-relationship changes for the user in UserId. Outside code
 * calls the display setters. The SetUIUnit overload that takes UnitIcon.UnitIconData builds the
 * icon on first use and hooks a long tap that fetches that unit's details and opens them through
 * PopupManager. The accept, reject, block and request handlers show the shared loading overlay,
 * call FriendService with UserId and hide the overlay in both the success and error callbacks.
 */
using UnityEngine;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    /// <summary>
    /// The Inspector must assign the Text, Image and GameObject fields, because each method writes
    /// to them without null checks, apart from the list references.
    /// </summary>
    public class PopupInnerUserDetail : MonoBehaviour
    {

        /// <summary>
        /// ユニットレイアウト
        /// </summary>
        public ViewUnitStatus unitStatus;

        /// <summary>
        /// ユーザー名
        /// </summary>
        public UnityEngine.UI.Text textUserName;

        /// <summary>
        /// ランク
        /// </summary>
        public UnityEngine.UI.Text textRank; 

        /// <summary>
        /// コメント
        /// </summary>
        public UnityEngine.UI.Text textComment;

        /// <summary>
        /// SetUIReset and both SetGuildData overloads write to guildName. The dash set by the reset
        /// stays visible until guild data arrives.
        /// </summary>
        [SerializeField] private UnityEngine.UI.Text guildName;
        [SerializeField] private UnityEngine.UI.Image guildIcon;

        public GameObject objUnitIconBasePrefab;
        public GameObject objUnitIconCover;
        public UnitIcon unitIcon;

        /// <summary>
        /// Every relationship handler reads UserId at click time, so it must hold the target user
        /// before any of those buttons is pressed.
        /// </summary>
        public int UserId;

        [SerializeField] public UnityEngine.UI.Image imageColosseumClass;

        public GameObject SearchLoading;

        /// <summary>
        /// On success, the reject and block paths check these references in this order and rebuild
        /// only the first non-null one. The accept path calls friendRequestUserList directly, and
        /// the request path uses friendSearchPopupResult.
        /// </summary>
        public FriendListController friendListController;
        public FriendRequestUserList friendRequestUserList;
        public FriendBlackList friendBlackList;
        public FriendSearchPopupResult friendSearchPopupResult;

        /// <summary>
        /// Both SetUIUnit overloads use this to turn the unit's unitMstId into its master record.
        /// </summary>
        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        /// <summary>
        /// UIリセット
        /// </summary>
        public void SetUIReset()
        {
            // This placeholder stays on screen when SetGuildData later receives a null
            // GuildDataRecord.
            guildName.text = "ー";
        }

        /// <summary>
        /// UI設定 ユーザー
        /// </summary>
        public void SetUIUser(UserDataRecord userDataRecord, Sprite spriteColosseumClass)
        {
            textUserName.text = userDataRecord.name;
            textRank.text = userDataRecord.rank.ToString();
            textComment.text = userDataRecord.comment;
            imageColosseumClass.sprite = spriteColosseumClass;
        }

        /// <summary>
        /// UI設定 ユニット
        /// </summary>
        public void SetUIUnit(UserUnitDataRecord userUnitDataRecord, Sprite spriteUnitIcon)
        {
            // ユニットマスタ
            UnitMstRecord unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);

            // This overload passes the caller's sprite to unitStatus. The other overload omits the
            // sprite and fills a UnitIcon instead.
            unitStatus.SetUI(unitMstRecord, userUnitDataRecord, spriteUnitIcon);
        }

        public void SetGuildData(GuildUserDataEntity memberData)
        {
            guildName.text = memberData.GuildName;
        }

        public void SetGuildData(GuildDataRecord guildData)
        {
            // A null record returns early, so whatever guildName already shows, such as the reset
            // dash, stays on screen.
            if(guildData == null)
            {
                return;
            }

            guildName.text = guildData.guildName;
        }

        /// <summary>
        /// The icon is created only while unitIcon is null, so repeated SetUIUnit calls, or an icon
        /// assigned in the Inspector, reuse the existing one.
        /// </summary>
        void MakeUnitIcon()
        {
            if (this.unitIcon == null)
            {
                var newObj = Instantiate(this.objUnitIconBasePrefab);
                newObj.name = "Unit";
                var t = newObj.transform;
                // Passing false for worldPositionStays keeps the prefab's local position and scale
                // relative to the cover instead of its world placement.
                t.SetParent(this.objUnitIconCover.transform, false);
                this.unitIcon = newObj.GetComponent<UnitIcon>();
            }
        }

        /// <summary>
        /// UI設定 ユニット
        /// </summary>
        public void SetUIUnit(UnitIcon.UnitIconData data,UserUnitDataRecord userUnitDataRecord)
        {
            MakeUnitIcon();
            // ユニットマスタ
            UnitMstRecord unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);
            // The star count and maximum come from the master record and overwrite whatever the
            // caller put in data before the icon is drawn.
            data.iStar = unitMstRecord.rarity;
            data.iStarMax = unitMstRecord.maxRarity;
            unitIcon.SetUI(data);

            unitStatus.SetUI(unitMstRecord, userUnitDataRecord);
            UnitIconButtonModel model = new UnitIconButtonModel();
            model.Initialize(userUnitDataRecord);
            // The view sits on the cover object, not on the new icon, so long taps on the cover go
            // to OnLongTapUnitIcon. The plain assignment replaces any earlier handler, so handlers
            // do not stack across calls.
            UnitIconBaseView view = objUnitIconCover.GetComponent<UnitIconBaseView>();
            view.Initialize(model);
            view.OnLongTapStart = OnLongTapUnitIcon;
        }

        public void OnClickFriendBlackListPopupOpenCheck()
        {
            // This scans every popup PopupManager lists as viewing and closes any active one named
            // RequestRejection or RequestApproval. Each entry is expected to carry a PopupInner.
            for (int i = 0; i < PopupManager.Instance.objListViewingPopup.Count; i++)
            {
                if (PopupManager.Instance.objListViewingPopup[i].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    if (PopupManager.Instance.objListViewingPopup[i].gameObject.name == "RequestRejection" || PopupManager.Instance.objListViewingPopup[i].gameObject.name == "RequestApproval")
                    {
                        PopupManager.Instance.objListViewingPopup[i].GetComponent<PopupInner>().ClosePopup();
                    }
                }
            }
        }

        /// <summary>
        /// This is the same scan as the blacklist check, but it closes FriendBlackList and
        /// RequestApproval. Each of the three checks closes the two popups the other checks are
        /// for.
        /// </summary>
        public void OnClickFriendRejectPopupOpenCheck()
        {
            for (int i = 0; i < PopupManager.Instance.objListViewingPopup.Count; i++)
            {
                if (PopupManager.Instance.objListViewingPopup[i].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    if (PopupManager.Instance.objListViewingPopup[i].gameObject.name == "FriendBlackList" || PopupManager.Instance.objListViewingPopup[i].gameObject.name == "RequestApproval")
                    {
                        PopupManager.Instance.objListViewingPopup[i].GetComponent<PopupInner>().ClosePopup();
                    }
                }
            }
        }

        /// <summary>
        /// This is the same scan again, here closing FriendBlackList and RequestRejection.
        /// </summary>
        public void OnClickFriendApprovalPopupOpenCheck()
        {
            for (int i = 0; i < PopupManager.Instance.objListViewingPopup.Count; i++)
            {
                if (PopupManager.Instance.objListViewingPopup[i].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    if (PopupManager.Instance.objListViewingPopup[i].gameObject.name == "FriendBlackList" || PopupManager.Instance.objListViewingPopup[i].gameObject.name == "RequestRejection")
                    {
                        PopupManager.Instance.objListViewingPopup[i].GetComponent<PopupInner>().ClosePopup();
                    }
                }
            }
        }

        /// <summary>
        /// 承認ボタンを押したとき
        /// </summary>
        public void OnClickSetRelationshipAcceptButton(PopupButton popupButton)
        {
            // The overlay turned on here is turned off in both callbacks below, whatever the
            // outcome.
            PopupManager.Instance.SetActiveLoading(true, false);

            RelationshipUpdateReq req = new RelationshipUpdateReq();

            req.targetUserId = UserId;

            System.Action<RelationshipUpdateRes> onSuccess = (RelationshipUpdateRes res) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
                // A true result opens the popupButton's follow-up popup and rebuilds the request
                // list. A false result shows the server's message in an error popup with a single
                // OK button.
                if(res.result)
                {
                    popupButton.PopupOpen();
                    friendRequestUserList.ReMakeList();
                }
                else
                {
                    popupButton.ErrorPopupOpen(res.message, "エラー", PopupError.EnumButtonPatern.OK, null, null);
                }
            };

            // The transport-error path only hides the loading overlay and shows no message from
            // here.
            System.Action<AppResErrorContainer> onError = (AppResErrorContainer error) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
            };

            FriendService.SetRelationshipDataAccept(req, onSuccess, onError);
        }

        /// <summary>
        /// 拒否ボタンを押したとき
        /// </summary>
        public void OnClickSetRelationshipRejectButton(PopupButton popupButton)
        {
            PopupManager.Instance.SetActiveLoading(true, false);

            RelationshipUpdateReq req = new RelationshipUpdateReq();

            req.targetUserId = UserId;

            System.Action<RelationshipUpdateRes> onSuccess = (RelationshipUpdateRes res) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
                if(res.result)
                {
                    popupButton.PopupOpen();
                    // Only one list is rebuilt. If friendListController is set, the request list
                    // and blacklist are skipped even when they are assigned.
                    if(friendListController != null)
                    {
                        friendListController.ReMakeList();
                    }
                    else if(friendRequestUserList != null)
                    {
                        friendRequestUserList.ReMakeList();
                    }
                    else if(friendBlackList != null)
                    {
                        friendBlackList.ReMakeList();
                    }
                }
                else
                {
                    popupButton.ErrorPopupOpen(res.message, "エラー", PopupError.EnumButtonPatern.OK, null, null);
                }
            };

            System.Action<AppResErrorContainer> onError = (AppResErrorContainer error) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
            };

            FriendService.SetRelationshipDataReject(req, onSuccess, onError);
        }

        /// <summary>
        /// ブロックボタンを押したとき
        /// </summary>
        public void OnClickSetRelationshipBlockButton(PopupButton popupButton)
        {
            PopupManager.Instance.SetActiveLoading(true, false);

            RelationshipUpdateReq req = new RelationshipUpdateReq();

            req.targetUserId = UserId;

            System.Action<RelationshipUpdateRes> onSuccess = (RelationshipUpdateRes res) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
                if(res.result)
                {
                    popupButton.PopupOpen();
                    // The block path has no blacklist branch, so a set friendBlackList is never
                    // rebuilt here.
                    if(friendListController != null)
                    {
                        friendListController.ReMakeList();
                    }
                    else if(friendRequestUserList != null)
                    {
                        friendRequestUserList.ReMakeList();
                    }
                }
                else
                {
                    popupButton.ErrorPopupOpen(res.message, "エラー", PopupError.EnumButtonPatern.OK, null, null);
                }
            };

            System.Action<AppResErrorContainer> onError = (AppResErrorContainer error) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
            };

            FriendService.SetRelationshipDataBlock(req, onSuccess, onError);
        }

        /// <summary>
        /// 申請ボタンを押したとき
        /// </summary>
        public void OnClickSetRelationshipRequestButton(PopupButton popupButton)
        {
            PopupManager.Instance.SetActiveLoading(true, false);

            // The request flow also shows the SearchLoading spinner. FriendService receives UserId
            // and popupButton directly instead of a RelationshipUpdateReq.
            SearchLoading.SetActive(true);

            FriendService.SetRelationshipDataRequest(UserId, popupButton, (RelationshipUpdateRes relationshipUpdateRes) =>
            {
                if(relationshipUpdateRes.result)
                {
                    // Only a true result updates the search results for this UserId. Both overlays
                    // are cleared afterwards either way.
                    friendSearchPopupResult.FriendRequestReMakeList(UserId);
                }

                PopupManager.Instance.SetActiveLoading(false, false);
                SearchLoading.SetActive(false);
            }, (AppResErrorContainer error) =>
            {
                PopupManager.Instance.SetActiveLoading(false, false);
                SearchLoading.SetActive(false);
            });
        }

        /// <summary>
        /// ユニットアイコンの長押し
        /// </summary>
        public void OnLongTapUnitIcon(GameObject icon)
        {
            // The id comes from the model the cover's view was initialized with in SetUIUnit, not
            // from the icon that was tapped. No error callback is passed to the detail request.
            long userUnitDataId = icon.GetComponent<UnitIconBaseView>().unitIconButtonModel.UserUnitData.userUnitDataId;
            UnitService.GetUnitDetailData(userUnitDataId, (UnitDetailDataRes unitDetailDataRes) =>
            {
                showUnitDetail(unitDetailDataRes);
            });
        }

        /// <summary>
        /// ユニット詳細表示を開く時必要な情報をResのデータから生成
        /// </summary>
        private void showUnitDetail(UnitDetailDataRes res)
        {
            // The detail record is converted back to a user unit record and wrapped in a model,
            // because the resource loader works from UnitIconButtonModel. When loading finishes,
            // the loader calls OnSuccessResource.
            var userUnitDataRecord = UnitLogic.GetUserUnitDataFromDetailData(res.unitDetailDataRecord);

            UnitIconButtonModel model = new UnitIconButtonModel();
            model.Initialize(userUnitDataRecord);
            UnitDetailGetResource.Instance.StartLoadResource(model, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccessResource);
        }

        /// <summary>
        /// Called by the resource loader once loading is done. It builds the detail data from the
        /// loaded model and the requested display and layout, then opens the detail popup.
        /// </summary>
        public void OnSuccessResource(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            PopupUnitDetail.UnitDetailData unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            PopupManager.Instance.OpenUnitDetail(unitDetailData);
        }
    }
}
