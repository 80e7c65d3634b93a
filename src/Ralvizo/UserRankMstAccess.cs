/*
 * Reads the user rank master, with each lookup offered both as a returning method and as a
 * callback version using the same filter. The maximum rank is the row flagged as limited, not the
 * highest rank value.
 */
namespace Ralvizo{
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using System.Data;

	/// <summary>
	/// UserRankMst処理定義
	/// </summary>
	public class UserRankMstAccess {
				
		/// <summary>
		/// Both max-rank queries compare isLimited against this value.
		/// </summary>
		private const int IS_LIMITED_ON = 1;

		public UserRankMstAccess() {
		}

		/// <summary>
		/// ユーザランク表記定義を全件取得する
		/// </summary>
		public List<UserRankMstRecord> GetAllList(){
			return AppUtilty.GetData<UserRankMstRecord>(this);
		}

		/// <summary>
		/// 指定されたrankのユーザランク表記定義のレコードを取得する
		/// </summary>
		public UserRankMstRecord GetDataByRank(int rank) {
			System.Linq.Expressions.Expression<Func<UserRankMstRecord, bool>> exp = (w => w.rank == rank);
			return AppUtilty.GetData<UserRankMstRecord>(this, exp).FirstOrDefault();
		}

		/// <summary>
		/// 放牧中の最大ユーザランク表記定義のレコードを取得する
		/// </summary>
		public UserRankMstRecord GetMaxRankData() {
			System.Linq.Expressions.Expression<Func<UserRankMstRecord, bool>> exp = (w => w.isLimited == IS_LIMITED_ON);
			// The result is the first row flagged with IS_LIMITED_ON, not the row with the largest
			// rank. If several rows carry the flag, GetData's order decides which one is returned;
			// the result is null when none is flagged.
			return AppUtilty.GetData<UserRankMstRecord>(this, exp).FirstOrDefault();
		}

		/// <summary>
		/// UserRankMst取得
		/// </summary>
		public void asyncGetAllList(System.Action<List<UserRankMstRecord>> callback){
			// Forwards the list to the caller unchanged.
			Action<List<UserRankMstRecord>> ac = (recs) =>
				{
					callback(recs);
				};

			// Null is passed as the filter, and the records reach the caller only through ac.
			AppUtilty.GetData<UserRankMstRecord>(this,null,ac);
		}
		
		/// <summary>
		/// UserRankMst取得
		/// 指定されたrankのユーザランク表記定義のレコードを取得する
		/// </summary>
		public void asyncGetDataByRank(int rank, System.Action<UserRankMstRecord> callback) {
			System.Linq.Expressions.Expression<Func<UserRankMstRecord, bool>> exp = (w => w.rank == rank);
			Action<List<UserRankMstRecord>> ac = (recs) =>
				{
					// Gives the callback the first row with that rank, or null.
					callback(recs.FirstOrDefault());
				};
			AppUtilty.GetData<UserRankMstRecord>(this, exp,ac);
		}
		
		/// <summary>
		/// UserRankMst取得
		/// 放牧中の最大ユーザランク表記定義のレコードを取得する
		/// </summary>
		public void asyncGetMaxRankData(System.Action<UserRankMstRecord> callback) {
			System.Linq.Expressions.Expression<Func<UserRankMstRecord, bool>> exp = (w => w.isLimited == IS_LIMITED_ON);
			Action<List<UserRankMstRecord>> ac = (recs) =>
				{
					// Same selection as GetMaxRankData, but delivered to the callback: the first
					// flagged row, or null.
					callback(recs.FirstOrDefault());
				};
			AppUtilty.GetData<UserRankMstRecord>(this, exp,ac);
		}
	}
}
