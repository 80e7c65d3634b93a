/*
 * Drives the header bar. When enabled, it fetches header data from the server if a network is
 * reachable, or reads local storage otherwise. It then clamps the rank to the rank master maximum
 * and pushes rank, stamina and currency values into HeaderView. Update ticks once per second,
 * counts down the recovery timer and adds one display stamina each time the timer runs out, then
 * restarts the countdown at three minutes. displayStamina and displayMaxStamina only mirror the
 * last loaded values and are advanced locally.
 */
using Ralvizo;
using Lorroren.Common;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ralvizo
{
    public class HeaderManager : RalvizoSingletonMonoBehaviour<HeaderManager>
    {
        // コイン取得数
        private static int COIN_NUM = 0;

        // スタミナ回復推奨時間(180秒)
        private static int STAMINA_RECOVERY_SECOND = 180;

        // スタミナ回復間隔秒
        private static readonly TimeSpan THREE_MINUTES_TIME_SPAN = new TimeSpan(0, 3, 0);
        
        // 表示更新間隔秒
        private static readonly TimeSpan ONE_SECOND_TIME_SPAN = new TimeSpan(0, 0, 1);

        public HeaderView headerView;
        
        // データアクセサ
        private UserDataAccess userDataAccess;
        private UserRankMstAccess userRankMstAccess;
        public UserRankMstCashModel UserRankMstCashlModelList  = new UserRankMstCashModel();
        
        private int displayStamina;
        private int displayMaxStamina;

        private float timeInterval = 1f;
        /// <summary>
        /// Starts at 0, so the very first Update already runs a tick.
        /// </summary>
        private float timeleft = 0;

        private DateTime nextRecoveryTime;
        private TimeSpan remainTimeSpan;

        void Update()
        {
            // Frame time is subtracted each frame. When the value reaches zero it is reset to one
            // second without carrying the overshoot, so ticks fall slightly behind real time.
            timeleft -= Time.deltaTime;
            
            if (timeleft <= 0)
            {
                timeleft = timeInterval;

                // 次のUI更新時が1秒未満であったら表示を更新
                remainTimeSpan -= ONE_SECOND_TIME_SPAN;
                // At 00:01 remaining, subtracting a second gives 0, which is below 1, so one
                // stamina point is granted and the countdown restarts at 03:00. A span that was
                // already negative when loaded also grants just one point, however long ago
                // recovery was due.
                if(remainTimeSpan.TotalSeconds < 1)
                {
                    // スタミナ回復
                    staminaRecovery();
                    remainTimeSpan = THREE_MINUTES_TIME_SPAN;
                }

                // The countdown text is refreshed even when stamina is full; SetActiveAfterTime
                // controls whether it is visible.
                headerView.SetUIAfterTime(remainTimeSpan.Minutes, remainTimeSpan.Seconds);
            }
        }

        private void OnEnable()
        {
            // The serialized headerView must already be set here. It is checked first, and only
            // then replaced by the HeaderView on this same GameObject.
            if (headerView.gameObject.GetActive())
            {
                // 大量にインスタンス作らないように
                headerView = GetComponent<HeaderView>();
                userRankMstAccess = new UserRankMstAccess();
                userDataAccess = new UserDataAccess();

                // Reachability only tells whether a network is available, not whether the server
                // answers. With no network, the stored user data and the static coin count are
                // shown.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    SetHeaderDataFromServer();
                }
                else
                {
                    SetHeaderDataFromStorage();
                }
            }
        }

        // ヘッダー情報を取得＆セットする
        private IEnumerator GenerateViewSync(HeaderDataSelectRes res)
        {
            var userDataRecord = res.userDataRecord;

            // ローカル端末にあるランクマスタのデータから、サーバと情報を共有する
            // ただし、サーバから来たランクがランクマスタの最大値よりも大きい場合は、最大値になっていないかどうかを確認して最大値のデータを渡す
            UserRankMstRecord maxUserRankMstRecord = userRankMstAccess.GetMaxRankData();
            // A server rank of 120 against a master maximum of 100 becomes 100, so GetDataByRank
            // finds a record. The response object itself is changed.
            if (res.headerData.rank > maxUserRankMstRecord.rank)
            {
                // 最大値よりサーバから来た値が大きいなら、最大値に補正
                res.headerData.rank = maxUserRankMstRecord.rank;
            }

            var userRankMstRecord = userRankMstAccess.GetDataByRank(res.headerData.rank);

            // The next recovery time is the last stamina update plus 180 seconds, measured against
            // the server's now. An update 90 seconds ago leaves 90 seconds remaining.
            nextRecoveryTime = userDataRecord.staminaUpdatedTime.AddSeconds(STAMINA_RECOVERY_SECOND);
            var now = res.headerData.nowTime;
            remainTimeSpan = (nextRecoveryTime - now);

            // 表示
            headerView.SetUI(userDataRecord.exp, userRankMstRecord.nextRankExp, res.headerData.rank.ToString(), res.headerData.stamina, userRankMstRecord.stamina, res.headerData.totalCoin.ToString(), res.headerData.gold.ToString(),res.headerData.medal.ToString());
            displayStamina = res.headerData.stamina;
            displayMaxStamina = userRankMstRecord.stamina;
            COIN_NUM = res.headerData.totalCoin;
            // Below max, the countdown is shown and the blink is hidden. Above max, the countdown
            // is hidden and the blink is shown. Exactly at max, the countdown is hidden and the
            // blink is left as it was.
            if (displayMaxStamina > displayStamina)
            {
                // スタミナ回復中の場合
                headerView.SetActiveAfterTime(true);
                headerView.SetActiveBlinkBar(false);
            }
            else
            {
                // スタミナ回復中以外の場合
                headerView.SetActiveAfterTime(false);
                // 最大スタミナを超えている場合は点滅させる
                if (displayStamina > displayMaxStamina)
                {
                    headerView.SetActiveBlinkBar(true);
                }
            }

            // All the work runs before this single yield, in the same frame that StartCoroutine is
            // called.
            yield return null;
        }

        // スタミナ回復UI更新
        // 回復できる状態の場合は回復させる
        private void staminaRecovery()
        {
            // Points are added only below max. At or above max a tick changes nothing, though
            // Update keeps restarting the countdown.
            if (displayMaxStamina > displayStamina)
            {
                displayStamina++;
                // 回復UI表示処理
                headerView.SetUIStamina(displayStamina, displayMaxStamina);
                headerView.SetActiveBlinkBar(false);
                // 回復終了処理
                if (displayStamina >= displayMaxStamina)
                {
                    headerView.SetActiveAfterTime(false);
                }
            }
        }

        /// <summary>
        /// ユーザランクマスタデータをキャッシュ
        /// </summary>
        /// <returns></returns>
        private UserRankMstCashModel getUserRankMstCash()
        {
            var cash = new UserRankMstCashModel();
            cash.getMstData();
            return cash;
        }

        /// <summary>
        /// ヘッダデータを取得＆表示
        /// </summary>
        public void SetHeaderDataFromServer()
        {
            HeaderService.GetHeaderData(
                (headerDataSelectRes) =>
                {
                    // 大量にゴルーチン作らないようにする                    
                    if (gameObject.activeInHierarchy) StartCoroutine(GenerateViewSync(headerDataSelectRes));
                },
                null
            );
        }

        /// <summary>
        /// ストレージのデータを元にヘッダーを設定
        /// </summary>
        public void SetHeaderDataFromStorage()
        {
            StartCoroutine(SetHeaderViewSync());
        }

        /// <summary>
        /// 保持コインゲッター
        /// </summary>
        /// <returns></returns>
        public int GetCoinNum()
        {
            return COIN_NUM;
        }

        /// <summary>
        /// ユーザデータ取得 & UI表示
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetHeaderViewSync()
        {
            var userDataRecord = userDataAccess.GetUserData();

            // ローカル端末にあるランクマスタのデータから、サーバと情報を共有する
            // ただし、サーバから来たランクがランクマスタの最大値よりも大きい場合は、最大値になっていないかどうかを確認して最大値のデータを渡す
            var maxUserRankMstRecord = userRankMstAccess.GetMaxRankData();
            if (userDataRecord.rank > maxUserRankMstRecord.rank)
            {
                // 最大値よりサーバから来た値が大きいなら、最大値に補正
                userDataRecord.rank = maxUserRankMstRecord.rank;
            }

            var userRankMstRecord = userRankMstAccess.GetDataByRank(userDataRecord.rank);

            nextRecoveryTime = userDataRecord.staminaUpdatedTime.AddSeconds(STAMINA_RECOVERY_SECOND);
            // Unlike the server path, this uses the local time from AppUtilty.Now.
            var now = AppUtilty.Now;
            remainTimeSpan = (nextRecoveryTime - now);

            // 表示
            headerView.SetUIRank(userDataRecord.exp, userRankMstRecord.nextRankExp, userDataRecord.rank.ToString());
            headerView.SetUIStamina(userDataRecord.stamina, userRankMstRecord.stamina);
            headerView.SetUIGold(userDataRecord.gold.ToString());
            headerView.SetUIMedal(userDataRecord.medal.ToString());
            // COIN_NUM holds the last server value, or 0 if no response has arrived yet.
            headerView.SetUICoin(COIN_NUM.ToString());
            displayStamina = userDataRecord.stamina;
            displayMaxStamina = userRankMstRecord.stamina;
            if(displayMaxStamina > displayStamina)
            {
                // スタミナ回復中の場合
                headerView.SetActiveAfterTime(true);
                headerView.SetActiveBlinkBar(false);
            }
            else
            {
                // スタミナ回復中以外の場合
                headerView.SetActiveAfterTime(false);
                // 最大スタミナを超えている場合は点滅させる
                if (displayStamina > displayMaxStamina)
                {
                    headerView.SetActiveBlinkBar(true);
                }
            }

            yield return null;
        }

        /// <summary>
        /// Changes only the displayed text; COIN_NUM, which GetCoinNum returns, is left as it is.
        /// </summary>
        public void SetHeaderDataCoin(int coin)
        {
            headerView.SetUICoin(coin.ToString());
        }

        // コインを買うボタンを押した場合
        public void OnClickCoinBuyButton()
        {
            // Only plays the decide sound; the page switch is done in HeaderView's handler of the
            // same name.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
        }
    }
}
