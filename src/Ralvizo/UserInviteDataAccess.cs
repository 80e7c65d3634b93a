/*
 * Reads the first invite row. It returns null when the table holds no rows, or when the query
 * throws SQLiteException, which is logged as a warning.
 */
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

namespace Ralvizo
{
	public class UserInviteDataAccess
	{
		
		//====================================================
		// userInvite.dbからのレコード取得
		//====================================================

        public UserInviteDataRecord GetUserInviteData() {
			UserInviteDataRecord result = null;
			try{
            	result = AppUtilty.GetData<UserInviteDataRecord> (this, filter: null).FirstOrDefault ();
			}catch(SQLite4Unity3d.SQLiteException){
				ValbeTec.StaticUnityLoggerT<Debug>.LogWarning ("UserInviteDataDBファイルが見つからないためinviteIdをnullで返します。");
			}
            return result;
        }

	}
}
