/*
 * A slow trap that appears and hides on the Slow timings from StageTrapDisplayEntity, with the
 * base class driving the cycle. OnStartView and OnFinishedView switch its effect emission on and
 * off. When the local player's unit enters, the trap sends the duration and jump-down rate to
 * StageTrapSlowCommon, which decides whether the unit is slowed.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// トラップ(遅い)
    /// </summary>
    public class StageTrapSlow : StageTrapCommon
    {
        //------------------------------------------------------------------------------
        /// <summary>初期化する</summary>
        void Start ()
        {
            //表示、非表示の時間をパラメータから設定する
            firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.SlowFirstViewTime;
            // Bounds of the wait between appearances.
            waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.SlowWaitTimeMin;
            waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.SlowWaitTimeMax;
            // Time the trap stays shown.
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.SlowViewTime;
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
            // Repeated InitData calls register these handlers again.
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
                // Turns emission on for each listed effect.
                particleListEffect[i].enableEmission = true;
            }
        }

        /// <summary>表示終了時に呼ばれる</summary>
        public void OnFinishedView()
        {
            //表示エフェクトの発生フラグOFF
            for (int i = 0, length = particleListEffect.Count; i < length; i++)
            {
                // Turns emission off so no new particles appear.
                particleListEffect[i].enableEmission = false;
            }
        }

        /// <summary>トラップに入った時の処理</summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {

            //タグがユニットか検索
            if( collision.gameObject.tag == TagName.UNIT )
            {

                //プレイヤーの取得
                PlayerModel enterPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);

                //自分か
                if( enterPlayer.UnitModel.Unit.isMine )
                {

                    //秒数をパラメータから設定
                    int seconds = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.SlowSeconds;
                    // This rate becomes the cutRate argument of EnterTrap and travels with the RPC
                    // to every client.
                    int cutRate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.SlowDownJumpRate;

                    //スロウをかける
                    PhotonSingletonMonoBehaviour<StageTrapSlowCommon>.Instance.EnterTrap(enterPlayer, seconds, cutRate, false);
                }
            }
        }
    }
}
