/*
 * A darkness trap on the StageTrapCommon cycle, using the Dark timings from
 * StageTrapDisplayEntity. When the local client's own unit enters the visible trap's collider, it
 * passes the unit and DarkSeconds to the shared StageTrapDarkCommon. That class does the checks
 * and syncing; this one only shows and hides the trap.
 */
namespace Ralvizo
{
    using UnityEngine;

    public class StageTrapDark : StageTrapCommon
    {
        // Use this for initialization
        void Start()
        {
            firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DarkFirstViewTime;
            waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DarkWaitTimeMin;
            waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DarkWaitTimeMax;
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DarkViewTime;

            base.InitData();
            InitData();
        }

        public void InitData()
        {
            onStarted += OnStartView;
            onFinished += OnFinishedView;

            // SetActive(false) raises onFinished, so the handlers are subscribed first. Emission
            // is off before isReady lets the countdown run.
            SetActive(false);

            isReady = true;

            return;
        }

        public void OnStartView()
        {
            objParticle.SetActive(true);
            for (int i = 0, len = particleListEffect.Count; i < len; i++)
            {
                particleListEffect[i].enableEmission = true;
            }
        }

        public void OnFinishedView()
        {
            // Unlike OnStartView, this leaves objParticle active and only stops emission.
            for (int i = 0, len = particleListEffect.Count; i < len; i++)
            {
                particleListEffect[i].enableEmission = false;
            }
        }

        /// <summary>
        /// CollisionState系はプレイヤーが重なっているときに呼ばれ続けるので、関数内には条件判定かRPC呼び出しのみ記述
        /// </summary>
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == TagName.UNIT)
            {
                PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);

                // 自分のユニットのみ
                if (player.UnitModel.Unit.isMine)
                {
                    // Read on each entry, so the current inspector value is used.
                    int seconds = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.DarkSeconds;

                    PhotonSingletonMonoBehaviour<StageTrapDarkCommon>.Instance.EnterTrap(player, seconds);
                }
            }
        }
    }
}
