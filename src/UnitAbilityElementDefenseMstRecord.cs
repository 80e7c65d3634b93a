/*
 * Mirrors the element attack ability record, keyed by abilityMstId and tied to one elementType,
 * but holds subRateAttack and subRatePower in place of the add rates.
 */
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// 属性防御力アップマスタレコード
/// </summary>
[Table(Common.TABLE_NAME_UNIT_ABILITY_ELEMENT_DEFENSE_MST)]
public class UnitAbilityElementDefenseMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int abilityMstId                      { get; set; }

	public int elementType                       { get; set; }

	public int subRateAttack                     { get; set; }

	public int subRatePower                      { get; set; }

	public string abilityName                    { get; set; }

	public string description                    { get; set; }
}
