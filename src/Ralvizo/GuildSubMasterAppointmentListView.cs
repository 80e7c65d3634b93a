/*
 * Builds the scrollable member list for the sub-master page from the guild's OtherUserDataList.
 * Initialize hands the prefab, loop view and list to scrollLoopLogic, registers the scroll
 * callbacks and scrolls to the top. It then either fills the pooled rows or shows the no-data
 * title. Every row, whether from the first fill or recycled on scroll, goes through
 * createUserData. That method sets up a GuildSubMemberAppointmentPrefabView and makes its icon
 * click open the unit detail popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo
{
    using UnityEngine.UI;

    public class GuildSubMasterAppointmentListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject grid;

        [SerializeField]
        private GameObject listPrefab;

        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private ListScrollViewLoop scrolLoop;

        public GameObject NoDataTitle;
        private GuildModel guildModel;
        private List<GuildUserDataEntity> guildMemberList = new List<GuildUserDataEntity>();

        private IDictionary<string, Texture2D> unitIconTexture;
        private ScrollLoopLogic<GuildUserDataEntity> scrollLoopLogic = new ScrollLoopLogic<GuildUserDataEntity>();
        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        public void Initialize(GuildModel guildModel)
        {
            this.guildModel = guildModel;
            // guildMemberList refers to the model's own list object.
            guildMemberList = guildModel.MyGuildData.OtherUserDataList;
            NoDataTitle.SetActive(false);
            scrollLoopLogic.Initialize(listPrefab, scrolLoop, guildMemberList);
            scrollLoopLogic.OnScrollUp = OnScrollUp;
            scrollLoopLogic.OnScrollDown = OnScrollDown;
            setScrollRect();
            // An empty list leaves the pooled rows untouched and shows the no-data title instead.
            if (guildMemberList.Count >= 1)
            {
                createPrefab();
            }
            else
            {
                NoDataTitle.SetActive(true);
            }
        }

        /// <summary>
        /// プレイヤー情報のプレハブを作る
        /// </summary>
        private void createPrefab()
        {
            int index = 0;
            var logicsPool = scrolLoop.GetObjList();
            // Fills at most as many rows as both the pool and the list allow. For example, a pool
            // of 8 with 3 members activates 3 rows with indices 0 to 2, and each index becomes
            // that row's tween delay multiplier.
            for (var iRoop = 0; iRoop < logicsPool.Count && iRoop < guildMemberList.Count; ++iRoop)
            {
                logicsPool[iRoop].SetActive(true);
                // reset true makes each first-fill row restart its scale tween from the beginning.
                createUserData(logicsPool[iRoop], guildMemberList[iRoop], index, true);
                index++;
            }
        }

        /// <summary>
        /// プレイヤー情報生成
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="memberData"></param>
        /// <param name="iNum"></param>
        /// <param name="reset"></param>
        private void createUserData(GameObject obj, GuildUserDataEntity memberData, int iNum, bool reset)
        {
            var view = obj.GetComponent<GuildSubMemberAppointmentPrefabView>();
            view.Initialize(memberData, iNum);
            view.StartTween(reset);
            // MakeIcon comes before SetUIUnit because SetUIUnit writes into the icon MakeIcon
            // creates. Initialize comes before StartTween so the tween delay and start scale are
            // set first.
            view.MakeIcon();
            view.SetUIUnit(memberData);
            // The handler is assigned on each call, so a recycled row's handler is replaced rather
            // than added to.
            view.OnClickIcon = ShowUnitDetail;
            obj.SetActive(true);
        }

        /// <summary>
        /// リストを１番上に設置
        /// </summary>
        private void setScrollRect()
        {
            scrollRect.verticalNormalizedPosition = 1;
        }

        //リストをめくって生成
        public void OnScrollUp(GameObject obj, GuildUserDataEntity memberData)
        {
            // Recycled rows get index 0, which means no staggered delay, and reset false, which
            // skips ResetBegin.
            createUserData(obj, memberData, 0, false);
        }
        //リストをめくって生成
        public void OnScrollDown(GameObject obj, GuildUserDataEntity memberData)
        {
            createUserData(obj, memberData, 0, false);
        }

        /// <summary>
        /// アニメーション挙動初期化
        /// </summary>
        public void InitializeScale()
        {
            // Sets every child of the grid to zero scale, including pooled rows that were never
            // filled.
            for (var i = grid.transform.childCount - 1; i >= 0; i--)
            {
                grid.transform.GetChild(i).gameObject.transform.localScale = Vector2.zero;
            }
        }

        /// <summary>
        /// ユニットアイコン詳細
        /// </summary>
        public void ShowUnitDetail(GameObject icon)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);

            var view = icon.GetComponent<GuildSubMemberAppointmentPrefabView>();

            UnitIconButtonModel iconButtonModel = new UnitIconButtonModel();

            iconButtonModel.Initialize(view.UserUnitData);

            // OnSuccess is called back with the loaded model, display and layout, and it opens the
            // unit detail popup.
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(iconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccess);
        }

        /// <summary>
        /// 成功時
        /// </summary>
        /// <param name="res"></param>
        /// <param name="desplay"></param>
        /// <param name="layoutType"></param>
        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            PopupUnitDetail.UnitDetailData dat = UnitLogic.GetUnitDetailData(res, desplay, layoutType);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(dat);
        }
    }
}
