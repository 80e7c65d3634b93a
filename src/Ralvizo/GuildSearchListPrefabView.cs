/*
 * Shows one guild row in the search list with its name, win total, approval text and member
 * counts. It opens the detail popup for its stored guild and plays a scale-in tween whose delay
 * grows with the row's position.
 */
using Lorroren.Localize;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class GuildSearchListPrefabView : BaseGuildView
    {
        [SerializeField]
        private UnityEngine.UI.Text guildName;

        [SerializeField]
        private UnityEngine.UI.Text guildTotalWinNum;

        [SerializeField]
        private UnityEngine.UI.Text guildApprovalType;

        [SerializeField]
        private UnityEngine.UI.Text guildMember;

        [SerializeField]
        private UnityEngine.UI.Text guildMemberMax;

        [SerializeField]
        private uTools.uTweenScale tweenScale;

        private GuildDataEntity guildData;

        /// <summary>
        /// Called for both new and reused rows, so every field is overwritten each time.
        /// </summary>
        public void SetGuildData(GuildDataEntity guildData)
        {
            this.guildData = guildData;
            guildName.text = guildData.GuildName;
            guildTotalWinNum.text = guildData.TotalWinCount.ToString();
            // Same rule as the detail popup: any type other than Approval is shown as open to
            // anyone.
            if (guildData.GuildApprovalType != GuildCode.ApprovalType.Approval)
            {
                guildApprovalType.text = T.Get().GetString("誰でも参加");
            }
            else
            {
                guildApprovalType.text = T.Get().GetString("承認が必要");
            }
            guildMember.text = guildData.GuildUserDataList.Count().ToString();
            guildMemberMax.text = guildData.MaxMember.ToString();
        }

        /// <summary>
        /// ギルド詳細を開く
        /// </summary>
        public void OpenPopUpGuildDetail()
        {
            guildSearchController.OpenPopUpGuildDetail(guildData);
        }

        /// <summary>
        /// Tweenアニメーション開始
        /// </summary>
        /// <param name="iNum"></param>
        public void StartAnim(int iNum)
        {
            SetUITween(iNum);
            StartTween();
        }
        
        /// <summary>
        /// Tweenアニメーション設置
        /// </summary>
        /// <param name="iNum"></param>
        private void SetUITween(int iNum)
        {
            tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
            // The delay grows with the row index so rows appear one after another. For example, a
            // base delay of 0.05 gives row 3 a delay of 0.15.
            tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
            tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
            // Snaps to the tween's start scale before playing, so a reused row does not first
            // appear at its previous final scale.
            tweenScale.transform.localScale = tweenScale.from;
        }
        
        /// <summary>
        /// アニメーション再生
        /// </summary>
        public void StartTween()
        {
            tweenScale.Play(uTools.PlayDirection.Forward);
        }
    }
}
