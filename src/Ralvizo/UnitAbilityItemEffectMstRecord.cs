/*
 * Maps a UnitAbilityItemEffectMst row keyed by abilityMstId: an effect type code, a float effect
 * value, a name and a description.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
	[Table("UnitAbilityItemEffectMst")]
	public class UnitAbilityItemEffectMstRecord : AppRecordBase {	

		[PrimaryKey]
		public int abilityMstId { get; set; }
		public int effectType { get; set; }
		public float effectValue { get; set; }
		public string abilityName { get; set; }
		public string description { get; set; }

	}
}
