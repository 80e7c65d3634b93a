/*
 * Fetches battle sound records through AppUtilty.GetData with a null filter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class SoundBattleMstAccess
	{
		public List<SoundBattleMstRecord> GetAllList()
		{
			return AppUtilty.GetData<SoundBattleMstRecord>(this, null);
		}
	}
}
