/*
 * Fetches the guide-step record for one user.
 */
namespace Ralvizo {
	using System;
	using System.Data;
	using Lorroren.Common;

	public class UserGuideStepDataAccess 
	{
		public UserGuideStepDataAccess() {
		}

		public UserGuideStepDataRecord GetUserGuideStepData(int userId){

			System.Linq.Expressions.Expression<Func<UserGuideStepDataRecord, bool>> exp = (w => w.userId == userId);

			// The indexer takes the first match, so a user with no record throws instead of
			// returning null.
			return AppUtilty.GetData<UserGuideStepDataRecord>(this, exp)[0];
		}
	}
}
