using UnityEngine;
using SQLite4Unity3d;
/// <summary>
/// ビーム型攻撃マスタレコード 
/// </summary>
public class BattleSkillLaserMstRecord
{
	/// <summary>
    /// horizon
    /// 12
    /// </summary>
	public float sizeX { get; set; }

	/// <summary>
    /// vertical
    /// </summary>
	public float sizeY { get; set; }

	/// <summary>
	/// Knockback force along each axis.
	/// </summary>
	public float attackForceX { get; set; }

	public float attackForceY { get; set; }

	/// <summary>
    /// ビーム照射継続時間(秒)
    /// </summary>
	public float time { get; set; }

	/// <summary>
	/// Number of beams fired at once.
	/// </summary>
	public int num { get; set; }

	public int damage { get; set; }
}
