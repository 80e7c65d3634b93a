/*
 * Response to restoring stamina with coins: a success flag, the updated user record and the coins
 * held.
 */
using System;
using Lorroren.Http;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// コインを使ってスタミナを回復する戻り値
	/// </summary>
	[MsgpackTypemap]
	public class UserDataUseCoinStaminaRes : AppResBase
	{
		public Boolean result;
		public UserDataRecord userDataRecord;
		public Int32 holdCoinNum;

	}
}
