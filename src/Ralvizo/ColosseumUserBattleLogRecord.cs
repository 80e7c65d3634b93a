/*
 * Records one battle's effect on a user's colosseum standing: class id and points before and
 * after, split into normal and additional points.
 */
using UnityEngine;
using MessagePack;

namespace Ralvizo{
	public class ColosseumUserBattleLogRecord{

		public int id { get; set; }
		public int userId { get; set; }
		public int battleDataId { get; set; }
		public int beforeColosseumClassMstId { get; set; }
		public int afterColosseumClassMstId { get; set; }
		public int beforePoint { get; set; }
		public int afterPoint { get; set; }
		public int normalPoint { get; set; }
		public int additionalPoint { get; set; }
	}
}
