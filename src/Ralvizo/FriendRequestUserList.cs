using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.U2D;
#if ENABLE_VALBETEC
using ValbeTec;
#endif

namespace Ralvizo
{
    public class FriendRequestUserList : MonoBehaviour
    {
        public GameObject objListPrefab;
        public GameObject objGrid;
        public PopupButton popupButton;

        public Text textFriendNum;
        public Text textFriendMax;
        public FriendRequestPopRequestRejection friendRequestPopRequestRejection;
        public FriendRequestPopRequestApproval friendRequestPopRequestApproval;
        public FriendRequestPopRequestBlock friendRequestPopRequestBlock;

        public PopupButton buttonAllBundle;
        public GameObject noDataTitle;

        public IDictionary<string, Texture2D> UnitIconTexture;

        public PagerUtility pagerUtility;
        private List<FriendRequestUserListPrefab> requestCellList = new List<FriendRequestUserListPrefab>();
        private UserDataAccess userDataAccess = new UserDataAccess();
        private UnitMstAccess unitMstAccess = new UnitMstAccess();
        private int requestCount;
        private FriendLogic _cFriendLogic;
        private FriendDataAccess _friendDataAccess;

        public int iNum;

        public Sprite spriteUnit;

        private FriendLogic friendLogic
        {
            get
            {
                return _cFriendLogic ?? (_cFriendLogic = new FriendLogic());
            }
        }
        private FriendDataAccess friendDataAccess
        {
            get
            {
                return _friendDataAccess ?? (_friendDataAccess = new FriendDataAccess());
            }
        }

        public IEnumerator MakeList()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
            IEnumerable<RelationshipDataRecord> relationShipDataRecordList = null;
            try
            {
                requestCount = friendDataAccess.GetRelationshipDataCount("REQUEST");
                relationShipDataRecordList = this.friendDataAccess.GetFriendDataListSortPager("REQUEST", 0, this.pagerUtility.MaxListNumOnePage, FriendListController.FriendListSortType.LoginDesc);
            }
            catch (System.Exception e)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("フレンド承認待ちリストデータ取得エラー = " + e.Message);
                requestCount = 0;
            }
            SetUI(requestCount.ToString(), CommonConst.FRIEND_APPROVAL_REQUEST_MAX_NUM.ToString());

            //全承認ポップアップ処理
            int acceptNum = friendDataAccess.GetRelationshipDataCount("ACCEPT");
            UserDataRecord userDataRecord = userDataAccess.GetUserData();
            buttonAllBundle.objPopupInner.GetComponent<FriendRequestPopBundleControl>().SetUI(acceptNum.ToString(), userDataRecord.maxFriend.ToString(), requestCount.ToString());

            this.pagerUtility.SetCurrentPage(1);
            this.pagerUtility.Initialize(requestCount, true);
            // Each handler is removed before it is added, as MakeList runs again on each Show and
            // after accept-all or reject-all on this same pager.
            this.pagerUtility.OnLeftButtonClickedEvent -= this.OnClickPreviousPageButton;
            this.pagerUtility.OnRightButtonClickedEvent -= this.OnClickNextPageButton;
            this.pagerUtility.OnLeftButtonClickedEvent += this.OnClickPreviousPageButton;
            this.pagerUtility.OnRightButtonClickedEvent += this.OnClickNextPageButton;

