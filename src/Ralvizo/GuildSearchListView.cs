/*
 * Builds the guild list on the search screen from a GuildModel. Initialize chooses which section
 * headers are visible and whether search results or recommended guilds feed the list, then sets up
 * the pager and builds the first page. Rows are GuildSearchListPrefabView instances kept in
 * guildRecommendedList and reused across pages. GenerateGuildViewSync hides them all, rebinds or
 * creates one row per entry on the page, and turns off the loading indicators. The controller
 * calls SetGuildListNotActive, SearchResults and PagerInitialize directly after an empty search.
 */
using Lorroren.Localize;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class GuildSearchListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject grid;

        [SerializeField]
        private GameObject guildSearchListPrefab;

        [SerializeField]
        private GameObject recommendedGuild;

        [SerializeField]
        private GameObject noRecommendedGuild;

        [SerializeField]
        private GameObject applyingGuild;

        [SerializeField]
        private GameObject searchResults;

        [SerializeField]
        private PagerUtility pagerUtility;

        [SerializeField]
        private GameObject searchLoading;

        /// <summary>
        /// Pool of every row created so far. It only grows; rows not needed on the current page are
        /// hidden, not destroyed.
        /// </summary>
        private List<GuildSearchListPrefabView> guildRecommendedList = new List<GuildSearchListPrefabView>();

        private GuildModel guildModel;

        /// <summary>
        /// Source for paging, set to either the recommended list or the search list when that list
        /// is non-empty.
        /// </summary>
        private IEnumerable<GuildDataEntity> guildDataEntityList;

        public GameObject NoDataTitle;

        public void Initialize(GuildModel model)
        {
            this.guildModel = model;

            // The no-recommendation panel shows only when there is neither a recommended guild nor
            // a pending request.
            if (!model.ExistsRecommendGuild && !model.ExistsJoinRequestDatad)
            {
                noRecommendedGuild.SetActive(true);
            }
            else
            {
                noRecommendedGuild.SetActive(false);
            }
           
            if (model.ExistsRecommendGuild)
            {
                applyingGuild.SetActive(false);
                recommendedGuild.SetActive(true);
            } 
            
            // Runs after the recommended check, so a pending request wins: the applying section
            // shows and the recommended one is hidden even when recommendations exist.
            if (model.ExistsJoinRequestDatad)
            {
                applyingGuild.SetActive(true);
                recommendedGuild.SetActive(false);
            }
            else
            {
                applyingGuild.SetActive(false);
            }

            // Search data takes over from recommendations: both recommendation panels are hidden,
            // and the search header shows only when no request is pending.
            if (model.ExistsSearchGuildDataList)
            {
                searchGuildDataListSetPager();
                recommendedGuild.SetActive(false);
                noRecommendedGuild.SetActive(false);

                if (model.ExistsJoinRequestDatad)
                {
                    searchResults.SetActive(false);
                }
                else
                {
                    searchResults.SetActive(true);
                }
            }
            else
            {
                recommendGuildDataListSetPager();
                searchResults.SetActive(false);
            }
        }

        /// <summary>
        /// おすすめギルドのページャー設定
        /// </summary>
        private void recommendGuildDataListSetPager()
        {
            // An empty list resets the pager to page 1 with zero items, hides the pager and turns
            // off the loading indicator, and builds no rows.
            if (guildModel.RecommendGuildDataList.Count == 0)
            {
                NoDataTitle.SetActive(true);
                pagerUtility.SetCurrentPage(1);
                pagerUtility.Initialize(0, true);
                pagerUtility.SwitchPager(false);
                searchLoading.SetActive(false);
            }
            else
            {
                NoDataTitle.SetActive(false);
                pagerUtility.SetCurrentPage(1);
                pagerUtility.Initialize(guildModel.RecommendGuildDataList.Count(), true);
                guildDataEntityList = guildModel.RecommendGuildDataList;
                pagerUtility.OnLeftButtonClickedEvent += OnClickPreviousPageButton;
                pagerUtility.OnRightButtonClickedEvent += OnClickNextPageButton;
                pagerUtility.SwitchPager(true);
                // The first page starts at item 0 and holds at most MaxListNumOnePage entries.
                StartCoroutine(GenerateGuildViewSync(getGuildDataListPager(0, pagerUtility.MaxListNumOnePage)));
            }
        }

        /// <summary>
        /// 検索したギルドデータのページャー設定
        /// </summary>
        private void searchGuildDataListSetPager()
        {
            if (guildModel.SearchGuildDataList.Count == 0)
            {
                NoDataTitle.SetActive(true);
                pagerUtility.SetCurrentPage(1);
                pagerUtility.Initialize(0, true);
                pagerUtility.SwitchPager(false);
                searchLoading.SetActive(false);
            }
            else
            {
                NoDataTitle.SetActive(false);
                pagerUtility.SetCurrentPage(1);
                pagerUtility.Initialize(guildModel.SearchGuildDataList.Count(), true);
                guildDataEntityList = guildModel.SearchGuildDataList;
                pagerUtility.OnLeftButtonClickedEvent += OnClickPreviousPageButton;
                pagerUtility.OnRightButtonClickedEvent += OnClickNextPageButton;
                pagerUtility.SwitchPager(true);
                StartCoroutine(GenerateGuildViewSync(getGuildDataListPager(0, pagerUtility.MaxListNumOnePage)));
            }
        }
        
        /// <summary>
        /// 表示切り替え時に、guildDataEntityListで指定した件数に応じてListパネルを生成する
        /// </summary>
        private System.Collections.IEnumerator GenerateGuildViewSync(IEnumerable<GuildDataEntity> guildDataEntityList)
        {
            // All rows are hidden first, so rows beyond this page's count stay hidden. For
            // example, with 10 pooled rows and a last page of 4 entries, rows 0 to 3 are rebound
            // and rows 4 to 9 stay off.
            SetGuildListNotActive();
            int iNum = 0;
            foreach (var guildData in guildDataEntityList)
            {
                // Reuses the pooled row at this index when one exists, and instantiates only the
                // missing rows.
                if (guildRecommendedList.Count > iNum)
                {
                    var listPrefab = guildRecommendedList[iNum];
                    update(listPrefab, guildData, iNum);
                }
                else
                {
                    create(guildData, iNum);
                }
                iNum++;
            }
            // Every row is built before the single yield, so the loading indicators go off once
            // the page is complete.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
            searchLoading.SetActive(false);
            yield return null;
        }

        private void create(GuildDataEntity guildData, int iNum)
        {
            GameObject createObj = GameObject.Instantiate(guildSearchListPrefab);
            Transform transform = createObj.transform;
            // Passing false keeps the prefab's local layout under grid instead of preserving its
            // world position.
            transform.SetParent(grid.transform, false);
            GuildSearchListPrefabView listPrefab = createObj.GetComponent<GuildSearchListPrefabView>();
            listPrefab.SetGuildData(guildData);
            listPrefab.StartAnim(iNum);
            guildRecommendedList.Add(listPrefab);
        }

        //リストを再利用する
        private void update(GuildSearchListPrefabView listPrefab, GuildDataEntity guildData, int iNum)
        {
            listPrefab.gameObject.SetActive(true);
            listPrefab.SetGuildData(guildData);
            listPrefab.StartAnim(iNum);
        }

        /// <summary>
        /// ギルドデータ内から表示するパネル数分のデータを取得する
        /// </summary>
        private IEnumerable<GuildDataEntity> getGuildDataListPager(int startPageIndex, int perPageNum)
        {
            // The first argument is an item offset, not a page number. For example, a first index
            // of 20 with 10 per page gives items 20 to 29, and the last page can be shorter.
            return guildDataEntityList.Skip(startPageIndex).Take(perPageNum);
        }

        /// <summary>
        /// リスト内容を空にする
        /// </summary>
        public void SetGuildListNotActive()
        {
            foreach(GuildSearchListPrefabView listPrefab in guildRecommendedList)
            {
                listPrefab.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 検索した場合
        /// 申請済みギルドがある場合は、非表示
        /// </summary>
        public void SearchResults()
        {
            // Same header rule as Initialize: a pending request hides the search header.
            if (guildModel.ExistsJoinRequestDatad)
            {
                searchResults.SetActive(false);
            }
            else
            {
                searchResults.SetActive(true);
            }

            recommendedGuild.SetActive(false);
            noRecommendedGuild.SetActive(false);
        }

        /// <summary>
        /// 次のページボタンをクリックした時の挙動
        /// </summary>
        private void OnClickNextPageButton(int firstIndex, int listNum)
        {
            // Shows the loading indicator that GenerateGuildViewSync turns off once the page is
            // built.
            searchLoading.SetActive(true);
            StartCoroutine(GenerateGuildViewSync(getGuildDataListPager(firstIndex, pagerUtility.MaxListNumOnePage)));
        }

        /// <summary>
        /// 一つ前のページボタンをクリックした時の挙動
        /// </summary>
        private void OnClickPreviousPageButton(int firstIndex, int listNum)
        {
            searchLoading.SetActive(true);
            StartCoroutine(GenerateGuildViewSync(getGuildDataListPager(firstIndex, pagerUtility.MaxListNumOnePage)));
        }

        /// <summary>
        /// ページャー初期化
        /// </summary>
        public void PagerInitialize()
        {
            // Sets the pager to zero items and hides it; the controller calls this after a search
            // with no results.
            pagerUtility.Initialize(0, true);
            pagerUtility.SwitchPager(false);
        }
    }
}
