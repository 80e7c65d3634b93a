/*
 * Response that wraps a single user invite record.
 */
using Lorroren.Http;
using UnityEngine;

namespace Ralvizo {
	/// <summary>
	/// 	ユーザ招待情報の戻り値
	/// </summary>
	[MsgpackTypemap]
	public class UserInviteDataRes : AppResBase {
		public UserInviteDataRecord userInviteDataRecord;
	}
}
