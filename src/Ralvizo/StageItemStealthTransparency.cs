/*
 * Makes a player's unit invisible on every client for the item's duration. Process skips players
 * already in the stealth state, plays the sound locally and broadcasts a buffered RPC. Each client
 * then runs a coroutine that cancels SuperStar first, turns stealth on, waits and turns it off.
 * SetItemOperation switches the unit's shader on every client and records the state in
 * StateByItem. It hides option parts and spawn-point objects only when the viewing client's player
 * is on another team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Ralvizo
{
	// ステルスの挙動に関するクラス
	public class StageItemStealthTransparency : Ralvizo.PhotonSingletonMonoBehaviour<StageItemStealthTransparency>
	{
		/// <summary>
		/// RPC entry with an empty body.
		/// </summary>
		[PunRPC]
		public void StartLoadOffStealth()
		{

		}

		public void Process(PlayerModel player)
		{

			// 2017_2_17 重複使用不可措置
			if (player.UnitModel.StateByItem.Check(BattleItemType.StealthTransparency))
			{
				return;
			}

			// アイテム効果時間取得
			float time = player.UnitModel.UnitAbility.ItemEffect.GetDurationTime(BattleItemType.StealthTransparency);


			// サウンド
			SoundManager.Instance.Play(Sound.Battle.Se_Item_Hide);



			photonView.RPC("SetItemItemStealthTransparencySync", PhotonTargets.AllBuffered, player.UserId, time);
		}


		[PunRPC]
		public void SetItemItemStealthTransparencySync(int userId, float time)
		{
			PlayerModel player = PlayerController.Instance.GetPlayerByUserId(userId);

			StartCoroutine(setItemOperation(player, time));
		}


		IEnumerator setItemOperation(PlayerModel player, float time)
		{

			// フラグ チェック
			if(player.UnitModel.StateByItem.Check(BattleItemType.SuperStar))
			{
				// スーパースターを解除
				StageItemSuperStar.Instance.SetItemOperation(player, false);
			}


			SetItemOperation(player, true);
			yield return new WaitForSeconds(time);

			// 処理次第でスーパースターが起動しているケースがあった
			if(player.UnitModel.StateByItem.Check(BattleItemType.StealthTransparency))
			{
				SetItemOperation(player, false);
			}
		}


		// フラグ用に使用。これを呼び出してもステータスは変わらない
		public void SetItemOperation(PlayerModel player, bool isActive)
		{
			PlayerModel myPlayer = PlayerController.Instance.MyPlayer;
			Unit unit = player.UnitModel.Unit;

			if (isActive)
			{
				PhotonSingletonMonoBehaviour<EffectController<EffectUnitInvisible>>.Instance.PlaySetPosition( unit.transThis.position, false, false );

				// Teammates of the viewing client only get the invisible shader; opponents also
				// lose option parts and every spawn-point object.
				if( myPlayer.TeamId == player.TeamId )
				{
					unit.ChangeShaderInvisible();
				}
				else
				{
					unit.ChangeShaderInvisible();

					player.UnitModel.DisplayUnitOptionParts( false );
					for (int i = 0; i < unit.colliderBlock.objListEffSponePoint.Count; i++ )
					{
						unit.colliderBlock.objListEffSponePoint[i].SetActive(false);
					}
				}
			}
			else
			{
				if (myPlayer.TeamId == player.TeamId)
				{
					unit.ChangeShaderDefault();
				}
				else
				{
					unit.ChangeShaderDefault();

					player.UnitModel.DisplayUnitOptionParts( true );

					for (int i = 0; i < unit.colliderBlock.objListEffSponePoint.Count; i++ )
					{
						unit.colliderBlock.objListEffSponePoint[i].SetActive(true);
					}

				}
			}

			// Recorded last, so the duplicate check in Process and the end check in the coroutine
			// read the new state.
			player.UnitModel.StateByItem.ChangeState(BattleItemType.StealthTransparency, isActive);


		}
	}
}
