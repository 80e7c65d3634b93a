/*
 * Applies heart item healing to a player on every client. Process clears a boss player's items
 * without healing. Otherwise it picks one of three buffered RPCs by item type, and each RPC heals
 * the player by a percentage of max HP taken from that player's item effect rate.
 */
using UnityEngine;

using Ralvizo;

namespace Ralvizo
{
	/// <summary>
	/// ステージ用ハートアイテムの挙動に関するクラス
	/// </summary>
	public class StageItemHeart : PhotonSingletonMonoBehaviour<StageItemHeart>
	{
		public void Process(PlayerModel player, BattleItemType itemType)
		{
			// Boss players get no heal; their held items are cleared instead.
			if(player.IsBoss)
			{
				player.Item.Clear();
				return;
			}

			switch(itemType)
			{
			// HeartHalf and HeartAll each have their own rate; any other type falls to the rate
			// looked up for BattleItemType.None.
			case BattleItemType.HeartHalf : photonView.RPC("RecoveryHpSyncSmall", PhotonTargets.AllBuffered, player.UserId); break;
			case BattleItemType.HeartAll  : photonView.RPC("RecoveryHpSyncBig"  , PhotonTargets.AllBuffered, player.UserId); break;
			default : 		   	   			photonView.RPC("RecoveryHpSyncStageHeart",PhotonTargets.AllBuffered, player.UserId); break;
			}
		}

		int getRecoveryHp(PlayerModel player, int nowHp, int maxHp, BattleItemType type)
		{
			int value = player.UnitModel.UnitAbility.ItemEffect.GetRecoveryRate(type);
			// The rate is a percentage of max HP, truncated toward zero: a rate of 25 with MaxHp
			// 1001 gives 250.25, returned as 250.
			return (int)(maxHp * (value / 100f));
		}



		[PunRPC]
		public void RecoveryHpSyncSmall( int userId )
		{
			PlayerModel player = PlayerController.Instance.GetPlayerByUserId(userId);
			BattleUnitModel.UnitParameter unitParameter = player.UnitModel.UnitParam;

			int value = getRecoveryHp(player, unitParameter.Hp, unitParameter.MaxHp, BattleItemType.HeartHalf);

			// Runs on every client, late joiners included, because the call was sent AllBuffered.
			player.Recovery(value, Sound.Battle.Se_Item_Heal);
		}

		[PunRPC]
		public void RecoveryHpSyncBig( int userId )
		{
			PlayerModel player = PlayerController.Instance.GetPlayerByUserId(userId);
			BattleUnitModel.UnitParameter unitParameter = player.UnitModel.UnitParam;

			int value = getRecoveryHp(player, unitParameter.Hp, unitParameter.MaxHp, BattleItemType.HeartAll);

			player.Recovery(value, Sound.Battle.Se_Item_Heal);
		}

		[PunRPC]
		public void RecoveryHpSyncStageHeart( int userId )
		{
			PlayerModel player = PlayerController.Instance.GetPlayerByUserId(userId);
			BattleUnitModel.UnitParameter unitParameter = player.UnitModel.UnitParam;

			int value = getRecoveryHp(player, unitParameter.Hp, unitParameter.MaxHp, BattleItemType.None);

			player.Recovery(value, Sound.Battle.Se_Item_Heal);
		}

	}
}
