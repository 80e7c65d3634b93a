using System.Collections.Generic;

namespace Ralvizo
{
	public class TutorialTipsMstAccess
	{
		/// <summary>
		/// All tips in stored order.
		/// </summary>
		public IEnumerable<TutorialTipsMstRecord> getTipsMst()
		{
			return AppUtilty.GetData<TutorialTipsMstRecord>(this);
		}
	}
}
