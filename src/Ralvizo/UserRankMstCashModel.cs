/*
 * Caches the full user rank master list. UserRankMstAll stays null until getMstData loads it
 * through UserRankMstAccess, and each call replaces the cached list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
	public class UserRankMstCashModel
	{	
		protected List<UserRankMstRecord> userRankMstAll = null;

		public List<UserRankMstRecord> UserRankMstAll
		{
			get
			{
				return userRankMstAll;
			}
		}
		
		protected UserRankMstAccess userRankMstAccess = new UserRankMstAccess();


		public void getMstData()
		{
			userRankMstAll = this.userRankMstAccess.GetAllList();
		}
	}
}
