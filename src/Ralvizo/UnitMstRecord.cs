/*
 * Maps a UnitMst row with a unit's identity, rarity and level caps, base stats and their
 * additional maximums, jump type, skill, media and texts. GetUnitJumpTxt turns the jumpType code
 * into display text using UnitJumpConst and UnitJumpConstTxt.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Ralvizo{
[Table("UnitMst")]
public class UnitMstRecord : AppRecordBase {

	[PrimaryKey]
	public int unitMstId { get; set; }
	public int unitUniqueId { get; set; }
	public string name { get; set; }
	public int gainType { get; set; }
	public int rarity { get; set; }
	public int maxRarity { get; set; }
	public int maxLevel { get; set; }
	public int element { get; set; }
	public int gender { get; set; }
	public string type { get; set; }
	public int size { get; set; }
	public int maxHp { get; set; }
	public int minAttack { get; set; }
	public int minDefense { get; set; }
	public float minPower { get; set; }
	public int additionalAttackMax { get; set; }
	public int additionalDefenseMax { get; set; }
	public float additionalPowerMax { get; set; }
	public int jumpType { get; set; }
	public int unitSkillMstId { get; set; }
	public string voice { get; set; }
	public string image { get; set; }
    public string charaVoiceName { get; set; }
	public string unitDescription { get; set; }
	public string story { get; set; }

	/// <summary>
	/// The master id (get-only, so it is no table column).
	/// </summary>
	public int id { get { return unitMstId; } }

	/// <summary>
	/// Compares jumpType with the SMALL, MEDIUM and LARGE codes in turn. Any value that matches
	/// none of them returns the SMALL text set at the start.
	/// </summary>
	public string GetUnitJumpTxt(){
		string txt = UnitJumpConstTxt.SMALL;
		if(jumpType == UnitJumpConst.SMALL){
			txt = UnitJumpConstTxt.SMALL;
		}else if(jumpType == UnitJumpConst.MEDIUM){
			txt = UnitJumpConstTxt.MEDIUM;
		}else if(jumpType == UnitJumpConst.LARGE){
			txt = UnitJumpConstTxt.LARGE;
		}
		return txt;
	}

}
}
