/*
 * Handles a thorn hit: an HP cut plus a knockback. EnterTrap stops for a dead, invincible, warping
 * or skilling player, or when IsCpuDurability blocks the hit. Otherwise it computes the remaining
 * HP and sends it to all clients through a buffered RPC on StageAllTrapController. The knockback
 * is computed and applied only on the calling client: the unit's velocity is zeroed, and after one
 * frame the force is applied. The durability rate scales the force, but it does not stop the HP
 * cut.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// トラップ(トゲ)処理
    /// </summary>
    public class StageTrapThornCommon : PhotonSingletonMonoBehaviour<StageTrapThornCommon>
    {
        //------------------------------------------------------------------------------
        /// <summary>判定</summary>
        public void EnterTrap(PlayerModel player, Vector3 v3TrapPos, int cutHpRate, float fAddForceX, float fAddForceY)
        {
            // 死んだら無視
            if (!player.IsAlive) { return; }

            // Only invincibility counts here; no ability check is made for thorns at this step.
            if (durability(player))
            {
                return;
            }

            //ワープ中の判定
            if (player.UnitModel.Unit.isWarping) { return; }

            //スキル中の判定
            if (player.UnitModel.Unit.isSkilling) { return; }

            // false means the hit is treated as a non-skill hit.
            if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player,false))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                // No HP change and no knockback happen in this case.
                return;
            }

            //減らす部分はItemでやらないと同期に問題が出てしまったのでスキルでは共通処理になっている

            //現在のステータスから減らす値を計算して送る
            int remain = BattleCalcLogic.GetTrapThornRemainHp(player, cutHpRate);
            // Every client sets the same remaining HP computed here.
            PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.photonView.RPC("SetStaminaView", PhotonTargets.AllBuffered, player.UserId, remain);

            // Computed after the HP RPC, so a rate of zero removes only the push, not the damage.
            Vector2 v2Velocity = calcVelocity( player, v3TrapPos, fAddForceX, fAddForceY );

            // The push runs only on this client.
            StartCoroutine(AddForceUnit(player.UnitModel.Unit, v2Velocity));
        }

        /// <summary>
        /// Returns true only when the unit is invincible.
        /// </summary>
        private bool durability(PlayerModel player)
        {
            // The invincible flag alone blocks the hit.
            if (player.UnitModel.Unit.isInvicible)
            {
                return true;
            }

            // Returned for any unit that is not invincible.
            return false;
        }

        /// <summary>指定したユニットに物理的な力を加える</summary>
        private IEnumerator AddForceUnit(Unit unit, Vector2 v2Velocity)
        {
            //クリア
            unit.rigidThis.velocity = Vector3.zero;

            //1フレーム待つ
            yield return null;

            //ブロック側で移動切っちゃうので1フレーム後に動かす
            PhotonSingletonMonoBehaviour<Attack>.Instance.AddForceUnit(unit, v2Velocity);
        }

        /// <summary>吹き飛ぶ力を計算する</summary>
        private Vector2 calcVelocity( PlayerModel player, Vector3 v3TrapPos, float fAddForceX, float fAddForceY )
        {
            // The unit's world x position is compared with the trap's x position.
            Unit unit = player.UnitModel.Unit;
            // Starts from the configured forces.
            Vector2 v2Velocity = new Vector2(fAddForceX, fAddForceY);
            //トゲ下の座標がユニットより左にいたら右に飛ばす
            if( v3TrapPos.x > unit.transThis.position.x )
            {
                // Pushes left when the trap is to the right of the unit; with a force X of 5, trap
                // x 2 and unit x 1, the result is -5.
                v2Velocity.x = v2Velocity.x * -1;
            }

            // Overwritten on the next line.
            float rate = 1f;

            // GetRate is a percentage; a rate of 30 gives 0.7.
            rate = (100 - player.UnitModel.UnitAbility.TrapDurability.GetRate(BattleTrapType.Thorn))/100f;
            // Rates above 100 are clamped, so 120 gives 0 instead of -0.2.
            rate = rate >= 0 ? rate : 0;

            // The invalid effect is shown only for full negation.
            if (rate == 0f)
            {
                // The effect is placed at element 1 of objListEffPoint.
                PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.PlaySetTansform(player.UnitModel.Unit.objListEffPoint[1].transform, false);
            }


            // Both force components are scaled, so a rate of 0.7 turns (5, 8) into (3.5, 5.6).
            return v2Velocity * rate;
        }
    }
}
