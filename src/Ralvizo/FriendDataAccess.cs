/*
 * Reads and clears local friend relationship records and reads the friend-meter reward master.
 * Queries go through AppUtilty, while the bulk delete goes through the LocalDBManager singleton.
 * Paging filters by relationship value, sorts by the chosen key, then applies Skip and Take.
 */
namespace Ralvizo {
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using System.Data;
	using Lorroren.Common;

	public class FriendDataAccess {

		public FriendDataAccess() {
		}
		
		public void DeleteAllFriendData()
		{
			// Removes every RelationshipDataRecord, whatever its relationship value.
			SingletonMonoBehaviour<LocalDBManager>.Instance.DeleteAll<RelationshipDataRecord>();
		}

		public RelationshipDataRecord GetRelationshipDataByUserId(int userId){
			System.Linq.Expressions.Expression<Func<RelationshipDataRecord, bool>> exp = (w => w.targetUserId == userId);
			var recs = AppUtilty.GetData<RelationshipDataRecord>(this, exp);

			// Returns the first record targeting the user, or null when there is none.
			if(recs.Count > 0)
			{
				return recs[0];
			}
			return null;
		}

		/// <summary>
		/// フレンド情報を指定されたリレーションで検索してその件数返す
		/// </summary>
		public int GetRelationshipDataCount(string relationship)
		{
			System.Linq.Expressions.Expression<Func<RelationshipDataRecord, bool>> exp = (w => w.relationship == relationship);
			// The count from GetCount is cast to int before returning.
			return (int)AppUtilty.GetCount<RelationshipDataRecord>(this, exp);
		}

		/// <summary>
		/// フレンド情報を取得
		/// </summary>
		public IEnumerable<RelationshipDataRecord> GetFriendDataListSortPager(string relationship, int startPageIndex, int perPageNum, FriendListController.FriendListSortType sortType = FriendListController.FriendListSortType.LoginDesc){

			System.Linq.Expressions.Expression<Func<RelationshipDataRecord, bool>> exp = (w => w.relationship == relationship);
			IEnumerable<RelationshipDataRecord> recs;

			// Any sort type not matched below falls back to login-time descending, the same order
			// as the default.
			if(sortType == FriendListController.FriendListSortType.LoginAsc)
			{
				// startPageIndex goes straight to Skip, so it counts records, not pages. With
				// perPageNum 10, the third page needs 20, which yields records 21–30 of the sorted
				// list.
				recs = AppUtilty.GetData<RelationshipDataRecord>(this, exp).OrderBy(o => o.lastLoginTime).Skip(startPageIndex).Take(perPageNum);

			} else if(sortType == FriendListController.FriendListSortType.LoginDesc)
			{
				recs = AppUtilty.GetData<RelationshipDataRecord>(this, exp).OrderByDescending(o => o.lastLoginTime).Skip(startPageIndex).Take(perPageNum);

			} else if(sortType == FriendListController.FriendListSortType.RankAsc)
			{
				recs = AppUtilty.GetData<RelationshipDataRecord>(this, exp).OrderBy(o => o.rank).Skip(startPageIndex).Take(perPageNum);

			} else if(sortType == FriendListController.FriendListSortType.RankDesc)
			{
				recs = AppUtilty.GetData<RelationshipDataRecord>(this, exp).OrderByDescending(o => o.rank).Skip(startPageIndex).Take(perPageNum);

			} else
			{
				recs = AppUtilty.GetData<RelationshipDataRecord>(this, exp).OrderByDescending(o => o.lastLoginTime).Skip(startPageIndex).Take(perPageNum);

			}
			
			// The result is a LINQ chain, so sorting and paging run only when the caller
			// enumerates it.
			return recs;
		}

		/// <summary>
		/// なごみメーター情報テーブル情報を取得
		/// </summary>
		public List<FriendMeterRewardMstRecord> GetFriendMeterRewardMst()
		{
			return AppUtilty.GetData<FriendMeterRewardMstRecord>(this);
		}

		/// <summary>
		/// なごみメーター情報テーブル情報を周数情報から取得
		/// </summary>
		public FriendMeterRewardMstRecord GetFriendMeterRewardMstByRound(int round)
		{
			// The round is matched against friendMeterFullTankCount; the result is null when no
			// row has that count.
			System.Linq.Expressions.Expression<Func<FriendMeterRewardMstRecord, bool>> exp = (w => w.friendMeterFullTankCount == round);

			return AppUtilty.GetData<FriendMeterRewardMstRecord>(this, exp).FirstOrDefault();
		}
	}
}
