/*
 * Reads colosseum-mode class definitions, class rewards and per-user colosseum data through
 * AppUtilty.GetData. Each lookup builds a LINQ expression on one id field and either returns every
 * match or takes the first with FirstOrDefault. No state is kept between calls, and the
 * constructor does nothing.
 */
namespace Ralvizo {
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using System.Data;

	public class ColosseumDataAccess {

		public ColosseumDataAccess() {
		}

		/// <summary>
		/// コロシアムモードのクラス定義を取得
		/// </summary>
		public ColosseumClassMstRecord GetColosseumClassMst(int colosseumClassMstId){
			// FirstOrDefault makes the result null when no class row has this id.
			System.Linq.Expressions.Expression<Func<ColosseumClassMstRecord, bool>> exp = (w => w.colosseumClassMstId == colosseumClassMstId);
			return AppUtilty.GetData<ColosseumClassMstRecord>(this, exp).FirstOrDefault();
		}

		/// <summary>
		/// コロシアムモードのクラスが解放中かどうか判定
		/// </summary>
		public bool isLimitedMyClass(int colosseumClassMstId){
			// The flag counts as set only when isLimited equals 1; any other value, such as 0 or
			// 2, yields false.
			int isLimited = 1;
			
			System.Linq.Expressions.Expression<Func<ColosseumClassMstRecord, bool>> exp = (w => w.colosseumClassMstId == colosseumClassMstId);

			ColosseumClassMstRecord record = AppUtilty.GetData<ColosseumClassMstRecord>(this, exp).FirstOrDefault();
			// The null check means an unknown class id returns false instead of throwing.
			return record != null && record.isLimited == isLimited;
		}

		/// <summary>
		/// コロシアムモードのクラス定義を取得　最低のクラス固定
		/// </summary>
		public ColosseumClassMstRecord GetColosseumClassMstMinClass(){
			// Every class row is sorted ascending by id, so ids 3, 1 and 2 give the row with id 1;
			// the result is null when the table is empty.
			return AppUtilty.GetData<ColosseumClassMstRecord>(this).OrderBy(o => o.colosseumClassMstId).ToList().FirstOrDefault();
		}
		
		
		/// <summary>
		/// コロシアムモードのクラス報酬定義を取得
		/// </summary>
		public List<ColosseumClassRewardMstRecord> GetColosseumClassRewardMst(int colosseumClassMstId){

			System.Linq.Expressions.Expression<Func<ColosseumClassRewardMstRecord, bool>> exp = ( w => w.colosseumClassMstId == colosseumClassMstId);

			// Returns every reward row for the class, in the order GetData yields them.
			return AppUtilty.GetData<ColosseumClassRewardMstRecord>(this, exp );
		}


		/// <summary>
		/// コロシアムモードのユーザ情報を取得
		/// </summary>
		public ColosseumUserDataRecord GetColosseumUserData(int userId)
		{
			System.Linq.Expressions.Expression<Func<ColosseumUserDataRecord, bool>> exp = (w => w.userId == userId);
			// The first row for the user, or null when none exists.
			return AppUtilty.GetData<ColosseumUserDataRecord>(this, exp).FirstOrDefault();
		}

	}
}
