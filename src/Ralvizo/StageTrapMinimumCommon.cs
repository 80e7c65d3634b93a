/*
 * Shrinks a player and lowers the player's power and bounce for a time, then restores them.
 * EnterTrap checks on the calling client and sends a buffered RPC to all clients. Each client
 * computes power and bounce from the cut rate, applies the shrink, waits the ability-adjusted
 * seconds, and restores the values. There is no check for an existing Minimum state, so a second
 * entry starts another coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    //==============================================================================
    /// <summary>
    /// トラップ(縮小)処理
    /// </summary>
    //==============================================================================
    public class StageTrapMinimumCommon : PhotonSingletonMonoBehaviour<StageTrapMinimumCommon>
    {
        //------------------------------------------------------------------------------

        /// <summary>ユニット縮小判定</summary>
        public void EnterTrap(PlayerModel player, int seconds, int cutRate, bool isSkill = false)
        {
            // 死んだら無視
            if (!player.IsAlive) { return; }

            // isSkill skips the durability check.
            if (!isSkill && durability(player))
            {
                // When the unit is protected, no RPC is sent and nothing changes.
                return;
            }

            //スキル中の判定
            if (player.UnitModel.Unit.isSkilling) { return; }

            //ワープ中の判定
            if (player.UnitModel.Unit.isWarping) { return; }

            // isSkill is not part of the RPC, so the duration on every client is computed as a
            // non-skill hit.
            photonView.RPC("SetFallMinimumTrapSync", PhotonTargets.AllBuffered, player.UserId, seconds, cutRate );
        }

        /// <summary>
        /// Returns true when the ability negates Minimum, which also shows the invalid effect, or
        /// when the unit is invincible, which shows nothing.
        /// </summary>
        private bool durability(PlayerModel player)
        {
            //耐久
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Minimum))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                // The effect above has already been shown by the time this returns.
                return true;
            }

            // Invincibility blocks the shrink without the invalid effect.
            if (player.UnitModel.Unit.isInvicible)
            {
                return true;
            }

            // Returned only when the unit has no protection.
            return false;
        }

        //‐----------------------------------------------------------------------------
        /// <summary>縮小トラップ発動時の同期を行う</summary>
        [PunRPC]
        public void SetFallMinimumTrapSync(int userId, int seconds, int cutRate)
        {
            // Runs on every client, including late joiners because the RPC is buffered.
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

            // Each client times the shrink on its own coroutine.
            StartCoroutine(setFallTrap(player, seconds, cutRate));
        }

        //‐----------------------------------------------------------------------------
        /// <summary>縮小トラップ発動</summary>
        private IEnumerator setFallTrap(PlayerModel player, int originalSeconds, int cutRate)
        {
            // Power and bounce are computed on each client from that client's copy of the player.
            float power = BattleCalcLogic.GetTrapMinimumPower(player, cutRate);
            float bounce = BattleCalcLogic.GetTrapMinimumBounce(player, cutRate);

            // The shrink takes effect before the duration is computed.
            SetFallTrap(player, true, power, bounce);

            // The duration is adjusted by the unit's durability ability; false means a non-skill
            // hit.
            int seconds = player.UnitModel.UnitAbility.TrapDurability.GetTrapSeconds(BattleTrapType.Minimum, originalSeconds, false);

            //指定した秒数待機
            yield return new WaitForSeconds(seconds);

            // The restore values come from DefalutUnitParam.
            BattleUnitModel.UnitParameter param = player.UnitModel.DefalutUnitParam;
            //指定した秒数後、縮小状態を解除する
            SetFallTrap(player, false, param.Power, param.Bounce);
        }

        /// <summary>
        /// Applying plays the effect, ends super mushroom, shrinks the collider and the model, and
        /// sets power and bounce. Releasing runs only if the Minimum state is set; it restores the
        /// sizes and clears the parameter overrides. The state is changed last, so the release
        /// check reads the state that was set when the shrink was applied.
        /// </summary>
        public void SetFallTrap(PlayerModel player, bool isActive, float power, float bounce)
        {
            //状態に応じてエフェクトの切り替え
            if (isActive)
            {
                //エフェクト再生
                SetEff(player.UnitModel.Unit);

                //スーパーきのこ状態は少し大きくなるので、喰らった場合は強制解除する
                Integrity(player);

                //縮小した大きさ
                player.UnitModel.Unit.ChangeUnitSize(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fMinimumColliderSize);
                // The model is scaled uniformly by the configured size.
                player.UnitModel.Unit.ChangeModelSize(Vector3.one * RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fMinimumModelSize);
                // The cast drops the fraction, so a power of 12.9 becomes 12.
                player.UnitModel.SetParamPower((int)power);
                player.UnitModel.SetParamBounce(bounce);

                //se再生
                Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Item_Thunder);

            }
            else if (player.UnitModel.StateByTrap.Check(BattleTrapType.Minimum))
            {
                //元の大きさに戻す
                player.UnitModel.Unit.ChangeUnitSize(player.UnitModel.DefalutUnitParam.UnitSize);
                // The model returns to unit scale, and the collider returns to
                // DefalutUnitParam.UnitSize.
                player.UnitModel.Unit.ChangeModelSize(Vector3.one);
                // The parameter overrides set during the shrink are dropped here.
                player.UnitModel.ClearUnitParam();
            }

            // Also runs on a release that found no Minimum state, which leaves the state cleared.
            player.UnitModel.StateByTrap.ChangeState(BattleTrapType.Minimum, isActive);
        }

        private void SetEff(Unit unit)
        {
            // Element 1 of objListEffPoint anchors the effect, so the list needs at least two
            // entries.
            Vector3 pos = unit.objListEffPoint[1].transform.position;
            // The lightning item effect is reused at that point.
            PhotonSingletonMonoBehaviour<EffectController<EffectItemLightning>>.Instance.PlaySetPosition(pos, false, false);
        }

        /// <summary>スーパーきのこ状態チェック</summary>
        private void Integrity(PlayerModel player)
        {

            //スーパーきのこ状態
            if (player.UnitModel.StateByItem.Check(BattleItemType.SuperMushrooms))
            {
                //スーパーきのこ状態を解除
                PhotonSingletonMonoBehaviour<StageItemSuperMushrooms>.Instance.SetItemOperation(player, false);
            }
        }
    }
}
