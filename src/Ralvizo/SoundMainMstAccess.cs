/*
 * Fetches main sound records through AppUtilty.GetData, passing no filter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class SoundMainMstAccess
	{
		public List<SoundMainMstRecord> GetAllList()
		{
			return AppUtilty.GetData<SoundMainMstRecord>(this, null);
		}
	}
}
