/*
 * Fetches the user data row whose userId equals AppUtilty.UserId at call time; indexing with [0]
 * throws when no such row exists.
 */
using System;
using System.Linq.Expressions;

namespace Ralvizo
{
	public class UserDataAccess
	{

		//====================================================
		// userData.dbからのレコード取得
		//====================================================
		
		// ユーザーデータを取得する。
		public UserDataRecord GetUserData() {

            Expression<Func<UserDataRecord, bool>> filter = (w) => w.userId == AppUtilty.UserId;
            return AppUtilty.GetData<UserDataRecord> (this, filter)[0];
		}		
    }
}
