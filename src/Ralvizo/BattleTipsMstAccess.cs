using System.Collections.Generic;

namespace Ralvizo
{
	public class BattleTipsMstAccess
	{
		/// <summary>
		/// All tips in stored order.
		/// </summary>
		public IEnumerable<BattleTipsMstRecord> getTipsMst()
		{
			return AppUtilty.GetData<BattleTipsMstRecord>(this);
		}
	}
}
