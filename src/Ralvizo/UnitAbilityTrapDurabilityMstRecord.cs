/*
 * Maps a UnitAbilityTrapDurabilityMst row: an ability giving a rate for one trap type, with a name
 * and description.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
[Table("UnitAbilityTrapDurabilityMst")]
public class UnitAbilityTrapDurabilityMstRecord : AppRecordBase {
    [PrimaryKey]
	public int abilityMstId { get; set; }
    public int trapType { get; set; }
    public int rate { get; set; }
    public string abilityName { get; set; }
    public string description { get; set; }
}
}
