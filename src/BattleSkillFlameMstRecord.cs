using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// 炎型攻撃マスタのレコード 
/// </summary>
public class BattleSkillFlameMstRecord
{
	/// <summary>
	/// 炎のサイズX
	/// 
	/// </summary>
	public float sizeX               { get; set; }

	/// <summary>
	/// 炎のサイズY
	/// </summary>
	public float sizeY               { get; set; }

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
	/// 螺旋が回る速度
	/// 5
	/// </summary>
	public float circelSpeed         { get; set; }

	/// <summary>
	/// 攻撃力
	/// 
	/// </summary>
	public int damage                { get; set; }

	/// <summary>
	/// 1回に発射する炎の数
	/// 
	/// </summary>
	public int num                   { get; set; }
}
