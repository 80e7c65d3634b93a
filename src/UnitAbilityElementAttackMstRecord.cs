/*
 * Maps an element attack ability keyed by abilityMstId. For the given elementType it holds int
 * rates addRateAttack and addRatePower, with a name and description.
 */
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// 属性攻撃アップマスタのレコード
/// </summary>
[Table(Common.TABLE_NAME_UNIT_ABILITY_ELEMENT_ATTACK_MST)]
public class UnitAbilityElementAttackMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int abilityMstId                      { get; set; }

	public int elementType                       { get; set; }

	public int addRateAttack                     { get; set; }

	public int addRatePower                      { get; set; }

	public string abilityName                    { get; set; }

	public string description                    { get; set; }
}
