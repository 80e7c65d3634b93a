/*
 * An ice trap that appears and hides on timings read from StageTrapDisplayEntity. StageTrapCommon
 * drives that cycle and calls OnStartView and OnFinishedView through its onStarted and onFinished
 * events. Start copies the Ice timings, runs the shared InitData, and then runs this class's
 * InitData, which also builds a hidden explosion particle. When the local player's unit enters the
 * trigger, the trap asks StageTrapIceCommon to freeze it. If the unit is not protected and not
 * already frozen, the trap also asks the master client to end the view. When a view ends while the
 * trap still counts as shown, the explosion plays for about one second.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    /// <summary>
    /// トラップ(氷)
    /// </summary>
    public class StageTrapIce : StageTrapCommon
    {
        //表示するパーティクルのプレハブ
        public GameObject objExplosionParticlePrefab;

        //表示するパーティクル
        [System.NonSerialized]
        public UnityEngine.GameObject objExplosionParticle;
        /// <summary>初期化する</summary>
        void Start ()
        {
            //表示、非表示の時間をパラメータから設定する
            firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.IceFirstViewTime;
            // Lower and upper bounds of the wait between appearances, both taken from the Ice
            // entries of the display entity.
            waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.IceWaitTimeMin;
            waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.IceWaitTimeMax;
            // How long the trap stays shown once it appears.
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.IceViewTime;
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
            // These handlers are added on every InitData call, so calling InitData twice would
            // register each handler twice.
            onFinished += OnFinishedView;
            //初期状態は非表示
            SetActive(false);
            //設置可能
            isReady = true;

            //爆発パーティクルをインスタンス化
            UnityEngine.GameObject instance = UnityEngine.Object.Instantiate(objExplosionParticlePrefab);
            //インスタンス化したパーティクルの設定
            UnityEngine.Transform instTransThis = instance.transform;
            // Parenting to the trap's transform makes the explosion follow the trap.
            instTransThis.parent = transThis;
            // The local transform is reset after parenting, so the effect sits one unit above the
            // trap's origin whatever the prefab's own transform was.
            instTransThis.localPosition = new UnityEngine.Vector3(0, 1, 0);
            instTransThis.localScale = UnityEngine.Vector3.one;
            instTransThis.localEulerAngles = UnityEngine.Vector3.zero;
            // The explosion stays hidden until ExplosionEffView turns it on.
            instance.SetActive(false);
            // Kept so SetActiveExplosionEff can toggle this instance later.
            objExplosionParticle = instance;

        }

        /// <summary>表示開始時に呼ばれる</summary>
        public void OnStartView()
        {
            //表示パーティクル
            objParticle.SetActive(true);

            //表示エフェクトの発生フラグON
            for (int i = 0, length = particleListEffect.Count; i < length; i++)
            {
                // Turns emission on for each effect in the list; an empty list leaves nothing to
                // do.
                particleListEffect[i].enableEmission = true;
            }
        }

        /// <summary>表示終了時に呼ばれる</summary>
        public void OnFinishedView()
        {
            //表示エフェクトの発生フラグOFF
            for (int i = 0, length = particleListEffect.Count; i < length; i++)
            {
                // Stops new particles while letting the ones already emitted run out.
                particleListEffect[i].enableEmission = false;
            }

            //表示中なら爆発（ランダムの待ち時間による爆発）
            if (isView)
            {
                // Only the explosion depends on isView; emission is switched off in either case.
                ExplosionEffView();
            }
        }

        /// <summary>トラップに入った時の処理</summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            //タグがユニットか検索
            if (collision.gameObject.tag == TagName.UNIT)
            {
                //プレイヤーの取得
                PlayerModel enterPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);

                //自分か
                if (enterPlayer.UnitModel.Unit.isMine)
                {
                    // 耐久で無効化されず、まだ氷結状態でなければ表示を終了する
                    if (!PhotonSingletonMonoBehaviour<StageTrapIceCommon>.Instance.durability(enterPlayer)
                        && !enterPlayer.UnitModel.StateByTrap.Check(BattleTrapType.Ice))
                    {
                        //状態異常を使った場合は他の通信より先どこかでtrueになっているはずなので、ここでの通信方法はシンプルで良いと思う
                        photonView.RPC("EndViewSync", PhotonTargets.MasterClient, true);
                    }

                    //秒数をパラメータから設定
                    int seconds = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.IceSeconds;

                    //氷結させる
                    PhotonSingletonMonoBehaviour<StageTrapIceCommon>.Instance.EnterTrap(enterPlayer, seconds, false);
                }
            }
        }

        /// <summary>トラップが表示されたときの爆発エフェクトの生成</summary>
        public void ExplosionEffView()
        {
            // Shows the explosion after a zero-second wait.
            StartCoroutine(SetActiveExplosionEff(true, 0));
            // Runs alongside the first coroutine and hides the explosion one second later, so the
            // burst is visible for about one second.
            StartCoroutine(SetActiveExplosionEff(false, 1));
        }

        /// <summary>爆発エフェクトの表示切替え</summary>
        public IEnumerator SetActiveExplosionEff(bool isActive, float fTime)
        {
            // Uses scaled time, so a paused or slowed time scale stretches the delay.
            yield return new WaitForSeconds(fTime);

            //爆発エフェクト切替え
            if (objExplosionParticle != null)
            {
                // The null check uses Unity's overloaded comparison, so a destroyed particle is
                // skipped rather than touched.
                objExplosionParticle.SetActive(isActive);
            }
        }
    }
}
