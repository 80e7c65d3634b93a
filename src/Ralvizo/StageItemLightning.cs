/*
 * Hits every team other than the user's with a timed stat-cut trap. Process skips if the item
 * state already shows the effect, plays the thunder sound locally and broadcasts the user's team
 * id. Every client starts the screen dimmer and applies the trap to its own player when that
 * player is on another team. The master client also applies it to each player not on that team.
 */
using UnityEngine;


namespace Ralvizo
{
	/// <summary>
	/// サンダーの挙動に関するクラス
	/// </summary>
	public class StageItemLightning : PhotonSingletonMonoBehaviour<StageItemLightning>
	{
		public void Process(PlayerModel player)
		{
			// 2017_2_17 重複使用不可措置
			if (player.UnitModel.StateByItem.Check(BattleItemType.Lightning))
			{
				return;
			}

			// サウンド
			SoundManager.Instance.Play( Sound.Battle.Se_Item_Thunder );

			photonView.RPC("SetItemOperation", PhotonTargets.AllBuffered, player.TeamId);
		}



		[PunRPC]
		public void SetItemOperation( int teamId )
		{

			// Duration and cut rate come from the shared trap settings, not from the using
			// player's item effect.
			int time = StageTrapEntity.Instance.MinimumSeconds;

			int cutRate = StageTrapEntity.Instance.MinimumCutStatusRate;

			// Dimmerを起動
			BattleUIMainCanvas.Instance.SetStartThunder();

			PlayerModel pm = PlayerController.Instance.MyPlayer;

			if( pm.TeamId != teamId )
			{
				StageTrapMinimumCommon.Instance.EnterTrap( pm, time, cutRate );
			}

			// マスタークライアント以外はここで終わってくだされ
			if (!PhotonNetwork.isMasterClient)
			{
				return;
			}

			// 元になっているプレイヤーのチームが被る
			foreach (PlayerModel p in PlayerController.Instance.AllPlayerList)
			{
				// Players on the user's team, the user included, are skipped.
				if (p.TeamId == teamId)
				{
					continue;
				}

				StageTrapMinimumCommon.Instance.EnterTrap( p, time, cutRate );
			}





		}




	}
}
