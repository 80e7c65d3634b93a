/*
 * Maps a UnitAbilitySetMst row linking a unit master to one ability by ability type and ability
 * id.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
[Table("UnitAbilitySetMst")]
public class UnitAbilitySetMstRecord : AppRecordBase {
	[PrimaryKey]
	public int unitAbilitySetMstId { get; set; }
	public int unitMstId { get; set; }
	public int abilityType { get; set; }
	public int abilityMstId { get; set; }
}
}
