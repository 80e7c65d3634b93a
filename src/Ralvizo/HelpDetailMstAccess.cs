namespace Ralvizo
{
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	using System.Data;

	public class HelpDetailMstAccess
	{
		public HelpDetailMstAccess()
		{
		}
		
		public List<HelpDetailMstRecord> GetHelpDetailDataList(int helpId)
		{
			// Returns every detail row for the help id, or an empty list when there are none.
			System.Linq.Expressions.Expression<Func<HelpDetailMstRecord, bool>> exp = (v => (v.helpMstId == helpId));
			return AppUtilty.GetData<HelpDetailMstRecord>(this, exp);
		}
	}
}
