/*
 * Holds the entry points for the magic shoes item, but every method here only writes the same log
 * line and changes nothing on the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// マジックシューズの挙動に関するクラス
	/// </summary>
	public class StageItemMagicShoes : PhotonSingletonMonoBehaviour<StageItemMagicShoes>
	{
		public void Process(PlayerModel player)
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log("****************  マジックシューズは廃止 *********");
		}



		/// <summary>
		/// Logs once and ends after one frame.
		/// </summary>
		IEnumerator SetItemOperation(PlayerModel player)
		{
			// 2017_1_23　追加
			ValbeTec.StaticUnityLoggerT<Debug>.Log("****************  マジックシューズは廃止 *********");
			yield return null;
		}


		/// <summary>
		/// アイテム効果の取得
		/// </summary>
		[PunRPC]
		public void SetItemOperationSyncMagicShoes(int userId, bool isActive)
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log("****************  マジックシューズは廃止 *********");
		}
	}
}
