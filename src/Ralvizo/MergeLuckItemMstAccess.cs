/*
 * Looks up one merge-luck record by item id, yielding default when none matches.
 */
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	public class MergeLuckItemMstAccess
	{
		public MergeLuckItemMstRecord GetValueByItemMstId(int itemMstId)
		{
			return AppUtilty.GetData<MergeLuckItemMstRecord>(this, w => w.itemMstId == itemMstId).FirstOrDefault();
		}
	}
}
