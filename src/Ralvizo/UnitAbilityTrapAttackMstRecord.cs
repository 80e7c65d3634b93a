/*
 * Maps a UnitAbilityTrapAttackMst row: a trap ability with a trap type, probability, rate and
 * seconds value, plus a name and description.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
[Table("UnitAbilityTrapAttackMst")]
public class UnitAbilityTrapAttackMstRecord : AppRecordBase {
    [PrimaryKey]
    public int abilityMstId { get; set; }
    public int trapType { get; set; }
    public int probability { get; set; }
    public int rate { get; set; }
    public int seconds { get; set; }
    public string abilityName { get; set; }
    public string description { get; set; }

}
}
