/*
 * Response to using a stamina item: a success flag, the updated user record and one item record.
 */
using System;
using Lorroren.Http;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// スタミナ回復アイテム使用API戻り値
	/// </summary>
	[MsgpackTypemap]
	public class UserDataUseStaminaItemRes : AppResBase
	{
		public Boolean result;
		public UserDataRecord userDataRecord;
		public UserItemDataRecord userItemDataRecord;
	}
}
