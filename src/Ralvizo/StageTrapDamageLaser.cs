/*
 * A damage-floor trap on the StageTrapCommon cycle that hurts a unit every second while the unit
 * stands in its trigger. Only the client that owns a unit reacts to that unit's trigger events. It
 * skips dead, nullified or invincible units and broadcasts SetFallDamageLaserTrapSync, which
 * starts one damage coroutine per user id on each client. The coroutine loops on isFallingTrap,
 * which the local unit's enter and exit events and OnFinishedView change, so leaving the trigger
 * or the trap hiding ends the damage and clears the burn state.
 */
namespace Ralvizo
{
    using System.Collections;
    using UnityEngine;
    using System.Collections.Generic;

    public class StageTrapDamageLaser : StageTrapCommon
    {
        public enum EnumElement
        {
            [EnumLabel("炎")]
            iFire,
            [EnumLabel("水")]
            iWater,
            [EnumLabel("風")]
            iWind,
            [EnumLabel("光")]
            iLight,
            [EnumLabel("闇")]
            iDark,
        }

        /// <summary>
        /// Indexed by EnumElement value, so the order must follow the enum: iFire 0, iWater 1,
        /// iWind 2, iLight 3, iDark 4.
        /// </summary>
        public List<GameObject> objListParticlePrefab;

        [EnumLabel("属性")]
        public EnumElement enumElement;

        public bool isFallingTrap;

        // UserIds whose damage coroutine is currently running
        HashSet<int> runningDamageUserIds = new HashSet<int>();

        // Use this for initialization
        void Start()
        {
            firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DamageLaserFirstViewTime;
            waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DamageLaserWaitTimeMin;
            waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DamageLaserWaitTimeMax;
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.DamageLaserViewTime;

            // GetHashCode on an int-based enum returns its underlying value. The prefab is chosen
            // before base.InitData because that call instantiates objParticlePrefab.
            objParticlePrefab = objListParticlePrefab[enumElement.GetHashCode()];

            base.InitData();
            InitData();
        }

        /// <summary>
        /// This hides the base InitData. The handlers must be subscribed before SetActive(false),
        /// because SetActive invokes onFinished. That first call runs OnFinishedView and turns
        /// emission off before isReady lets ControlView count down.
        /// </summary>
        public void InitData()
        {
            onStarted += OnStartView;
            onFinished += OnFinishedView;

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

        /// <summary>
        /// Only emission stops, so objParticle stays active and particles already emitted finish.
        /// Clearing isFallingTrap ends any running damage loop after its current wait.
        /// </summary>
        public void OnFinishedView()
        {
            isFallingTrap = false;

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

                // Only the client that owns the unit acts, so the entry is reported by one client
                // rather than by every client.
                if (player.UnitModel.Unit.isMine)
                {
                    isFallingTrap = true;

                    EnterTrap(player);
                }
            }
        }

        void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.tag == TagName.UNIT)
            {
                PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);

                if (player.UnitModel.Unit.isMine)
                {
                    isFallingTrap = false;
                }
            }
        }

        public void EnterTrap(PlayerModel player)
        {
            // 生きているかチェック
            if (!player.IsAlive)
            {
                return;
            }

            // トラップ無効化
            if (durability(player))
            {
                return;
            }

            photonView.RPC("SetFallDamageLaserTrapSync", PhotonTargets.AllBuffered, player.UserId);
        }

        /// <summary>
        /// Returns true when the unit ignores this trap. A nullifying ability returns true and
        /// plays the invalid effect at objListEffPoint[1], so that list needs at least two entries.
        /// Invincibility returns true without any effect.
        /// </summary>
        bool durability(PlayerModel player)
        {
            // トラップ無効
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.DamageLaser))
            {
                PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.PlaySetTansform(player.UnitModel.Unit.objListEffPoint[1].transform, false);
                return true;
            }

            // 無敵
            if (player.UnitModel.Unit.isInvicible)
            {
                return true;
            }

            return false;
        }

        [PunRPC]
        public void SetFallDamageLaserTrapSync(int userId)
        {
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

            // HashSet.Add returns false for a user id whose coroutine is already running, so
            // repeated or buffered RPCs do not stack damage. The id is removed when the coroutine
            // ends.
            if (!runningDamageUserIds.Add(userId))
            {
                return;
            }

            StartCoroutine(setFallTrap(player));
        }

        IEnumerator setFallTrap(PlayerModel player)
        {
            // SE
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Needle);

            // ON
            SetFallTrap(player, true);

            // 1秒ごとにダメージ
            while (isFallingTrap)
            {
                // The wait comes before the damage, so the first hit lands one second after entry.
                // A unit that leaves at 0.5 seconds still takes that hit before the loop checks
                // isFallingTrap again.
                yield return new WaitForSeconds(1f);

                // The rate is read on every tick, so inspector changes apply while the effect
                // runs. The result of GetTrapDamageLaser goes to UpdateHp as the unit's HP.
                int cutHpRate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.DamageLaserCutHpRate;
                int remainHp = BattleCalcLogic.GetTrapDamageLaser(player, cutHpRate);

                player.UpdateHp(remainHp);
            }

            // SE OFF
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Stop(Sound.Battle.Se_Trap_Needle);

            // OFF
            SetFallTrap(player, false);

            runningDamageUserIds.Remove(player.UserId);

            yield break;
        }

        /// <summary>
        /// Runs on every client through the RPC, so the unit's DamageLaser trap state and burn
        /// effect change for everyone.
        /// </summary>
        public void SetFallTrap(PlayerModel player, bool isActive)
        {
            // ダメージ床状態変更
            player.UnitModel.StateByTrap.ChangeState(BattleTrapType.DamageLaser, isActive);

            // やけどエフェクト
            player.UnitModel.Unit.colliderBlock.SetActiveAbnormalEffBurn(isActive);
        }
    }
}
