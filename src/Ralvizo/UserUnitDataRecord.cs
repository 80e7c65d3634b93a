/*
 * Maps a UserUnitData row keyed by a long id: one owned unit's levels and exp, current and
 * additional stats, ability set, protect flag and timestamps.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace Ralvizo{
[Table("UserUnitData")]
public class UserUnitDataRecord : AppRecordBase {

	[PrimaryKey]
	public long userUnitDataId { get; set; }
	public int unitMstId { get; set; }
	public int userId { get; set; }
	public int unitLevel { get; set; }
	public int unitLevelExp { get; set; }
	public int skillLevel { get; set; }
	public int skillLevelExp { get; set; }
	public int unitStatus { get; set; }
	public int unitHp { get; set; }
	public int unitAttack { get; set; }
	public int unitDefense { get; set; }
	public float unitPower { get; set; }
	public int unitLuck { get; set; }
	public int skillAttack { get; set; }
	public int skillPower { get; set; }
	public float skillCoolTime { get; set; }
	public int additionalHp { get; set; }
	public int additionalAttack { get; set; }
	public int additionalDefense { get; set; }
	public float additionalPower { get; set; }
	public int unitAbilitySetMstId { get; set; }
	public bool protect { get; set; }
	public DateTime createdTime { get; set; }
	public DateTime updatedTime { get; set; }

	/// <summary>
	/// MemberwiseClone makes a shallow copy. Every property here is a value type, so changes to the
	/// clone's fields never affect this record.
	/// </summary>
	public UserUnitDataRecord Clone(){
		return (UserUnitDataRecord)this.MemberwiseClone();
	}
		
}
}
