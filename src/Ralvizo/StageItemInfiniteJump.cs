/*
 * Grants a player infinite jumping for a timed period. Process skips players whose item state
 * already shows the effect, plays the sound locally and broadcasts a buffered RPC. Each client
 * then runs a coroutine that turns the jump ability on, waits the item's duration and turns it
 * off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Ralvizo
{
	/// <summary>
	/// レインボーフェザーの挙動に関するクラス
	/// </summary>
	public class StageItemInfiniteJump : PhotonSingletonMonoBehaviour<StageItemInfiniteJump>
	{
		public void Process(PlayerModel player)
		{
			// 2017_2_17 重複使用不可措置
			if (player.UnitModel.StateByItem.Check(BattleItemType.InfiniteJump))
			{
				return;
			}

			// アイテム効果時間取得
			float time = player.UnitModel.UnitAbility.ItemEffect.GetDurationTime(BattleItemType.InfiniteJump);

			// 音鳴らし
			SoundManager.Instance.Play(Sound.Battle.Se_Item_Invincible);

			photonView.RPC("SetItemItemInfiniteJumpSync", PhotonTargets.AllBuffered, player.UserId, time);
		}


		[PunRPC]
		public void SetItemItemInfiniteJumpSync(int userId, float time)
		{
			PlayerModel player = PlayerController.Instance.GetPlayerByUserId(userId);

			// The duration comes from the sender, so every client times the effect with the same
			// value.
			StartCoroutine(setItemOperation(player, time));
		}


		IEnumerator setItemOperation(PlayerModel player, float time)
		{
			SetItemOperation(player, true);

			yield return new WaitForSeconds(time);

			SetItemOperation(player, false);

		}


		// フラグ用に使用。これを呼び出してもステータスは変わらない
		public void SetItemOperation(PlayerModel player, bool isActive)
		{
			Unit unit = player.UnitModel.Unit;

			if( isActive )
			{
				// Double jumping is cleared only when the effect turns on.
				unit.SetIsDoubleJumping(false);
			}

			unit.isCanInfiniteJump = isActive;

			// Keeps the collider block in step with the unit's infinite jump flag.
			unit.colliderBlock.SetActiveInfiniteJump(isActive);
		}






	}
}
