/*
 * Maps a UnitAbilityParameterUpMst row: an ability that adds the float addValue to the parameter
 * chosen by paramType, with a name and description.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
[Table("UnitAbilityParameterUpMst")]
public class UnitAbilityParameterUpMstRecord : AppRecordBase {
	    [PrimaryKey]
		public int abilityMstId { get; set; }
	    public int paramType { get; set; }
	    public float addValue { get; set; }
	    public string abilityName { get; set; }
	    public string description { get; set; }
}
}
