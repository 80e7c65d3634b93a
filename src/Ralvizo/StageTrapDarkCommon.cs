/*
 * Applies the darkness status through one shared PhotonView, whether a stage trap or a skill
 * causes it. EnterTrap runs on the client that detected the hit, returns at the first check that
 * rejects the unit, and otherwise broadcasts SetFallDarkTrapSync. Every client then runs a
 * coroutine that turns the status on, waits the adjusted duration and turns it off.
 */
namespace Ralvizo
{
    using System.Collections;
    using UnityEngine;

    public class StageTrapDarkCommon : PhotonSingletonMonoBehaviour<StageTrapDarkCommon>
    {
        /// <summary>
        /// With isSkill true the ability and invincibility checks are skipped. The skilling,
        /// warping, already-dark and CPU checks still apply, and IsCpuDurability also receives
        /// isSkill.
        /// </summary>
        public void EnterTrap(PlayerModel player, int seconds, bool isSkill = false)
        {
            // 生きているかチェック
            if (!player.IsAlive)
            {
                return;
            }

            // スキル使用系のTrapであればTrapDurabilityでは防がない
            if (!isSkill)
            {
                // トラップ無効化
                if (durability(player))
                {
                    return;
                }
            }

            // スキル発動中などのチェック
            if (player.UnitModel.Unit.isSkilling)
            {
                return;
            }

            // 瞬間移動中は無効化
            if (player.UnitModel.Unit.isWarping)
            {
                return;
            }

            // 発動中のチェック
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Dark))
            {
                // SetFallTrap sets the Dark state when the RPC arrives, so a unit already darkened
                // is not hit again until its coroutine turns the state off.
                return;
            }

            // 防ぐかどうかの判断
            if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player, isSkill))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return;
            }

            photonView.RPC("SetFallDarkTrapSync", PhotonTargets.AllBuffered, player.UserId, seconds, isSkill);
        }

        bool durability(PlayerModel player)
        {
            // トラップ無効
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Dark))
            {
                // Shows the invalid effect through StageAllTrapController before returning.
                // Invincibility returns true with no effect.
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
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
        public void SetFallDarkTrapSync(int userId, int seconds, bool isSkill)
        {
            PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

            StartCoroutine(setFallTrap(player, seconds, isSkill));
        }

        IEnumerator setFallTrap(PlayerModel player, int originalSeconds, bool isSkill)
        {
            // SE
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Dark);

            SetFallTrap(player, true);

            // ステータス変動の時間
            int seconds = player.UnitModel.UnitAbility.TrapDurability.GetTrapSeconds(BattleTrapType.Dark, originalSeconds, isSkill);

            // Waits the value GetTrapSeconds computes from originalSeconds and isSkill, not
            // originalSeconds itself. The int is converted to float seconds.
            yield return new WaitForSeconds(seconds);

            SetFallTrap(player, false);

            yield break;
        }

        public void SetFallTrap(PlayerModel player, bool isActive)
        {
            // フェード
            player.UnitModel.Unit.colliderBlock.SetActiveAbnormalEffDark(isActive);
			// The PinHole screen effect changes only on the client where the player is Myself. The
			// unit's dark effect and trap state change on every client.
			if (player.Myself) {
				if(isActive){
					RalvizoSingletonMonoBehaviour<PinHole>.Instance.setActive(true);
				}else{
					RalvizoSingletonMonoBehaviour<PinHole>.Instance.setActive(false);
				}
			}
            // 暗闇状態変更
            player.UnitModel.StateByTrap.ChangeState(BattleTrapType.Dark, isActive);
        }
    }
}
