/*
 * Tornado stage trap. Start copies timing values from StageTrapDisplayEntity into the base fields,
 * runs the base setup, then hooks particle emission to the start and finish events and hides the
 * trap. When the local player's unit enters the trigger and no exemption applies, the unit is
 * snapped to the trap point, frozen and marked as caught on every client. After TornadoGetTime its
 * confusion is applied through StageTrapTornadoCommon and it is flung mostly upward at a random
 * spread. Half a second later the caught mark is cleared on every client.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    public class StageTrapTornado : StageTrapCommon
    {
        public Transform transUnitPoint;

        private GameObject objTarget;

        private void Start()
        {
            this.firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.TornadoFirstViewTime;
            this.waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.TornadoWaitTimeMin;
            this.waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.TornadoWaitTimeMax;
            this.viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.TornadoViewTime;

            // Base setup runs before this class's InitData, which then adds the view handlers.
            base.InitData();
            this.InitData();
        }

        public void InitData()
        {
            // Handlers are added on every call, so calling InitData again would make each event
            // fire its handler twice.
            this.onStarted += new OnStarted(this.OnStartView);
            this.onFinished += new OnStarted(this.OnFinishedView);

            this.SetActive(false);
            this.isReady = true;
        }

        /// <summary>
        /// 表示開始したときの挙動
        /// </summary>
        public void OnStartView()
        {
            this.objParticle.SetActive(true);
            for (int i = 0, j = this.particleListEffect.Count; i < j; ++i)
            {
                this.particleListEffect[i].enableEmission = true;
            }
        }

        /// <summary>
        /// 表示終了したときの挙動
        /// </summary>
        public void OnFinishedView()
        {
            for (int i = 0, j = this.particleListEffect.Count; i < j; ++i)
            {
                this.particleListEffect[i].enableEmission = false;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Ignores anything not tagged as a unit.
            if (collision.gameObject.tag != TagName.UNIT)
                return;
            
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
            // Only the client that owns the unit reacts, so the trap is triggered once and other
            // clients learn of it through RPCs.
            if (!player.UnitModel.Unit.isMine)
                return;
            
            // isTornading is set by RPCEnterTrapStatusChange and cleared by RemoveTarget, so a
            // unit already being spun is not caught again.
            if (player.UnitModel.Unit.isTornading)
                return;
            
            if (player.UnitModel.Unit.isWarping)
            {
                //コロコロ中は、竜巻床を無効にする
                return;
            }
            
            // While a skill is active, only the Aura type falls through and is caught; every other
            // skill type is exempt.
            if (player.UnitModel.Unit.isSkilling)
            {
                //ブラストスキル中は、竜巻床を無効にする
                BattleSkillType battleType = player.UnitModel.UnitSkill.SkillType;
                switch (battleType)
                {
                    case BattleSkillType.Aura: //カウンターオーラ → 反射される
                        break;
                    default:
                        return;
                }
            }
            
            // すでに竜巻床に引っかかっているなら。無効
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Tornado))
                return;
            
            // 耐久できるなら。無効
            if (player.UnitModel.StateByItem.Check(BattleItemType.SuperStar) 
                || PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>.Instance.durability(player))
                return;
            
            // コロシアムのCPUなら。無効
            if (BattleLogic.IsConquestEnemyCpu(BattleDataEntity.Rule, player))
                return;
            
            // クエストのCPUなら。無効
            if (BattleLogic.IsQuestCpu(BattleDataEntity.Format, player))
                return;
            
            // 発動
            this.objTarget = collision.gameObject;
            // The unit is taken from the colliding object, which passed the unit tag check.
            Unit unit = this.objTarget.GetComponent<Unit>();
            // Disables spring input, moves the unit onto transUnitPoint and freezes it in place
            // until AddForceTarget thaws it.
            this.GetTarget(collision.gameObject, unit);
            
            // Buffered RPC to all clients that sets isTornading and the attack-receiving layer.
            PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>.Instance.EnterTrapStatusChange(player.UserId);
            StartCoroutine(this.AddForceTarget(unit, player));

            // The blast motion plays at the moment of capture, before the wait in AddForceTarget.
            unit.unitMotion.Blast_B();
        }

        private void GetTarget(GameObject objTarget, Unit unit)
        {
            unit.springInput.isInput = false;
            unit.transThis.position = this.transUnitPoint.position;
            unit.FreezePosition();
        }

        // 吸い始めてから
        private IEnumerator AddForceTarget(Unit unit, PlayerModel player)
        {
            //タイミング的な問題で、調整。
            if (player.Myself)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
                player.UnitModel.Unit.springInput.SetActiveInput(false);
                player.UnitModel.Unit.springInput.isTouching = false;
                RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableItemIconButton(false);
                RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableSkillButton(false);
            }

            //振り回さっれるまで少し待つ
            yield return new WaitForSeconds(RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TornadoGetTime);

            //到達したらトラップ効果を発揮する
            int seconds = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.ConfusionSeconds;
            // EnterTrap repeats its own checks with isSkill false. An Aura-skilling unit that got
            // past the trigger check is still flung, but EnterTrap returns before confusing it
            // while isSkilling is set.
            PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>.Instance.EnterTrap(player, seconds, false);

            if (player.Myself)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableItemIconButton(true);
                RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableSkillButton(true);
            }
            
            // The angle starts at 90 degrees and gets a random offset. For example, with
            // TornadoAddForceRangeMax 20 the angle falls between 70 and 110 degrees; at exactly 90
            // the force is (0, TornadoForce), straight up.
            float fRangeRandom = 90f;
            fRangeRandom += Random.Range(
                -RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TornadoAddForceRangeMax,
                RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TornadoAddForceRangeMax);
            fRangeRandom *= Mathf.Deg2Rad;
            //吹っ飛ばされる力
            Vector2 v2Force = new Vector2(
                RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TornadoForce * Mathf.Cos(fRangeRandom),
                RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TornadoForce * Mathf.Sin(fRangeRandom));
            
            // The unit is thawed first so the physics force can move it.
            unit.ThawPosition();
            PhotonSingletonMonoBehaviour<Attack>.Instance.AddForceUnit(unit, v2Force);
            
            // 音再生
            SoundManager.Instance.Play(Sound.Battle.Se_Trap_Tornado_Blast);
            
            // Clears the caught flag after a further 0.5 seconds.
            StartCoroutine(this.RemoveTarget(player.UserId));
        }
        
        private IEnumerator RemoveTarget(int iUserId)
        {
            yield return new WaitForSeconds(0.5f);            
            PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>.Instance.EnterTrapStatusReverse(iUserId);
        }
    }
}