            this.StartCoroutine(GenerateViewSync(relationShipDataRecordList));
            yield return null;
        }



        private IEnumerator GenerateViewSync(IEnumerable<RelationshipDataRecord> relationshipDataRecordList)
        {
            //==================
            //既存のリストアイテム非表示
            ArrayList list = new ArrayList();
            foreach (FriendRequestUserListPrefab cell in this.requestCellList.Where(v => !relationshipDataRecordList.Any(r => r.userId == v.UserId)))
            {
                list.Add(cell);
            }
            foreach (FriendRequestUserListPrefab prefab in list)
            {
                this.requestCellList.Remove(prefab);
                prefab.DestroySelf();
                yield return null;
            }
            //==================

            List<string> textureKeyList = new List<string>(); //重複キーを除くための一時Listオブジェクト
            List<int> unitMstIdList = relationshipDataRecordList.Select(v => v.unitMstId).ToList();
            List<UnitMstRecord> unitMstRecordList = unitMstAccess.GetUnitData(unitMstIdList.ToArray());

            foreach (UnitMstRecord unitMstRecord in unitMstRecordList)
            {
                string textureKey = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png";
                if (!textureKeyList.Contains(textureKey))
                {
                    TextureLoader textureLoader = null;
                    //スプライトキャッシュからスプライトを取得
                    RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteCache.TryGetAsset(textureKey, out textureLoader);
                    //CacheReaderListに保持しているTextureをListに格納しておく
                    textureKeyList.Add(textureKey);
                }
            }
            this.UnitIconTexture = new Dictionary<string, Texture2D>();
            foreach (TextureLoader textureLoader in RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteCache.CacheReaderList)
            {
                //キャッシュが保持しているTextureをディクショナリに格納
                this.UnitIconTexture.Add(textureLoader.AssetPath, textureLoader.Asset);
            }

            int i_1 = 0;
            using (var enumerator = relationshipDataRecordList.GetEnumerator())
            {
                if (enumerator.MoveNext() == false)
                {
                    //データが存在しない場合は何もしない
                }
                else
                {
                    do
                    {
                        RelationshipDataRecord relationship = enumerator.Current;
                        var cell = requestCellList.FirstOrDefault(v => v.UserId == relationship.userId);

                        if (cell)
                        {
                            this.update(cell, relationship, iNum);
                        }
                        else
                        {
                            this.create(relationship, i_1);
                        }
                        i_1++;
                        yield return null;
                    } while (enumerator.MoveNext());
                }
            }
            //==================
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

            yield return null;
        }

        public void create(RelationshipDataRecord model, int iNum)
        {
            //サムネの生成
            var accepted = Instantiate(objListPrefab);
            accepted.name = model.userId.ToString();
            var transform = accepted.transform;
            transform.SetParent(this.objGrid.transform, false);

            var listPrefab = accepted.GetComponent<FriendRequestUserListPrefab>();
            listPrefab.MakeIcon();
            listPrefab.StartAnim(iNum);
            listPrefab.userList = this;
            setRequestUI(listPrefab, model, iNum);
            requestCellList.Add(listPrefab);
        }

        public void update(FriendRequestUserListPrefab listPrefab, RelationshipDataRecord model, int iNum)
        {
            listPrefab.gameObject.name = model.userId.ToString();
            listPrefab.gameObject.SetActive(true);
            listPrefab.StartAnim(iNum);
            listPrefab.userList = this;
            setRequestUI(listPrefab, model, iNum);
        }

        public void setRequestUI(FriendRequestUserListPrefab listPrefab, RelationshipDataRecord model, int iNum)
        {
            listPrefab.SetUIUser(model.name, model.rank.ToString(), model.comment, TextUtilty.TimeDiffToString(model.lastLoginTime), RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(model.colosseumClassMstId));

            //model.unitMstIdをキーに先ほどのTextureの配列からTextureを引く
            UnitMstRecord unitMstRecord = unitMstAccess.GetDataByUnitMstId(model.unitMstId);
            Texture2D tex = this.UnitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png"];

            UnitIcon.UnitIconData data = new UnitIcon.UnitIconData();
            data.iLv = model.unitLevel;
            data.iStar = unitMstRecord.rarity;
            data.iStarMax = unitMstRecord.maxRarity;
            data.iElement = unitMstRecord.element;
            data.spriteUnit = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            listPrefab.SetUIIcon(data);
            listPrefab.SetNewIcon(model.viewFlag);
        }

        public void SetUI(string strFriendNum, string strFriendMax)
        {
            if (int.Parse(strFriendNum) == 0)
            {
                noDataTitle.SetActive(true);
                pagerUtility.SwitchPager(false);
                buttonAllBundle.GetComponent<Button>().interactable = false;
            }
            else
            {
                noDataTitle.SetActive(false);
                pagerUtility.SwitchPager(true);
                buttonAllBundle.GetComponent<Button>().interactable = true;
            }
            textFriendNum.text = strFriendNum;
            textFriendMax.text = strFriendMax;
        }

        private void OnClickNextPageButton(int firstIndex, int listNum)
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
            IEnumerable<RelationshipDataRecord> relationShipDataRecordList = this.friendDataAccess.GetFriendDataListSortPager("REQUEST", firstIndex, this.pagerUtility.MaxListNumOnePage, FriendListController.FriendListSortType.LoginDesc);
            this.StartCoroutine(GenerateViewSync(relationShipDataRecordList));
        }

        private void OnClickPreviousPageButton(int firstIndex, int listNum)
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
            IEnumerable<RelationshipDataRecord> relationShipDataRecordList = this.friendDataAccess.GetFriendDataListSortPager("REQUEST", firstIndex, this.pagerUtility.MaxListNumOnePage, FriendListController.FriendListSortType.LoginDesc);
            this.StartCoroutine(GenerateViewSync(relationShipDataRecordList));
        }

        public void OpenUserDetail(int userId, UnitIcon.UnitIconData data, Sprite spriteColosseumClass)
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);
            //ユーザーデータ取得
            //リクエストデータ
            UserDataReq userDataRequest = new UserDataReq
            {
                userId = userId,
            };

            //処理成功
            System.Action<UserDataRes> OnSuccessAction = (res) =>
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
                PopupInnerUserDetail popupInnerUserDetail;
                popupInnerUserDetail = this.popupButton.objPopupInner.GetComponent<FriendRequestUserDetail>().popupUserDetail;
                friendLogic.SetUserDetailUI(popupInnerUserDetail, res.userDataRecord, res.userUnitDataRecord, res.guildData, data, spriteColosseumClass);
                popupInnerUserDetail.UserId = userId;
                this.popupButton.PopupOpen();


                friendRequestPopRequestApproval.SetUI(res.userDataRecord.name);
                friendRequestPopRequestRejection.SetUI(res.userDataRecord.name);
                friendRequestPopRequestBlock.SetUI(res.userDataRecord.name);
            };

            //システムエラー
            System.Action<AppResErrorContainer> OnErrorAction = (AppResErrorContainer error) =>
            {

                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
            };

            UserService.GetUserDataNoSave(userDataRequest, OnSuccessAction, OnErrorAction);
        }

        public void ReMakeList()
        {

            var listNum = pagerUtility.GetCurrentPageListNum() - 1;

            requestCount = friendDataAccess.GetRelationshipDataCount("REQUEST");
            this.pagerUtility.Initialize(requestCount, false);

            if (pagerUtility.CurrentPage > 1 && listNum < 1)
            {
                this.pagerUtility.OnLeftButtonClicked();
            }
            else
            {
                this.OnClickNextPageButton(this.pagerUtility.GetFirstListIndex(this.pagerUtility.CurrentPage), this.pagerUtility.GetCurrentPageListNum());
            }
            SetUI(requestCount.ToString(), CommonConst.FRIEND_APPROVAL_REQUEST_MAX_NUM.ToString());
        }
    }
}
