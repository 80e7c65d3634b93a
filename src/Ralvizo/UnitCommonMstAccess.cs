/*
 * Returns the unit common master row whose unitCommonMstId equals 1, or the default when no such
 * row exists.
 */
using UnityEngine;
using System.Linq;
using Lorroren.Common;
using System;

namespace Ralvizo
{
	public class UnitCommonMstAccess
	{
		public UnitCommonMstRecord GetUnitCommonData()
		{
			System.Linq.Expressions.Expression<Func<UnitCommonMstRecord, bool>> ex = w => w.unitCommonMstId == 1;
			return AppUtilty.GetData(this, ex).FirstOrDefault();
		}
	}
}
