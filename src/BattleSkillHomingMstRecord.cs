using UnityEngine;
using SQLite4Unity3d;
/// <summary>
/// ホーミング型攻撃マスタレコード 
/// </summary>
public class BattleSkillHomingMstRecord
{
	/// <summary>
    /// ホーミングの大きさ
    /// 6
    /// </summary>
	public float size { get; set; }

	/// <summary>
    /// x方向にかける力
    /// </summary>
	public float attackForceX { get; set; }

	/// <summary>
    /// Y方向にかける力
    /// </summary>
	public float attackForceY { get; set; }

	/// <summary>
    /// 発射インターバル(s)
    /// 1
    /// </summary>
	public float shootTime { get; set; }

	/// <summary>
    /// 弾が敵を追尾する時間
    /// 0.1
    /// 0か1か0.5
    /// </summary>
	public float followTime { get; set; }

	/// <summary>
    /// 弾の発射時間  値かける50でインスペクター上で真の値になる
    /// </summary>
	public float timeSpan { get; set; }

	/// <summary>
    /// 移動速度
    /// </summary>
	public float speed { get; set; }

	/// <summary>
    /// 攻撃威力
    /// </summary>
	public int damage { get; set; }

	/// <summary>
    /// num
    /// </summary>
	public int num { get; set; }

	/// <summary>
	/// Field name used as it stands by the data mapping; renaming it breaks loading.
	/// </summary>
	public bool isContentrate { get; set; }
}
