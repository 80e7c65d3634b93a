/*
 * Resolves fire hits. EnterTrap drops dead players, durable or invincible players (skipped for
 * skill burns), skilling, warping, already burning and CPU-invincible players. It then sends an
 * unbuffered RPC to all clients. On each client, setFallTrap sets the Burn state, then once per
 * second, while the player is alive and still burning, computes the remaining HP and applies it
 * locally. The state and UI are cleared when the loop ends.
 */
using UnityEngine;
using System.Collections;
using Lorroren.Common;

namespace Ralvizo
{
	public class StageTrapBurnCommon : PhotonSingletonMonoBehaviour<StageTrapBurnCommon>
	{
		// 火トラップの判定
		public void EnterTrap(PlayerModel player, int seconds, int cutRate, bool isSkill = false)
		{
			// Death回避
			if (!player.IsAlive)
			{
				return;
			}

            // 耐久スキルのフィルタ
			if (!isSkill && durability(player))
            {
                return;
            }

			// スキル中
			if (player.UnitModel.Unit.isSkilling)
			{
				return;
			}

			// ワープ中
			if (player.UnitModel.Unit.isWarping)
			{
				return;
			}

			// すでに燃えている時
			if (player.UnitModel.StateByTrap.Check(BattleTrapType.Burn))
			{
				return;
			}

			// Cpuの無敵処理
			if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player, isSkill))
			{
				PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
				return;
			}
			
			// Sent to every client in the room, so each runs the same tick loop.
			photonView.RPC("SetFallBurnTrapSync", PhotonTargets.All, new object[]{
				player.UserId, // 発火プレイヤー
				seconds,       // 何秒継続？
				cutRate,        // HPの何％減った値を永続していくか
				isSkill        // スキル
			});


		}
		/// <summary>
		/// Durability is checked first, so an invincible player who also has burn durability still
		/// sees the invalid effect.
		/// </summary>
		private bool durability(PlayerModel player)
        {
            // 耐久スキルのフィルタ
            if (player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Burn))
            {
                PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
                return true;
            }
            // 無敵の時
            if (player.UnitModel.Unit.isInvicible)
            {
                return true;
            }
            return false;
        }
		
		[PunRPC]
		public void SetFallBurnTrapSync(int userId, int seconds, int cutRate, bool isSkill)
		{
			PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
			StartCoroutine(setFallTrap(player, seconds, cutRate, isSkill));
		}

		private IEnumerator setFallTrap(PlayerModel player, int originalSeconds, int cutRate, bool isSkill)
		{
			SoundManager.Instance.Play(Sound.Battle.Se_Trap_Burn);
			SetFallTrap(player, true);

			// The base duration is adjusted by the player's burn durability before the loop
			// starts.
			int seconds = player.UnitModel.UnitAbility.TrapDurability.GetTrapSeconds(
				BattleTrapType.Burn, originalSeconds, isSkill);

			// For example, 3 seconds gives up to 3 ticks, at 1s, 2s and 3s after the start.
			for (int i=0; i<seconds; i++)
			{
				if (!player.UnitModel.StateByTrap.Check(BattleTrapType.Burn))
				{
					SoundManager.Instance.Stop(Sound.Battle.Se_Trap_Burn);
					break;
				}

				if (!player.IsAlive)
				{
					SoundManager.Instance.Stop(Sound.Battle.Se_Trap_Burn);
					break;
				}
				yield return new WaitForSeconds(1.0f);
				// Rechecked after the wait, so no tick lands on a player who died or whose Burn
				// state was cleared during that second, for example by SuperStar.
				if (!player.IsAlive || !player.UnitModel.StateByTrap.Check(BattleTrapType.Burn))
				{
					SoundManager.Instance.Stop(Sound.Battle.Se_Trap_Burn);
					break;
				}
				int remainHp = BattleCalcLogic.GetTrapBurnRemainHp(player, cutRate);
				player.UpdateHp(remainHp);
				SoundManager.Instance.Play(Sound.Battle.Se_Trap_Burn);
			}

			// This also runs after any break, so the state, the unit effect and the local UI are
			// always cleared.
			SetFallTrap(player, false);
		}


		public void SetFallTrap(PlayerModel player, bool isActive)
		{
			player.UnitModel.StateByTrap.ChangeState(BattleTrapType.Burn, isActive);
			player.UnitModel.Unit.colliderBlock.SetActiveAbnormalEffBurn(isActive);
			// The abnormal-state UI is updated only for the local player.
			if (player.Myself)
			{
				RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetAbnormalBurn(isActive);
			}
		}
	}
}
