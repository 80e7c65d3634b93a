using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// ボム型攻撃マスタのレコード 
/// </summary>
public class BattleSkillBombMstRecord
{
	/// <summary>
	/// ボムのサイズ
	/// 
	/// </summary>
	public float size                { get; set; }

	/// <summary>
	/// X方向に射出するパワー
	/// </summary>
	public float attackForceX        { get; set; }

	/// <summary>
	/// Y方向に射出するパワー
	/// </summary>
	public float attackForceY        { get; set; }

	/// <summary>
	/// 発射インターバル(S)
	/// 
	/// </summary>
	public float shootTime           { get; set; }

	/// <summary>
	/// 生存時間(S)
	/// 
	/// </summary>
	public float lifeTime            { get; set; }

	/// <summary>
	/// 攻撃力
	/// 
	/// </summary>
	public int damage                { get; set; }

	/// <summary>
	/// 1回に発射するボムの数
	/// </summary>
	public int num                   { get; set; }
}
