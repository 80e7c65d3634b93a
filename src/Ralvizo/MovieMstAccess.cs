using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
	public class MovieMstAccess
	{
		/// <summary>
		/// Movies whose period contains the current time.
		/// </summary>
		public IEnumerable<MovieMstRecord> GetMovieMst()
		{
			var now = AppUtilty.Now;
			return AppUtilty.GetData<MovieMstRecord>(this, w => w.startTime <= now && now < w.endTime);
		}
	}
}
