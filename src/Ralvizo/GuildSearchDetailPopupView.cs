/*
 * Fills the guild detail popup with the guild's name, win total, approval text, description and
 * member counts. It also decides which of the join, apply and release-request buttons show and
 * whether they can be pressed. Member rows come from scrolLoop's pooled objects: the first ones
 * are bound directly, and scrollLoopLogic calls OnScrollUp and OnScrollDown to rebind rows as the
 * list scrolls. Buttons forward to guildSearchController with the stored guildData. Tapping a
 * member icon loads unit detail resources, and OnSuccess opens the unit detail popup.
 */
using Lorroren.Common;
using Lorroren.Localize;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class GuildSearchDetailPopupView : BaseGuildView
    {
        [SerializeField]
        private UnityEngine.UI.Text guildName;

        [SerializeField]
        private UnityEngine.UI.Text guildTotalWinNum;

        [SerializeField]
        private UnityEngine.UI.Text guildApprovalType;

        [SerializeField]
        private UnityEngine.UI.Text guildDescription;

        [SerializeField]
        private UnityEngine.UI.Text guildMember;

        [SerializeField]
        private UnityEngine.UI.Text guildMemberMax;

        [SerializeField]
        private GameObject applyButton;

        [SerializeField]
        private GameObject joinButton;

        [SerializeField]
        private GameObject applyReleasedButton;

        [SerializeField]
        private GameObject grid;

        [SerializeField]
        private GameObject listPrefab;

        [SerializeField]
        private UnityEngine.UI.ScrollRect scrollRect;

        [SerializeField]
        private ListScrollViewLoop scrolLoop;
        
        /// <summary>
        /// Set by Initialize and read by the forwarding button methods, so Initialize must run
        /// before any button is pressed.
        /// </summary>
        private GuildDataEntity guildData;

        private List<GuildUserDataEntity> guildUserDataList;

        /// <summary>
        /// Created once per view and initialized again with the new member list on every
        /// Initialize.
        /// </summary>
        private ScrollLoopLogic<GuildUserDataEntity> scrollLoopLogic = new ScrollLoopLogic<GuildUserDataEntity>();

        private IDictionary<string, Texture2D> UnitIconTexture;

        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        public void Initialize(GuildDataEntity guildData, GuildCode.JoinStatus joinStatus)
        {
            // Removes every child of grid at once, so nothing from a previously shown guild stays
            // in the hierarchy. The loop runs backwards because DestroyImmediate removes each
            // child immediately and the later indexes would shift.
            Transform transform = grid.transform;
            for (int i = grid.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.transform.GetChild(i).gameObject);
            }

            // With a pending request, setApplyJoin still shows one of the two buttons, but both
            // are made non-interactable here.
            if (joinStatus == GuildCode.JoinStatus.JoinRequested)
            {
                applyButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
                joinButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
            else
            {
                applyButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
                joinButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
            }

            this.guildData = guildData;
            this.guildUserDataList = guildData.GuildUserDataList;

            setGuildData();

            scrollLoopLogic.Initialize(listPrefab, scrolLoop, guildUserDataList);
            scrollLoopLogic.OnScrollUp = OnScrollUp;
            scrollLoopLogic.OnScrollDown = OnScrollDown;

            // An empty member list binds no rows.
            if (guildUserDataList.Count >= 1)
            {
                createPrefab();
            }
        }

        /// <summary>
        /// データセット
        /// </summary>
        private void setGuildData()
        {
            guildName.text = guildData.GuildName;
            guildTotalWinNum.text = guildData.TotalWinCount.ToString();
            guildDescription.text = T.Get().GetString(guildData.GuildDescription);
            // Member count against the maximum: for example, 12 members and a MaxMember of 30 show
            // as 12 and 30.
            guildMember.text = guildData.GuildUserDataList.Count().ToString();
            guildMemberMax.text = guildData.MaxMember.ToString();
            setApplyJoin();
        }

        /// <summary>
        /// 参加・申請の制御
        /// </summary>
        private void setApplyJoin()
        {
            // Any approval type other than Approval counts as open, so the join button shows. Both
            // branches hide the release button, which only SetApplyingReleasedButton turns on.
            if (guildData.GuildApprovalType != GuildCode.ApprovalType.Approval)
            {
                guildApprovalType.text = T.Get().GetString("誰でも参加");
                joinButton.SetActive(true);
                applyButton.SetActive(false);
                applyReleasedButton.SetActive(false);
            }
            else
            {
                guildApprovalType.text = T.Get().GetString("承認が必要");
                joinButton.SetActive(false);
                applyButton.SetActive(true);
                applyReleasedButton.SetActive(false);
            }
        }

        /// <summary>
        /// 参加申請中の場合は、参加申請解除ボタンに
        /// </summary>
        public void SetApplyingReleasedButton(GuildCode.JoinStatus joinStatus)
        {
            // Other statuses leave the buttons as setApplyJoin set them.
            if (joinStatus == GuildCode.JoinStatus.JoinRequested)
            {
                applyReleasedButton.SetActive(true);
                applyButton.SetActive(false);
                joinButton.SetActive(false);
            }
        }

        /// <summary>
        /// プレハブ生成
        /// </summary>
        private void createPrefab()
        {
            var objList = scrolLoop.GetObjList();

            // Binds only as many rows as both the pool and the member list allow. For example, 8
            // pooled objects and 30 members bind 8 rows, while 3 members bind 3 and leave the
            // other objects untouched.
            for (int i = 0, listNum = objList.Count, guildUserDataCount = guildUserDataList.Count; (i < listNum) && (i < guildUserDataCount); i++)
            {
                objList[i].SetActive(true);
                createGuildMemberData(objList[i], guildUserDataList[i]);
            }
        }

        /// <summary>
        /// プレハブにデータを当て込む
        /// </summary>
        private void createGuildMemberData(GameObject obj, GuildUserDataEntity memberData)
        {
            GuildSearchMemberPrefabView prefab = obj.GetComponent<GuildSearchMemberPrefabView>();
            prefab.Initialize(memberData, this);
            prefab.MakeIcon();
            prefab.SetUIUnit(memberData);
            // Every bind points OnClickIcon at ShowUnitDetail again, so rows rebound from the
            // scroll callbacks stay clickable.
            prefab.OnClickIcon = ShowUnitDetail;
            obj.SetActive(true);
        }

        /// <summary>
        /// ScrolLoopの位置初期化
        /// </summary>
        public void SetScrollRect()
        {
            // In a vertical ScrollRect, 1 is the top, so the member list opens at its first row.
            scrollRect.verticalNormalizedPosition = 1f;
        }

        /// <summary>
        /// ギルド参加確認を開く
        /// </summary>
        public void OpenPopUpGuildJoinConfirmation()
        {
            guildSearchController.OpenPopUpGuildJoinConfirmation(guildData);
        }

        /// <summary>
        /// ギルド申請確認を開く
        /// </summary>
        public void OpenPopUpGuildApplyConfirmation()
        {
            guildSearchController.OpenPopUpGuildApplyConfirmation(guildData);
        }

        /// <summary>
        /// ギルド申請解除確認を開く
        /// </summary>
        public void OpenPopUpGuildApplyReleasedConfirmation()
        {
            guildSearchController.OpenPopUpGuildApplyReleasedConfirmation();
        }

        /// <summary>
        /// 上に行くとき
        /// </summary>
        public void OnScrollUp(GameObject obj, GuildUserDataEntity memberData)
        {
            // The row object and member come from scrollLoopLogic and are bound the same way as
            // the first rows.
            createGuildMemberData(obj, memberData);
        }

        /// <summary>
        /// 下に行くとき
        /// </summary>
        public void OnScrollDown(GameObject obj, GuildUserDataEntity memberData)
        {
            createGuildMemberData(obj, memberData);
        }

        /// <summary>
        /// ギルドメンバーの詳細を開く
        /// </summary>
        public void OpenPopupUserInfo(GuildUserDataEntity memberData)
        {
            guildSearchController.OpenPopUpUserInfo(memberData);
        }

        /// <summary>
        /// ユニット詳細表示
        /// </summary>
        public void ShowUnitDetail(GameObject icon)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
            var prefab = icon.GetComponent<GuildSearchMemberPrefabView>();
            UnitIconButtonModel model = new UnitIconButtonModel();
            // The model is built from the tapped row's UserUnitData, so the detail shows the unit
            // bound to that row.
            model.Initialize(prefab.UserUnitData);

            // OnSuccess is passed as the completion callback and receives the model, the display
            // mode and the layout back.
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(model, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            var unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(unitDetailData);
        }
    }
}
