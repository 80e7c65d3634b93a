using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
	public class TipsMstAccess
	{
		/// <summary>
		/// All tips in stored order.
		/// </summary>
		public IEnumerable<TipsMstRecord> getTipsMst()
		{
			return AppUtilty.GetData<TipsMstRecord>(this);
		}

		/// <summary>
		/// Tips with a priority first, highest first, then the priority-zero tips shuffled.
		/// </summary>
		public IEnumerable<TipsMstRecord> getSortedTipsMst()
		{
			var tips = AppUtilty.GetData<TipsMstRecord>(this);
			var orderTips = tips.Where(v => v.priority > 0).OrderByDescending(o => o.priority);
			var randomTips = tips.Where(v => v.priority == 0).OrderBy(o => Guid.NewGuid());
			return orderTips.Concat(randomTips);
		}
	}
}
