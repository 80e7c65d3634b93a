/*
 * Shows the paged list of users in "BLOCK" relationships, read from local friend data and sorted
 * by last login, newest first. MakeList counts the entries, reads the first page, sets the labels
 * and the pager, hooks the page buttons and starts GenerateViewSync. That coroutine loads the unit
 * icon textures of the page into UnitIconTexture before it fills pooled cells, because setBlackUI
 * reads them. Tapping a cell fetches the user from the server and opens a detail popup. Releasing
 * a block calls the server, and ReMakeList then reloads the current page. The loading indicator is
 * switched on at each entry point and off in GenerateViewSync or in the server callbacks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Lorroren.ResourceManager;
using UnityEngine.UI;

namespace Ralvizo
{
    public partial class FriendBlackList : MonoBehaviour
    {
        public GameObject objListPrefab;//リスト要素のプレハブ
        public GameObject objGrid;//リスト要素が入るグラビティオブジェクト
        public PopupButton popupButton;
        public Text textBlackListNum;
        public Text textBlackListMax;
        public FriendBlackListPopupRelease friendBlackListPopupRelease;
        public int iNum;
        public Sprite spriteUnit;//デフォルトのユニットアイコン
        public GameObject noDataTitle;

        /// <summary>
        /// ロードしたユニットアイコンのACでまとめて破棄させる用
        /// </summary>
        public IDictionary<string, Texture2D> UnitIconTexture;

        /// <summary>
        /// Cell pool that only grows. Cells are reused by index and surplus cells are hidden, not
        /// removed.
        /// </summary>
        private List<FriendBlackListPrefab> blackCellList = new List<FriendBlackListPrefab>();// 項目リスト格納用

        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        public PagerUtility pagerUtility;

        /// <summary>
        /// Total number of BLOCK relationships, refreshed by MakeList and ReMakeList. It is set to
        /// 0 if reading fails.
        /// </summary>
        private int blockCount;

        private FriendLogic _cFriendLogic;
        private FriendLogic friendLogic
        {
            get
            {
                // Created on first use and then reused.
                return _cFriendLogic ?? (_cFriendLogic = new FriendLogic());
            }
        }

        private FriendDataAccess _cFriendDataAccess;
        /// <summary>
        /// フレンド用sqlite使用クラス
        /// </summary>
        /// <value>The c friend data access.</value>
        private FriendDataAccess friendDataAccess
        {
            get
            {
                // Created on first use and then reused.
                return _cFriendDataAccess ?? (_cFriendDataAccess = new FriendDataAccess());
            }
        }


        /// <summary>
        /// フレンド画面初期化呼出し
        /// </summary>
        /// <returns>The list.</returns>
        public IEnumerator MakeList()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            IEnumerable<RelationshipDataRecord> relationShipDataRecordList = null;
            // On any read error the count becomes 0 and the list stays null. GenerateViewSync then
            // builds no rows and hides all cells, and SetUI shows the no-data title.
            try
            {
                blockCount = friendDataAccess.GetRelationshipDataCount("BLOCK");
                
                // Reads the first page: index 0 and at most MaxListNumOnePage rows.
                relationShipDataRecordList = friendDataAccess.GetFriendDataListSortPager(
                    "BLOCK",
                        0, //FirstIndex
                        pagerUtility.MaxListNumOnePage, 
                        FriendListController.FriendListSortType.LoginDesc);
            }
            catch (Exception e)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("ブラックリストデータ取得エラー = " + e.Message);
                blockCount = 0;
            }

            SetUI(blockCount.ToString(), CommonConst.FRIEND_BLACK_MAX_NUM.ToString());

            // The pager is set back to page 1 before it is initialized with the new total.
            pagerUtility.SetCurrentPage(1);
            pagerUtility.Initialize(blockCount, true);

            // Each handler is removed before it is added, so calling MakeList again still runs one
            // page load per click.
            pagerUtility.OnLeftButtonClickedEvent -= OnClickPreviousPageButton;
            pagerUtility.OnRightButtonClickedEvent -= OnClickNextPageButton;
            pagerUtility.OnLeftButtonClickedEvent += OnClickPreviousPageButton;
            pagerUtility.OnRightButtonClickedEvent += OnClickNextPageButton;

            // This is not yielded on, so the single yield below lets MakeList finish before the
            // rows and icons are ready.
            StartCoroutine(GenerateViewSync(relationShipDataRecordList));

            yield return null;
        }

        /// <summary>
        /// Loads the unit icons of the page first (setBlackUI reads them), then reuses the kept
        /// cells in order, creates cells for the rest and hides the surplus.
        /// </summary>
        private IEnumerator GenerateViewSync(IEnumerable<RelationshipDataRecord> relationshipDataRecordList)
        {
            // The results are copied into a list so they can be enumerated twice and indexed. A
            // null input becomes an empty page.
            List<RelationshipDataRecord> records = new List<RelationshipDataRecord>();
            if (relationshipDataRecordList != null)
            {
                records.AddRange(relationshipDataRecordList);
            }

            List<string> imageFilePaths = new List<string>();
            foreach (RelationshipDataRecord record in records)
            {
                // This key format must match the lookup in setBlackUI exactly.
                string path = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + this.unitMstAccess.GetDataByUnitMstId(record.unitMstId).image + ".png";
                // Removes duplicate paths. For example, three users with unit images A, B and A
                // give two paths to load.
                if (!imageFilePaths.Contains(path))
                {
                    imageFilePaths.Add(path);
                }
            }
            // UnitIconTexture is replaced with this page's set before any cell is filled.
            using (var loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);
                UnitIconTexture = loader.DetachContents();
            }

            // Reuses pooled cells first and then creates new ones. For example, with 5 pooled
            // cells a page of 3 updates cells 0 to 2 and hides cells 3 and 4, while a page of 7
            // updates cells 0 to 4 and creates 2 more.
            for (int i = 0; i < records.Count; i++)
            {
                if (i < blackCellList.Count)
                {
                    update(blackCellList[i], records[i], i);
                }
                else
                {
                    create(records[i], i);
                }
            }
            for (int i = records.Count; i < blackCellList.Count; i++)
            {
                blackCellList[i].gameObject.SetActive(false);
            }

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
        }

        /// <summary>
        /// リスト要素生成
        /// </summary>
        /// <param name="model">Model.</param>
        /// <param name="iNum">I number.</param>
        public void create(RelationshipDataRecord model, int iNum)
        {
            // create runs only when i equals the pool size, so the cell it adds lands at index i.
            GameObject objList = Instantiate(objListPrefab);//リスト要素生成
            objList.name = model.userId.ToString();
            var transform = objList.transform;
            // Passing false keeps the prefab's local layout instead of keeping its world position.
            transform.SetParent(objGrid.transform, false);
            FriendBlackListPrefab listPrefab = objList.GetComponent<FriendBlackListPrefab>();
            // MakeIcon runs only when a cell is first created; update skips it.
            listPrefab.MakeIcon();//動的アニメーション関連処理
            listPrefab.StartAnim(iNum);//要素の登場アニメーション
            listPrefab.userList = this;
            setBlackUI(listPrefab, model, iNum);
            blackCellList.Add(listPrefab);//リストリテラルへ追加
        }

        /// <summary>
        /// 生成済みのリストから取得して使い回す
        /// </summary>
        /// <param name="listPrefab">List prefab.</param>
        /// <param name="model">Model.</param>
        /// <param name="iNum">I number.</param>
        public void update(FriendBlackListPrefab listPrefab, RelationshipDataRecord model, int iNum)
        {
            listPrefab.gameObject.name = model.userId.ToString();
            // The cell is reactivated because an earlier, shorter page may have hidden it.
            listPrefab.gameObject.SetActive(true);
            listPrefab.StartAnim(iNum);//要素の登場アニメーション
            listPrefab.userList = this;
            setBlackUI(listPrefab, model, iNum);
        }

        /// <summary>
        /// ブラックリスト内容設定
        /// </summary>
        /// <param name="listPrefab">List prefab.</param>
        /// <param name="model">Model.</param>
        /// <param name="iNum">I number.</param>
        public void setBlackUI(FriendBlackListPrefab listPrefab, RelationshipDataRecord model, int iNum)
        {
            listPrefab.SetUIUser(model.name,  //ユーザ名
                model.rank.ToString(),  //ランク
                model.comment,  //コメント
                TextUtilty.TimeDiffToString(model.lastLoginTime),   //最終ログイン
                RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(model.colosseumClassMstId)   //コロシアムクラス
                );

            //現在の ユニットアイコン（ユニット画像?）を取得（UnitIconTextureには存在するレコードから取ってこないとKeyNotFound）
            UnitMstRecord unitMstData = this.unitMstAccess.GetDataByUnitMstId(model.unitMstId);
            // The key is rebuilt in the same way as in GenerateViewSync.
            Texture2D data = UnitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstData.image + ".png"];
            UnitIcon.UnitIconData eData = new UnitIcon.UnitIconData();
            eData.iLv = model.unitLevel;
            eData.iStar = unitMstData.rarity;
            eData.iStarMax = unitMstData.maxRarity;
            eData.iElement = unitMstData.element;
            // Creates a new sprite covering the whole texture with its pivot at the bottom-left,
            // once per row fill.
            eData.spriteUnit = Sprite.Create(data, new Rect(0, 0, data.width, data.height), Vector2.zero);
            listPrefab.SetUIIcon(eData);
            listPrefab.SetNewIcon(model.viewFlag);

            Button button = listPrefab.GetComponent<Button>();
            // Cells are reused, so old handlers are removed. Otherwise a tap would also open the
            // user who was shown in this cell before.
            button.onClick.RemoveAllListeners();
            // The closure captures this row's model and eData, so each tap opens the user shown at
            // the time the cell was filled.
            button.onClick.AddListener(() => { OpenUserDetail(model.userId, eData, RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(model.colosseumClassMstId)); });
        }

        /// <summary>
        /// 表示要素のリスト取得
        /// </summary>
        /// <param name="firstIndex">First index.</param>
        /// <param name="listNum">List number.</param>
        private void OnClickNextPageButton( int firstIndex, int listNum  )
        {
            PopupManager loading_manager = RalvizoSingletonMonoBehaviour<PopupManager>.Instance;
            loading_manager.SetActiveLoading(true);

            // Reads MaxListNumOnePage rows starting at firstIndex. The loading indicator is turned
            // off at the end of GenerateViewSync.
            IEnumerable<RelationshipDataRecord> relationshipDataRecordList = friendDataAccess.GetFriendDataListSortPager(
                "BLOCK",
           firstIndex,
                pagerUtility.MaxListNumOnePage,
                FriendListController.FriendListSortType.LoginDesc);
            StartCoroutine(GenerateViewSync(relationshipDataRecordList));
        }

        /// <summary>
        /// 表示要素のリスト取得
        /// </summary>
        /// <param name="firstIndex">First index.</param>
        /// <param name="listNum">List number.</param>
        private void OnClickPreviousPageButton( int firstIndex, int listNum  )
        {
            PopupManager loading_manager = RalvizoSingletonMonoBehaviour<PopupManager>.Instance;
            loading_manager.SetActiveLoading(true);

            // This uses the same query as the next-page handler. Only the firstIndex supplied by
            // the pager differs.
            IEnumerable<RelationshipDataRecord> relationshipDataRecordList = friendDataAccess.GetFriendDataListSortPager(
                "BLOCK",
                firstIndex,
                pagerUtility.MaxListNumOnePage,
                FriendListController.FriendListSortType.LoginDesc);
            StartCoroutine(GenerateViewSync(relationshipDataRecordList));
        }

        /// <summary>
        /// ブラックリスト画面設定
        /// </summary>
        /// <param name="strBlackListNum">String black list number.</param>
        /// <param name="strBlackListMax">String black list max.</param>
        public void SetUI(string strBlackListNum, string strBlackListMax)
        {
            // The count arrives as text and is parsed back. A zero count hides the pager and shows
            // the no-data title.
            if (int.Parse(strBlackListNum) == 0)
            {
                noDataTitle.SetActive(true);
                pagerUtility.SwitchPager(false);
            }
            else
            {
                noDataTitle.SetActive(false);
                pagerUtility.SwitchPager(true);
            }

            textBlackListNum.text = strBlackListNum;
            textBlackListMax.text = strBlackListMax;
        }//SetUI

        /// <summary>
        /// 他プレイヤー詳細画面
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="data">Data.</param>
        public void OpenUserDetail(int userId, UnitIcon.UnitIconData data, Sprite spriteColosseumClass)
        {
            // Both callbacks turn the loading indicator off. On error nothing else happens.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            UserDataReq req = new UserDataReq
            {
                userId = userId
            };

            Action<UserDataRes> successCallback = res =>
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);

                // The detail view is the one held by the FriendBlackListPopupUserDetail component
                // on the popup's current inner object.
                PopupInnerUserDetail popupInnerUserDetail = popupButton.objPopupInner.GetComponent<FriendBlackListPopupUserDetail>().popupUserDetail;
                friendLogic.SetUserDetailUI(popupInnerUserDetail, res.userDataRecord, res.userUnitDataRecord, res.guildData, data, spriteColosseumClass);
                popupInnerUserDetail.UserId = userId; 
                popupButton.PopupOpen();
                // The release popup's text is set to the fetched user's name.
                this.friendBlackListPopupRelease.SetUIText(res.userDataRecord.name); 
            };
            Action<AppResErrorContainer> errorCallback = error =>
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            };
            UserService.GetUserDataNoSave(req, successCallback, errorCallback);
        }//OpenUserDetail

        /// <summary>
        /// <description>フレンドブラックリスト解除処理 </description>
        /// </summary>
        /// <param name="userId">User identifier.</param>
        public void OnClickSetRelationshipRejectButton(int userId, PopupButton popupButton)
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            // This sets the inner object on the popupButton parameter, not on the field of the
            // same name. GameObject.Find returns only an active object with that name.
            popupButton.objPopupInner = GameObject.Find("BlackReleaseConfirmation");//フレンド画面呼出し

            RelationshipUpdateReq req = new RelationshipUpdateReq
            {
                targetUserId = userId
            };

            Action<RelationshipUpdateRes> successCallback = res =>
            {
                // If the server reports no result, its message is shown in an error popup and the
                // list is left as it was.
                if (res.result)
                {
                    popupButton.PopupOpen();
                    this.ReMakeList();
                }
                else
                {
                    popupButton.ErrorPopupOpen(res.message, "エラー",
                        PopupError.EnumButtonPatern.OK,
                        null, null);
                }
                // Runs on both branches, after the popup and the list reload have been started.
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            };
            Action<AppResErrorContainer> errorCallback = error =>
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            };
            FriendService.SetRelationshipDataReject(req, successCallback, errorCallback);
        }

        /// <summary>
        /// リストをRE呼出し
        /// </summary>
        public void ReMakeList()
        {
            // Reads the row count of the current page before the pager is re-initialized with the
            // new total. Subtracting 1 gives the rows expected after the released user is removed.
            int iCurrentListNum = pagerUtility.GetCurrentPageListNum() - 1;
            blockCount = friendDataAccess.GetRelationshipDataCount("BLOCK");
            pagerUtility.Initialize(blockCount, false);
            // When a page past the first would become empty, the pager moves back one page. For
            // example, page 3 holding 1 row gives 0, so the pager steps to page 2. Page 1 is
            // reloaded even when it becomes empty.
            if (pagerUtility.CurrentPage > 1 && iCurrentListNum < 1)
            {
                pagerUtility.OnLeftButtonClicked();
            }
            else
            {
                // Reloads the current page from its first index through the same handler the
                // next-page button uses.
                OnClickNextPageButton(pagerUtility.GetFirstListIndex(pagerUtility.CurrentPage), pagerUtility.GetCurrentPageListNum());
            }
            SetUI(blockCount.ToString(), CommonConst.FRIEND_BLACK_MAX_NUM.ToString());
        }
    }
}
