/*
 * Request that carries the stamina amount to use as a 32-bit int.
 */
using System;
using Lorroren.Http;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// スタミナ更新API引数
	/// </summary>
	public class UserDataStaminaUpdateReq : AppReqBase
	{
		public Int32 useStamina;
	}

}
