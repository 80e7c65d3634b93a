/*
 * Runs the notice popup. It asks the NoticeRoot base for notice records, either the server list or
 * one notice by id, and both paths end in the same success callback. That callback loads each
 * distinct banner texture once, builds list items for the first pager page and wires the pager
 * buttons to reuse those items for later pages. The records, banner textures and new-id list from
 * the last load are kept in fields and shared by list creation, refresh and the new-flag check.
 * Closing plays the scale tween in reverse, and when it finishes it re-enables the button that
 * opened the popup and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using Lorroren.Common;
using System.Collections.Generic;
using Lorroren.ResourceManager;
using uTools;

namespace Ralvizo
{
    public class NoticePopupController : NoticeRoot
    {
        //NoticeListPrefab
        public GameObject NoticeListPrefab;
        public GameObject Content;
        public uTweenScale tweenScale;
        public NoticePopupView noticePopupView;
        public PagerUtility pagerUtility;
        /// <summary>
        /// Records from the most recent successful load; RefreshList reads it directly by position.
        /// </summary>
        private List<NoticeMstRecord> noticeMstRecordList = new List<NoticeMstRecord>();
        public GameObject searchLoading;

        /// <summary>
        /// Banner textures keyed by trimmed titleImage plus ".png"; filled in CreateNoticeList and
        /// looked up for every item that has an image.
        /// </summary>
        IDictionary<string, Texture2D> bannerTextureDic;
        /// <summary>
        /// Set only on the by-id path; passed to SetUI when items are first built, while
        /// RefreshList always passes false.
        /// </summary>
        private bool isOpenTextArea;

        /// <summary>
        /// Ids to flag as new; it is null after a by-id load, and then CheckIsNewOrOld reports
        /// every record as not new.
        /// </summary>
        private List<int> newNoticeMstIds = new List<int>();


        public void GetNewNoticeMstByUpdateTime()
        {
            GetNewNoticeMstByUpdateTime(GetNoticeMstListSuccess);
        }

        public void GetNoticeMstById(int noticeMstId)
        {
            // Set before the request so that CreateNoticeList sees it when the success callback
            // arrives; the pager is hidden until the list is built.
            isOpenTextArea = true;
            pagerUtility.SwitchPager(false);
            GetNoticeMstById(noticeMstId, GetNoticeMstListSuccess);
        }


        /// <summary>
        /// Success callback for both load paths. A null or empty result still opens the popup with
        /// the tween, but shows the no-data title instead of the list.
        /// </summary>
        private void GetNoticeMstListSuccess(List<NoticeMstRecord> noticeMstRecordList, List<int> newNoticeMstIds = null)
        {
            if (noticeMstRecordList != null && noticeMstRecordList.Count > 0)
            {
                noticePopupView.IsHaveList(true);
                SetNoticeMstListDataAndCreateList(noticeMstRecordList, newNoticeMstIds);
            }
            else
            {
                this.tweenScale.Play(PlayDirection.Forward);
                noticePopupView.IsHaveList(false);
            }
        }

        private void SetNoticeMstListDataAndCreateList(List<NoticeMstRecord> noticeMstRecordList, List<int> newNoticeMstIds = null)
        {

            this.noticeMstRecordList = noticeMstRecordList;
            this.newNoticeMstIds = newNoticeMstIds;
            // Runs as a coroutine because banner loading yields before the items can be built.
            this.StartCoroutine(CreateNoticeList());

        }

        private IEnumerator CreateNoticeList()
        {
            this.tweenScale.Play(PlayDirection.Forward);
            this.searchLoading.SetActive(true);

            List<string> bannerPaths = new List<string>();
            // Uses the same order as item creation below (sortOrder descending, then startDate
            // descending); blank titles are skipped and duplicates are requested once, e.g. "a "
            // and "a" both become "a.png".
            foreach (NoticeMstRecord record in this.noticeMstRecordList.OrderByDescending(elem => elem.sortOrder).ThenByDescending(elem => elem.startDate))
            {
                if (record.titleImage.Trim() != string.Empty && !bannerPaths.Contains(record.titleImage.Trim() + ".png"))
                {
                    bannerPaths.Add(record.titleImage.Trim() + ".png");
                }
            }
            // Disposing the loader at the end of the using block comes after DetachContents has
            // taken its textures.
            using (Lorroren.ResourceManager.TextureLoader loader = new Lorroren.ResourceManager.TextureLoader(bannerPaths))
            {
                yield return StartCoroutine(loader);
                bannerTextureDic = loader.DetachContents();

            }

            //every page list num
            int listNum = 0;
            // Only as many items as the first page shows are instantiated; later pages reuse these
            // same children through RefreshList.
            this.pagerUtility.Initialize(this.noticeMstRecordList.Count, true);
            listNum = pagerUtility.GetCurrentPageListNum();
            this.pagerUtility.OnLeftButtonClickedEvent += new PagerUtility.OnLeftButtonClickedDelegate(OnPagerLeftButtonClicked);
            this.pagerUtility.OnRightButtonClickedEvent += new PagerUtility.OnRightButtonClickedDelegate(OnPagerRightButtonClicked);

            int i = 0;
            foreach (NoticeMstRecord record in this.noticeMstRecordList.OrderByDescending(elem => elem.sortOrder).ThenByDescending(elem => elem.startDate))
            {
                i++;
                // Example: listNum 5 with 12 records creates five items and stops at the sixth.
                if (i > listNum)
                {
                    break;
                }
                GameObject notice_list_prefab = Instantiate(NoticeListPrefab);
                notice_list_prefab.transform.SetParent(Content.transform);
                // Scale and position are reset after parenting so that each item sits at the
                // content origin at unit scale.
                notice_list_prefab.transform.localScale = Vector2.one;
                notice_list_prefab.transform.localPosition = Vector3.zero;

                NoticeListController notice_list_con = notice_list_prefab.GetComponent<NoticeListController>();
                notice_list_con.noticePopupCon = this;
                notice_list_con.noticeMstRecord = record;
                Sprite banner = null;
                // A blank titleImage leaves banner null; otherwise the key was added to
                // bannerPaths above with the same trim and ".png".
                if (record.titleImage.Trim() != string.Empty)
                {
                    Texture2D banner_texture = bannerTextureDic[record.titleImage.Trim() + ".png"];
                    // The sprite covers the whole texture, with its pivot at the center.
                    banner = Sprite.Create(banner_texture, new Rect(0f, 0f, banner_texture.width, banner_texture.height), new Vector2(0.5f, 0.5f));
                }
                notice_list_con.SetUI(banner, CheckIsNewOrOld(record.noticeMstId),isOpenTextArea);

            }

            this.pagerUtility.SwitchPager(true);
            this.searchLoading.SetActive(false);
            // Scrolling is turned on only once items exist; NoticePopupView turns it off in its
            // Start.
            noticePopupView.SetScrollViewEnabled(true);
        }
        //OnCloseButton
        public void OnCloseButtonClicked()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);
            //other closelogic here.
            tweenScale.onFinished.AddListener(DoCloseLogic);
            tweenScale.Play(PlayDirection.Reverse);
        }
        //Do close logic:destory objects or close the panel.
        private void DoCloseLogic()
        {
            // staticNoticeButton is the static button reference held in NoticeRoot; its Button
            // component is enabled again here.
            if (staticNoticeButton != null)
            {
                staticNoticeButton.GetComponent<Button>().enabled = true;
                NoticeButtonController noticeButton = staticNoticeButton.GetComponent<NoticeButtonController>();
                // For the home button, the new-id state is cleared and the list is reloaded so the
                // button can show fresh new-notice state.
                if (noticeButton.buttonType == NoticeButtonController.ButtonType.homeButton)
                {
                    // Clear empties the shared static new-id list before the home button reloads
                    // its notice data.
                    this.Clear();
                    noticeButton.LoadNewNoticeMstList();
                }

            }
            Destroy(this.gameObject);
        }
        //OnLeftButton
        //这里需要小心，被delegate引用后回调函数的参数不能修改
        private void OnPagerLeftButtonClicked(int firstIndex, int listNum)
        {
            // Both pager directions hand the new page's first index and item count to RefreshList.
            RefreshList(firstIndex, listNum);
        }
        //OnRightButton
        private void OnPagerRightButtonClicked(int firstIndex, int listNum)
        {
            RefreshList(firstIndex, listNum);
        }



        //刷新
        private void RefreshList(int firstIndex, int listNum)
        {
            // Fills the existing children in order with records starting at firstIndex and hides
            // any child left over; e.g. 12 records, firstIndex 10 and 5 children gives records 10
            // and 11 to the first two children and hides the other three.
            int j = 0;

            foreach (Transform child in Content.transform)
            {
                if (firstIndex + j < noticeMstRecordList.Count)
                {
                    NoticeMstRecord record = noticeMstRecordList[firstIndex + j];
                    j++;

                    NoticeListController notice_list_con = child.GetComponent<NoticeListController>();
                    notice_list_con.noticeMstRecord = record;
                    Sprite banner = null;
                    if (record.titleImage.Trim() != string.Empty)
                    {
                        Texture2D banner_texture = bannerTextureDic[record.titleImage.Trim() + ".png"];
                        banner = Sprite.Create(banner_texture, new Rect(0f, 0f, banner_texture.width, banner_texture.height), new Vector2(0.5f, 0.5f));
                    }
                    notice_list_con.SetUI(banner, CheckIsNewOrOld(record.noticeMstId), false);
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }

            }
        }

        public override void DeleteNewNoticeMstId(int noticeMstId)
        {
            // Only forwards to the base, which removes the id from the shared static list.
            base.DeleteNewNoticeMstId(noticeMstId);
        }


        private bool CheckIsNewOrOld(int noticeMstId)
        {
            // Defaults to not new when the id list is null, as it is after a by-id load.
            bool isNew = false;
            if (newNoticeMstIds != null)
            {
                isNew = newNoticeMstIds.Contains(noticeMstId);
            }
            return isNew;

        }
    }

}
