/*
 * Handles the warp item. Process runs on the picking client: it draws a random respawn point,
 * plays the sound and sends a buffered RPC with the user id and that destination. On each client,
 * SetWarpEff ends any ice trap, plays warp effects at the unit and at the destination, freezes the
 * unit, moves it to the receive-attack layer and sets isWarping. A coroutine then waits fWaitTime,
 * after which MoveWarp places the unit, unfreezes it, restores its own layer and clears isWarping.
 * The bomb and burn handlers ignore the unit while isWarping is set.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
	/// <summary>
	/// ワープ
	/// </summary>
	public class StageItemWarp : PhotonSingletonMonoBehaviour<StageItemWarp>
	{
		// ワープまでの待ち時間
		[SerializeField, FloatLabel("ワープまでの待機時間")]
		private float fWaitTime;

		/// <summary>
		/// ワープする
		/// </summary>
		/// <param name="player">Player.</param>
		public void Process(PlayerModel player)
		{
			//　無敵時間があるので同じアイテムは取らせない
			if (player.UnitModel.StateByItem.Check(BattleItemType.Warp))
				return;

			Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Item_Warp);
			// The point is drawn once and sent as an RPC argument, so every client moves the unit
			// to the same place instead of drawing its own.
			Vector3 position = GetResponePoint();

            // The Vector3 travels as an RPC parameter, so receivers use the sender's value
            // directly.
            photonView.RPC("SetWarpEff", PhotonTargets.AllBuffered, new object[]{ 
				player.UserId, 
				position
			});

		}

		/// <summary>
		/// ワープするポイントを抽選する
		/// </summary>
		/// <returns>The response point.</returns>
		private Vector3 GetResponePoint()
		{
			// 値を抽選して...
			var num = Random.Range(0, RalvizoSingletonMonoBehaviour<ResponeLocation>.Instance.responeLocationList.Count);
			// The integer overload of Random.Range excludes the upper bound. With 4 locations, num
			// is 0 to 3, which is always a valid index.
			return RalvizoSingletonMonoBehaviour<ResponeLocation>.Instance.responeLocationList[num].position;
		}

		/// <summary>
		/// ワープするまでの待ち時間
		/// </summary>
		/// <returns>The warp.</returns>
		/// <param name="player">Player.</param>
		/// <param name="position">Position.</param>
		private IEnumerator WaitWarp(PlayerModel player, Vector3 position)
		{
			// 待ち時間
			yield return new WaitForSeconds(fWaitTime);

			// The unit is moved only after the full wait, so the two effects and the frozen blast
			// motion play first.
			MoveWarp(player, position);
		}

		/// <summary>
		/// ワープ処理
		/// </summary>
		/// <param name="player">Player.</param>
		private void MoveWarp(PlayerModel player, Vector3 position)
		{
			Unit unit = player.UnitModel.Unit;
            unit.transThis.position = position;
			unit.ThawPosition();
			unit.unitMotion.Wait();
			// This undoes the switch to RECEIVE_ATTACK_UNIT made in SetWarpEff by returning the
			// unit to its own layer.
			unit.SetGameObjectLayer(unit.layerName);
            // ワープフラグOFF
			unit.isWarping = false;

			// Only AI units get an explicit resume. Player units rely on the Wait motion set
			// above.
			if (player.UnitModel.Unit.isAI)
			{
				player.UnitModel.Unit.unitAI.StartMoveWait();
			}
		}

		/// <summary>
		/// ワープまでの演出
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="position">Position.</param>
		[PunRPC]
		private void SetWarpEff(int userId, Vector3 position)
		{
			PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
			Unit unit = player.UnitModel.Unit;
            
            // The ice trap is ended before freezing, so the ice state does not carry over to the
            // new position.
            if (player.UnitModel.StateByTrap.Check(BattleTrapType.Ice))
                PhotonSingletonMonoBehaviour<StageTrapIceCommon>.Instance.SetFallTrap(player, false);

            // エフェクトの再生
            PhotonSingletonMonoBehaviour<EffectController<EffectItemWarp>>.Instance.PlaySetPosition(
				unit.colliderBlock.objListEffSponePoint[1].transform.position, true, false);
			// The second effect plays at the destination, so observers see both ends of the warp
			// at the same time.
			PhotonSingletonMonoBehaviour<EffectController<EffectItemWarp>>.Instance.PlaySetPosition(position, true, false);
			// 位置を固定してワープ演出
            unit.FreezePosition();
			unit.unitMotion.Blast_B();
			// The unit stays on this layer until MoveWarp restores it after fWaitTime.
			unit.SetGameObjectLayer(LayerName.RECEIVE_ATTACK_UNIT);
            // ワープフラグON
			unit.isWarping = true;

			// Every client runs its own timer, so each one moves the unit fWaitTime after the RPC
			// reaches it.
			StartCoroutine(WaitWarp(player, position));
		}

	}
}
