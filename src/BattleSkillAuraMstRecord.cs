using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// オーラ型攻撃マスタのレコード 
/// </summary>
public class BattleSkillAuraMstRecord
{
	/// <summary>
	/// オーラのサイズ
	/// </summary>
	public float size                { get; set; }

	/// <summary>
	/// オーラの発生幅
	/// </summary>
	public float sponeWidth          { get; set; }

	/// <summary>
	/// Knockback force along each axis on hit.
	/// </summary>
	public float attackForceX        { get; set; }

	public float attackForceY        { get; set; }

	/// <summary>
	/// Interval between emissions in seconds.
	/// </summary>
	public float shootTime           { get; set; }

	/// <summary>
	/// 攻撃力
	/// 
	/// </summary>
	public int damage                { get; set; }

	/// <summary>
	/// 発生するオーラの数
	/// 
	/// </summary>
	public int num                   { get; set; }
}
