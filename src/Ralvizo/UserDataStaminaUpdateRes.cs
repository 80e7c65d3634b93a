/*
 * Response to a stamina update: a success flag, the updated user record, the user's items, and the
 * coins held and needed.
 */
using System;
using Lorroren.Http;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// スタミナ更新API戻り値
	/// </summary>
	[MsgpackTypemap]
	public class UserDataStaminaUpdateRes : AppResBase
	{
		public Boolean result;
		public UserDataRecord userDataRecord;
		public UserItemDataRecord[] userItemDataList;

		/// <summary>
		/// 所持コイン数
		/// </summary>
		public Int32 holdCoinNum;
		public Int32 needCoinNum;
	}
}
