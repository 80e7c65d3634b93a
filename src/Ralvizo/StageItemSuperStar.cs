/*
 * Handles the invincibility item. Process ignores players already holding it, and for boss players
 * it just clears the held item. Otherwise it plays the sound locally and sends a buffered RPC with
 * the duration to every client. Each client's coroutine first ends stealth transparency if active,
 * turns invincibility on, waits the duration, and turns it off only if it is still on. Switching
 * either way sets the unit's isInvicible flag, shader and effect object, and clears every trap
 * state before updating the item flag. The bomb and burn handlers read isInvicible and ignore the
 * unit while it is set.
 */
using UnityEngine;
using System.Collections;
namespace Ralvizo
{
	/// <summary>
	/// Stage item super star.
	/// </summary>
	public class StageItemSuperStar : PhotonSingletonMonoBehaviour<StageItemSuperStar>
	{
		[PunRPC]
		public void StartLoadOffSuperStar()
		{
		}
        
		public void Process(PlayerModel player)
		{
			if (player.UnitModel.StateByItem.Check(BattleItemType.SuperStar))
				return;

            //BossPlayerは再取得不可にする
            if (player.IsBoss)
            {
                // Boss players lose the held item with no effect and no sound.
                player.Item.Clear();
                return;
            }

			float duration = player.UnitModel.UnitAbility.ItemEffect.GetDurationTime(BattleItemType.SuperStar);
			Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Item_Invincible);
			photonView.RPC("SetItemItemSuperStarSync", PhotonTargets.AllBuffered, new object[] { player.UserId, duration });
		}

		[PunRPC]
		public void SetItemItemSuperStarSync(int userId, float time)
		{
			PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
			StartCoroutine(setItemOperation(player, time));
		}

		private IEnumerator setItemOperation(PlayerModel player, float time)
		{
			// もしステルス透明状態だったらスーパースター実行前に解除
			if (player.UnitModel.StateByItem.Check(BattleItemType.StealthTransparency))
			{
				// Stealth is ended before activation, so the two item states are never both set by
				// this path.
				PhotonSingletonMonoBehaviour<StageItemStealthTransparency>.Instance.SetItemOperation(player, false);
			}

			SetItemOperation(player, true);
			yield return new WaitForSeconds(time);

			// もし解除されていなかったらここでも解除
			if (player.UnitModel.StateByItem.Check(BattleItemType.SuperStar))
			{
				SetItemOperation(player, false);
			}
		}
        
		public void SetItemOperation(PlayerModel player, bool isActive)
		{
			Unit unit = player.UnitModel.Unit;
			// The effect object created on activation is stored on the unit, so deactivation can
			// hand that same instance back to the effect controller.
			if (isActive)
			{
				// あらゆる効果を受け付けないように
				unit.isInvicible = true;

				// 無敵用シェーダーに変更
				unit.ChangeShaderInvicible();

				// 無敵エフェクト
				unit.objInvicibelEff = PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.
					PlaySetTansformMakeOnly(player.UnitModel.Unit.objListEffPoint[1].transform, true);
			}
			else
			{
				// あらゆる効果を受けられるように
				unit.isInvicible = false;

				// デフォルトマテリアルに変更
				unit.ChangeShaderDefault();

				// 無敵エフェクトを消す
				PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.BackPositionEff(unit.objInvicibelEff);
			}

			// つららなど発現トラップ系統をクリア
			player.UnitModel.StateByTrap.ClearAll();

			// やることやったらStateをActiveを操作
			player.UnitModel.StateByItem.ChangeState(BattleItemType.SuperStar, isActive);
		}
	}
}
