using UnityEngine;
using SQLite4Unity3d;
/// <summary>
/// メテオ型攻撃マスタレコード 
/// </summary>
public class BattleSkillMeteorMstRecord
{
	/// <summary>
    /// メテオサイズ
    /// </summary>
	public float size { get; set; }

	/// <summary>
	/// Knockback force along each axis.
	/// </summary>
	public float attackForceX { get; set; }

	public float attackForceY { get; set; }

	/// <summary>
    /// 発射インターバル(S)
    /// </summary>
	public float shootTime { get; set; }

	/// <summary>
    /// 連続でメテオが飛ぶ間隔
    /// </summary>
	public float timeSpan { get; set; }

	/// <summary>
    /// メテオの発射 攻撃後 予兆が出現する時間
    /// 予兆が出現する時間と 予兆の出現する時間にどれだけ隔たりがあるか
    /// 
    /// </summary>
	public float timeHit { get; set; }

	/// <summary>
    /// メテオ速度
    /// </summary>
	public float speed { get; set; }

	/// <summary>
    /// 攻撃力
    /// </summary>
	public int damage { get; set; }

	/// <summary>
    /// 一度に発射するメテオの数
    /// </summary>
	public int num { get; set; }

	/// <summary>
    /// 予兆の横幅
    /// //Width => 320がワールドの画面の横幅;
    /// </summary>
	public int hitWidth { get; set; }

	/// <summary>
    /// 予兆の上の位置  なんとなく上でいいので変更なしで大丈夫！
    /// カメラの範囲が下610 上-180
    /// </summary>
	public int hitTop { get; set; }

	/// <summary>
    /// 予兆の１番下の数値をいれる
    /// </summary>
	public int hitBottom { get; set; }
}
