/*
 * Connects a ClockModel to the BattleUIClock display. Initialize must run first: it stores both,
 * registers UpdateClock as the model's callback and shows the starting time. After that the model
 * drives redraws, and SyncRemainingTime, a Photon RPC, passes a received time to the model.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// バトル中の制限時間を管理するクラス
    /// </summary>
    public class ClockController : PhotonSingletonMonoBehaviour<ClockController>
    {
        // =============================================== //
        // ▽ Int
        // =============================================== //

        /// <summary>
        /// 現在の残り時間
        /// </summary>
        public int RemainingTime
        {
            get { return clockModel.RemainingTime; }
        }

        // =============================================== //
        // ▽ Class
        // =============================================== //

        /// <summary>
        /// モデル
        /// </summary>
        private ClockModel clockModel;

        /// <summary>
        /// 残り時間を表示するUI
        /// </summary>
        private BattleUIClock uiClock;

        /// <summary>
        /// 管理するModelとViewの登録
        /// </summary>
        /// <param name="model"></param>
        /// <param name="uiClock"></param>
        public void Initialize(ClockModel model, BattleUIClock uiClock)
        {
            clockModel = model;
            clockModel.Register(UpdateClock);

            this.uiClock = uiClock;
            this.uiClock.SetUI(model.RemainingTime);
            // The stop button is hidden during the first tutorial battle and shown otherwise.
            this.uiClock.SetActiveStopButton(!RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.IsFirstTutorialBattle);
        }

        /// <summary>
        /// カウントダウン開始
        /// </summary>
        public void CountDownStart()
        {
            clockModel.CountDownStart();
        }

        /// <summary>
        /// 残り時間の表示を更新
        /// </summary>
        /// <param name="model"></param>
        public void UpdateClock(ClockModel model)
        {
            uiClock.SetUI(model.RemainingTime);
        }

        /// <summary>
        /// Master の残り時間をクライアントへ同期する
        /// </summary>
        [PunRPC]
        public void SyncRemainingTime(int time)
        {
            // Only the model is updated here; the display is not touched directly.
            clockModel.SyncRemainingTime(time);
        }
    }
}
