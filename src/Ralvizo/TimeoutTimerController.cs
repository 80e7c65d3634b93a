/*
 * Singleton that disconnects PhotonNetwork when matching runs too long. StartTimer starts a
 * coroutine that, once a second, compares count with MatchingDataEntity.matchingTimeout, then logs
 * and increments it. StopTimer ends that coroutine and destroys the object.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    public class TimeoutTimerController : RalvizoSingletonMonoBehaviour<TimeoutTimerController>
    {
        private IEnumerator coroutineWork;
        [SerializeField]
        private float count;
        private bool run = true;

        /// <summary>
        /// Keeps only the object named TimeoutTimer(Clone): any other instance destroys itself. The
        /// found object is kept across scene loads and destroyed after 30 seconds.
        /// </summary>
        protected override void Awake()
        {

            GameObject AR = GameObject.Find("TimeoutTimer(Clone)");
            if (AR != null && AR != gameObject)
            {
                Destroy(this.gameObject);
                return;
            }
            DontDestroyOnLoad(AR);
            Destroy(AR, 30f);
        }
        /// <summary>
        /// 時間を１ずつ増やしていくメソッド
        /// </summary>
        private IEnumerator _StartTimer()
        {
            count = 0;
            // The check comes before the wait, so with a timeout of 10 the disconnect happens on
            // the pass where count is 10, about 10 seconds in; the loop then waits and increments
            // once more before ending.
            while (run)
            {
                //タイムアウト時間に達したらサーバー接続を切る
                if (count >= MatchingDataEntity.matchingTimeout)
                {
                    run = false;
                    ValbeTec.StaticUnityLoggerT<Debug>.LogError("サーバー接続がタイムアウトしました。");
                    PhotonNetwork.Disconnect();
                }
                yield return new WaitForSeconds(1f);                //1秒間処理を止める
                count++;
                ValbeTec.StaticUnityLoggerT<Debug>.Log("Timeout Counter >>>> elapsed: " + count);
            }
        }

        /// <summary>
        /// 外部からコールしてスタートするタイマー
        /// </summary>
        public void StartTimer()
        {
            // coroutineWork is never cleared, so one instance starts its timer at most once.
            if (coroutineWork == null)
            {
                run = true;
                coroutineWork = _StartTimer();
                StartCoroutine(coroutineWork);
            }
        }

        /// <summary>
        /// ストップさせるメソッド
        /// </summary>
        public void StopTimer()
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("タイムアウトタイマー停止");
            //時間を動かすメソッドを止める
            run = false;
            if (coroutineWork != null)
            {
                StopCoroutine(coroutineWork);
            }
            Destroy(gameObject);
        }
    }
}
