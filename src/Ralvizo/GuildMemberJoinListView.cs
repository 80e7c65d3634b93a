/*
 * Builds the scrolling list of join applicants for a guild, using a recycled pool of row objects.
 * Initialize takes the model's received-request list, connects it to the scroll-loop logic,
 * scrolls to the top, and either fills the first pooled rows or shows the no-data title. Rows that
 * are recycled while scrolling are refilled through OnScrollUp and OnScrollDown without the
 * staggered entry. Clicking a row's unit icon loads unit detail resources, and OnSuccess then
 * opens the unit detail popup.
 */
using System;
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;
using Lorroren.Localize;
using uTools;
using UnityEngine.UI;
using System.Linq;
using LitJson;

namespace Ralvizo
{
    public class GuildMemberJoinListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject grid;
        [SerializeField]
        private GameObject listPrefab;
        [SerializeField]
        private ScrollRect scrollRect;
        [SerializeField]
        private ListScrollViewLoop scrolLoop;

        /// <summary>
        /// Public so the controller can hide it in Show before the list is built. Initialize shows
        /// it only when there are no applications.
        /// </summary>
        public GameObject NoDataTitle;

        private GuildModel guildModel;
        private List<GuildJoinRequestUserDataEntity> guildJoinRequestList = new List<GuildJoinRequestUserDataEntity>();
        private ScrollLoopLogic<GuildJoinRequestUserDataEntity> scrollLoopLogic = new ScrollLoopLogic<GuildJoinRequestUserDataEntity>();
        private IDictionary<string, UnityEngine.Texture2D> unitIconTexture;
        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        public void Initialize(GuildModel guildModel)
        {
            this.guildModel = guildModel;
            // The view keeps a reference to the model's list rather than a copy, so later changes
            // to that list are what the scroll logic sees.
            guildJoinRequestList = guildModel.ReceivedJoinRequestDataList;

            // Hidden first so that calling Initialize again after the last applicant is handled
            // still leaves the title in the correct state.
            NoDataTitle.SetActive(false);

            scrollLoopLogic.Initialize(listPrefab, scrolLoop, guildJoinRequestList);
            // Each Initialize call reassigns these handlers instead of adding to them, so
            // rebuilding the list does not stack duplicate calls.
            scrollLoopLogic.OnScrollUp = OnScrollUp;
            scrollLoopLogic.OnScrollDown = OnScrollDown;
            setScrollRect();

            // With zero applications no rows are filled and only the no-data title shows.
            if (guildJoinRequestList.Count >= 1)
            {
                createPrefab();
            }
            else
            {
                NoDataTitle.SetActive(true);
            }
        }

        /// <summary>
        /// プレハブ作成
        /// </summary>
        private void createPrefab()
        {
            int iNum = 0;

            var objList = scrolLoop.GetObjList();

            // Fills only as many rows as both the pool and the data allow. For example, with a
            // pool of 8 rows and 3 applicants, rows 0 to 2 get iNum 0, 1 and 2 for staggered
            // delays, and the rest stay untouched.
            for (int i = 0, len = objList.Count, lenData = guildJoinRequestList.Count; i < len && i < lenData; i++)
            {
                objList[i].SetActive(true);

                // Passing true resets each tween for the first fill.
                createUserData(objList[i], guildJoinRequestList[i], iNum, true);

                iNum++;
            }
        }

        /// <summary>
        /// ユーザーデータ作成
        /// </summary>
        private void createUserData(GameObject obj, GuildJoinRequestUserDataEntity userData, int iNum, bool reset)
        {
            var userView = obj.GetComponent<GuildMemberJoinPrefabView>();
            userView.Initialize(userData, iNum);
            // The tween starts before the icon is built or filled, so the row scales in while its
            // icon is being set up.
            userView.StartTween(reset);

            // MakeIcon creates the icon only on a row's first use, so recycled rows reuse it.
            // SetUIUnit needs that icon to exist.
            userView.MakeIcon();
            userView.SetUIUnit(userData);
            userView.OnClickIcon = ShowUnitDetail;

            obj.SetActive(true);
        }

        /// <summary>
        /// ScrollRectの位置を調整
        /// </summary>
        private void setScrollRect()
        {
            scrollRect.verticalNormalizedPosition = 1f;
        }

        /// <summary>
        /// ループリストスクロールアップ時に呼ばれるイベント
        /// </summary>
        public void OnScrollUp(GameObject obj, GuildJoinRequestUserDataEntity userData)
        {
            // Recycled rows get index 0 and no reset, so they appear without the top-down stagger.
            createUserData(obj, userData, 0, false);
        }

        /// <summary>
        /// ループリストスクロールダウン時に呼ばれるイベント
        /// </summary>
        public void OnScrollDown(GameObject obj, GuildJoinRequestUserDataEntity userData)
        {
            createUserData(obj, userData, 0, false);
        }

        /// <summary>
        /// 全ての子オブジェクトのスケールを0にする
        /// </summary>
        public void InitializeScale()
        {
            // Walks the children from last to first and sets each local scale to Vector2.zero.
            // That converts to a Vector3 with z = 0, so every row is hidden until its tween scales
            // it back up.
            for (int i = grid.transform.childCount - 1, len = grid.transform.childCount; i >= 0; i--)
            {
                grid.transform.GetChild(i).gameObject.transform.localScale = Vector2.zero;
            }
        }

        /// <summary>
        /// ユニット詳細を表示
        /// </summary>
        public void ShowUnitDetail(GameObject icon)
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);

            // The clicked GameObject must carry GuildMemberJoinPrefabView, because its
            // UserUnitData is what the detail popup shows.
            var view = icon.GetComponent<GuildMemberJoinPrefabView>();
            var unitIconButtonModel = new UnitIconButtonModel();
            unitIconButtonModel.Initialize(view.UserUnitData);

            // Loading is asynchronous. OnSuccess receives the model, display and layout passed
            // here and opens the popup.
            UnitDetailGetResource.Instance.StartLoadResource(unitIconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            var unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(unitDetailData);
        }
    }
}
