/*
 * Fills the guild detail popup from a GuildDataEntity. Initialize clears the grid's children and
 * writes the guild's name, win total, localized description, member count, capacity and join type
 * into the text fields. It then hands the member list to ScrollLoopLogic along with this view's
 * scroll callbacks. Rows already pooled in the loop scroll view are bound to the first members,
 * and rows recycled while scrolling are rebound through the same createGuildMemberData path.
 * Tapping a member icon loads unit-detail resources and, on success, opens the unit detail popup
 * through PopupManager.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.Localize;
    using static Ralvizo.Sound;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 検索結果ポップアップ画面View
    /// </summary>
    public class GuildDetailPopupView : BaseGuildView
    {
        //ギルド名
        [SerializeField]
        private Text guildName = null;

        //ギルド累計総数
        [SerializeField]
        private Text guildTotalWinNum = null;

        //参加タイプ
        [SerializeField]
        private Text guildApprovalType = null;

        //ギルド紹介
        [SerializeField]
        private Text guildDescription = null;

        //現在のギルドメンバー数
        [SerializeField]
        private Text guildMember = null;

        //ギルドメンバー上限数
        [SerializeField]
        private Text guildMemberMax = null;

        //リスト表示グリッド
        [SerializeField]
        private GameObject grid = null;

        //リストの表示物
        [SerializeField]
        private GameObject listPrefab = null;

        //スクロールレクト
        [SerializeField]
        private ScrollRect scrollRect = null;

        //スクロール要素
        [SerializeField]
        private ListScrollViewLoop scrolLoop = null;

        //ギルド情報
        private GuildDataEntity guildData;

        //リストに表示するギルドメンバー
        private List<GuildUserDataEntity> guildUserDataList;

        //キャラアイコンのTexutureIDリスト
        private IDictionary<string, Texture2D> UnitIconTexture;

        /// <summary>
        /// A single instance is reused across Initialize calls; its scroll callbacks are reassigned
        /// each time.
        /// </summary>
        private ScrollLoopLogic<GuildUserDataEntity> scrollLoopLogic = new ScrollLoopLogic<GuildUserDataEntity>();

        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="guildData"></param>
        public void Initialize(GuildDataEntity guildData)
        {
            //グリッドのオブジェクトをリセット
            var dynamicObjTrans = grid.transform;

            // Children are removed from the last index down so each remaining index stays valid;
            // for example, with three children i runs 2, 1, 0.
            var childCountSub = grid.transform.childCount - 1;
            var childCount = grid.transform.childCount;

            // 子を削除 1度に複数を削除するとおかしくなる
            for (var i = childCountSub; i >= 0; i--)
            {
                // DestroyImmediate detaches the child at once, so the next lower index still
                // points at an existing child.
                DestroyImmediate(dynamicObjTrans.transform.GetChild(i).gameObject);
            }

            // ギルドの情報
            this.guildData = guildData;
            // ギルドのメンバー情報
            guildUserDataList = guildData.GuildUserDataList;

            // ギルドの情報を表示
            setGuildData();

            // リストの表示をセット
            scrollLoopLogic.Initialize(listPrefab, scrolLoop, guildUserDataList);
            // 上スクロールのイベント監視の追加
            scrollLoopLogic.OnScrollUp = OnScrollUp;
            // 下スクロールのイベント監視の追加
            scrollLoopLogic.OnScrollDown = OnScrollDown;

            // 人数が1人以上ならリストを表示
            if (guildUserDataList.Count >= 1)
            {
                // With no members the method returns without binding rows, but the scroll logic
                // has still been initialized with the empty list.
                createPrefab();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// ギルドの情報を表示
        /// </summary>
        private void setGuildData()
        {
            // ギルドネーム
            guildName.text = guildData.GuildName;
            // ギルドの累計総数
            guildTotalWinNum.text = guildData.TotalWinCount.ToString();
            // 紹介文
            guildDescription.text = T.Get().GetString(guildData.GuildDescription);
            // 現在のギルドメンバー数
            guildMember.text = guildData.GuildUserDataList.Count().ToString();
            // ギルドメンバー上限数
            guildMemberMax.text = guildData.MaxMember.ToString();
            // 参加形態
            setApplyJoin();
        }

        /// <summary>
        /// 参加形態の表示文字列をセット
        /// </summary>
        private void setApplyJoin()
        {
            // Every type except Approval shows the open-join label; only Approval shows the
            // approval-required label. Both strings are keys passed to the localizer.
            if (guildData.GuildApprovalType != GuildCode.ApprovalType.Approval)
            {
                guildApprovalType.text = T.Get().GetString("誰でも参加");
            }
            else
            {
                guildApprovalType.text = T.Get().GetString("承認が必要");
            }
        }

        #region リストスクロール用のメソッド

        /// <summary>
        /// リストに既存のPrefabによる表示表示
        /// </summary>
        private void createPrefab()
        {
            // Binds min(pool size, member count) rows; for example, with 8 pooled rows and 3
            // members, rows 0 to 2 are activated and bound and the other five are left untouched.
            var objList = scrolLoop.GetObjList();
            var objListCount = objList.Count;
            var guildUserDataListCount = guildUserDataList.Count;

            for (var loopIndex = 0; loopIndex < objListCount && loopIndex < guildUserDataListCount; loopIndex++)
            {
                objList[loopIndex].SetActive(true);
                createGuildMemberData(objList[loopIndex], guildUserDataList[loopIndex]);
            }
        }

        /// <summary>
        /// ギルドメンバー情報の元、アイコンとテキストを生成
        /// </summary>
        /// <param name="obj"></param>生成対象
        /// <param name="userData"></param>ユーザー情報
        private void createGuildMemberData(GameObject obj, GuildUserDataEntity userData)
        {
            // The call order matters: SetUIUnit draws into the icon that MakeIcon creates, and
            // MakeIcon creates it only once per row, so recycled rows keep their existing icon.
            var guildMemberComponent = obj.GetComponent<GuildMemberPrefabView>();
            guildMemberComponent.Initialize(userData);
            guildMemberComponent.MakeIcon();
            // アイコン画像の表示
            guildMemberComponent.SetUIUnit(userData.UnitIconData);
            // タップイベント追加
            guildMemberComponent.OnClickIcon = ShowUnitDetail;

            // Activation here also makes rows handed in by the scroll callbacks visible.
            obj.SetActive(true);
        }

        /// <summary>
        /// ギルドメンバーのスクロールラップ用
        /// </summary>
        public void SetDefaultScrollRect()
        {
            // For a vertical ScrollRect, 1 is the top of the content.
            scrollRect.verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// 上へスクロールしたときに呼ばれる
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="userData"></param>
        public void OnScrollUp(GameObject obj, GuildUserDataEntity userData)
        {
            // Rebinds a recycled row to the member that the scroll logic assigned to it.
            createGuildMemberData(obj, userData);
        }

        /// <summary>
        /// 下へスクロールしたときに呼ばれる
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="userData"></param>
        public void OnScrollDown(GameObject obj, GuildUserDataEntity userData)
        {
            createGuildMemberData(obj, userData);
        }

        #endregion

        /// <summary>
        /// ギルド検索へ遷移
        /// </summary>
        public void PageChangeGuildSearch()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Main.Se_Ui_Select);
            // Uses the page-name-only overload, so the switch stays in the current scene.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildSearchPage");
        }

        #region ユニット詳細

        /// <summary>
        /// キャラクタのユニット詳細画面に遷移
        /// </summary>
        /// <param name="icon"></param>
        public void ShowUnitDetail(GameObject icon)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Main.Se_Ui_Open);
            // The unit data for the detail view is read from the tapped object's
            // GuildSearchMemberPrefabView component.
            var guildMemberData = icon.GetComponent<GuildSearchMemberPrefabView>();

            UnitIconButtonModel model = new UnitIconButtonModel();
            model.Initialize(guildMemberData.UserUnitData);

            // Loading is asynchronous; OnSuccess receives the model, display mode and layout once
            // the resources are ready.
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(model, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccess);
        }

        /// <summary>
        /// ユニット詳細画面表示の成功時
        /// </summary>
        /// <param name="res"></param>ユニットのアイコンのモデル
        /// <param name="desplay"></param>現在ユニット詳細画面開いている状態かのタイプ式
        /// <param name="layoutType"></param>レイアウトタイプ
        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            // Builds the popup data from the loaded model and opens it through the shared
            // PopupManager.
            var popupUnitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(popupUnitDetailData);
        }

        #endregion
    }

}
