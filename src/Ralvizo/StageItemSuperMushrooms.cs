/*
 * Handles the giant-mushroom item. Process runs where the item is picked up: it ignores players
 * already under the effect, plays the sound locally and sends a buffered RPC with the user id and
 * duration. Each client then starts a coroutine that turns the effect on, waits the duration and
 * turns it off. Turning it on first ends the shrink trap, then enlarges the unit, applies
 * calculated power, attack and defense, and plays the giant effect. The item state flag is written
 * last in both directions, and Process reads that flag.
 */
using UnityEngine;
using System.Collections;
using Lorroren.Common;

namespace Ralvizo
{
	// キノコ拡大.
	public class StageItemSuperMushrooms : PhotonSingletonMonoBehaviour<StageItemSuperMushrooms>
	{

		public void Process(PlayerModel player)
		{
			// The flag stays set for the whole duration, so a second pickup neither stacks nor
			// refreshes the timer.
			if (player.UnitModel.StateByItem.Check(BattleItemType.SuperMushrooms))
				return;

			float duration = player.UnitModel.UnitAbility.ItemEffect.GetDurationTime(BattleItemType.SuperMushrooms);
			SoundManager.Instance.Play(Sound.Battle.Se_Item_Giant);
			// AllBuffered also delivers the call to clients that join later, and each one starts
			// its own full-length timer.
			photonView.RPC("SetItemItemSuperMushroomsSync", PhotonTargets.AllBuffered, new object[] { player.UserId, duration});
		}

		// 装飾状態の解除.
		private void Integrity(PlayerModel player)
		{
			// 縮小の解除
			if(player.UnitModel.StateByTrap.Check(BattleTrapType.Minimum))
                PhotonSingletonMonoBehaviour<StageTrapMinimumCommon>.Instance.SetFallTrap(player,false,0,0);
		}

		[PunRPC]
		public void SetItemItemSuperMushroomsSync(int userId, float time)
		{
			PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
			StartCoroutine(setItemOperation(player, time));
		}

		private IEnumerator setItemOperation(PlayerModel player, float time)
		{
			SetItemOperation(player, true);
			// The wait is in scaled game time. The state flag stays true throughout, which is what
			// makes Process ignore further pickups.
			yield return new WaitForSeconds(time);
			SetItemOperation(player, false);
		}

		public void SetItemOperation(PlayerModel player, bool isActive)
		{
            // ここでパワーとアタックのスキル発動
            float power      = BattleCalcLogic.GetSuperMushroomsPower(player);
            // The three values are computed on every call, but only the activation branch uses
            // them.
            float attack     = BattleCalcLogic.GetSuperMushroomsAttack(player);
            float defense    = BattleCalcLogic.GetSuperMushroomsDefense(player);

			// Integrity runs before the resize, so a shrunk player leaves the shrink state before
			// the giant scale is applied.
			if (isActive)
			{
				// 装飾状態の解除
				Integrity(player);

                //  キノコサイズの変更
                player.UnitModel.Unit.ChangeUnitSize(StageItemEntity.Instance.MaximumLocaleScale);
                player.UnitModel.Unit.ChangeModelSize(Vector3.one);

                // パラメーター補正
                player.UnitModel.SetParamPower(power);
				player.UnitModel.SetParamAttack(attack);
				player.UnitModel.SetParamDefense(defense);

				// 見た目も加工する
                PhotonSingletonMonoBehaviour<EffectController<EffectUnitGiant>>.Instance.PlaySetTansform(
					player.UnitModel.Unit.colliderBlock.objListEffSponePoint[0].transform, false);
            }
			else
			{
				// Size and parameters are restored only while the flag is still set. If the effect
				// was already cleared, only the final flag write happens.
				if (player.UnitModel.StateByItem.Check(BattleItemType.SuperMushrooms))
				{
					// サイズ戻したり
                    player.UnitModel.Unit.ChangeUnitSize(player.UnitModel.DefalutUnitParam.UnitSize);
                    player.UnitModel.Unit.ChangeModelSize(Vector3.one);
                    player.UnitModel.ClearUnitParam();
				}
			}

			// やることやったらStateのActiveを操作
			player.UnitModel.StateByItem.ChangeState(BattleItemType.SuperMushrooms, isActive);

		}
	}
}
