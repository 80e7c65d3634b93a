using System;
using Lorroren.Http;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// スタミナ回復アイテム使用API引数
	/// </summary>
	public class UserDataUseStaminaItemReq : AppReqBase
	{
		/// <summary>
		/// 使用するアイテムのID
		/// </summary>
		public Int32 useItemMstId;
	}

}
