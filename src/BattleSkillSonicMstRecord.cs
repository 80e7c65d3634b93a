using UnityEngine;
using SQLite4Unity3d;
/// <summary>
/// ソニック型攻撃マスタのレコード 
/// </summary>
public class BattleSkillSonicMstRecord
{
	/// <summary>
    /// 波動の大きさ
    /// </summary>
	public float size { get; set; }

	/// <summary>
	/// Knockback force along each axis.
	/// </summary>
	public float attackForceX { get; set; }

	public float attackForceY { get; set; }

	/// <summary>
    /// 幅の間隔で飛ばす
    /// インスペクターに表示される情報は値を何倍かしている
    /// 0.03 * 50 = 1.5)
    /// </summary>
	public float shootTime { get; set; }

	/// <summary>
    /// 波動の速度
    /// </summary>
	public float speed { get; set; }

	/// <summary>
    /// 攻撃力
    /// </summary>
	public int damage { get; set; }

	/// <summary>
    /// 1回に発生させる波動の数
    /// </summary>
	public int num { get; set; }

	/// <summary>
    /// どこまで進んだら消えるか
    /// 3500
    /// 7200
    /// </summary>
	public int rangeSpan { get; set; }
}
