/*
 * A red-mushroom trap that appears and hides on the Minimum timings from StageTrapDisplayEntity,
 * with the base class driving the cycle. OnStartView and OnFinishedView switch its effect emission
 * on and off. When the local player's unit enters, the trap passes the duration and status cut
 * rate to StageTrapMinimumCommon, which decides whether the unit shrinks. Unlike the ice trap, it
 * does not check protection first or end its own view.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// トラップ(赤きのこ)
    /// </summary>
    public class StageTrapMinimum : StageTrapCommon
    {
        //------------------------------------------------------------------------------
        /// <summary>初期化する</summary>
        void Start ()
        {
            //表示、非表示の時間をパラメータから設定する
            firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.MinimumFirstViewTime;
            // Bounds of the wait between appearances.
            waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.MinimumWaitTimeMin;
            waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.MinimumWaitTimeMax;
            // Time the trap stays shown.
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.MinimumViewTime;
            //共通部分初期化
            base.InitData();
            //個別初期化
            InitData();
        }

        /// <summary>データ初期化(個別)</summary>
        public void InitData()
        {
            //表示、非表示のイベント登録
            onStarted += OnStartView;
            // Each InitData call adds these handlers again.
            onFinished += OnFinishedView;
            //初期状態は非表示
            SetActive(false);
            //設置可能
            isReady = true;
        }

        /// <summary>表示開始時に呼ばれる</summary>
        public void OnStartView()
        {
            //表示パーティクル
            objParticle.SetActive(true);

            //表示エフェクトの発生フラグON
            for (int i = 0, length = particleListEffect.Count; i < length; i++)
            {
                // An empty effect list simply does nothing.
                particleListEffect[i].enableEmission = true;
            }
        }

        /// <summary>表示終了時に呼ばれる</summary>
        public void OnFinishedView()
        {
            //表示エフェクトの発生フラグOFF
            for (int i = 0, length = particleListEffect.Count; i < length; i++)
            {
                // Stops new particles; existing ones finish on their own.
                particleListEffect[i].enableEmission = false;
            }
        }

        /// <summary>トラップに入った時の処理</summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Only objects tagged as units are handled.
            if( collision.gameObject.tag == TagName.UNIT )
            {
                // Resolves the PlayerModel that owns the collider.
                PlayerModel enterPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
                // Only the client that owns the unit reports the hit, so the shrink RPC is sent
                // once rather than by every client.
                if( enterPlayer.UnitModel.Unit.isMine )
                {
                    //秒数をパラメータから設定
                    int seconds = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.MinimumSeconds;
                    // This rate is later turned into reduced power and bounce by BattleCalcLogic.
                    int cutRate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.MinimumCutStatusRate;

                    // isSkill is false, so trap durability and invincibility are checked.
                    PhotonSingletonMonoBehaviour<StageTrapMinimumCommon>.Instance.EnterTrap(enterPlayer, seconds, cutRate, false);
                }
            }
        }
    }
}
