using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// ソロバトルCPUユニットマスタレコード
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_SOLO_CPU_UNIT_MST)]
public class BattleSoloCpuUnitMstRecord : AppRecordBase
{
	/// <summary>
	/// ソロバトルCPUユニットマスタID
	/// </summary>
	[PrimaryKey]
	public int id                                { get; set; }

	/// <summary>
	/// ソロバトルマスタID
	/// </summary>
	public int battleSoloMstId                   { get; set; }

	/// <summary>
	/// ユニットマスタID
	/// </summary>
	public int unitMstId                         { get; set; }

	/// <summary>
	/// 呼び出し名
	/// </summary>
	public string name                           { get; set; }

	/// <summary>
	/// 役割
	/// </summary>
	public int positionId                        { get; set; }

	/// <summary>
	/// 敵味方識別
	/// </summary>
	public bool isEnemy                          { get; set; }

	/// <summary>
	/// ボスキャラ識別
	/// </summary>
	public bool isBoss                           { get; set; }

	/// <summary>
	/// HP
	/// </summary>
	public int hp                                { get; set; }

	/// <summary>
	/// パワー
	/// </summary>
	public int power                             { get; set; }

	/// <summary>
	/// 火力
	/// </summary>
	public int attack                            { get; set; }

	/// <summary>
	/// 防御力
	/// </summary>
	public int defense                           { get; set; }

	/// <summary>
	/// 破壊力
	/// </summary>
	public int breaks                            { get; set; }

	/// <summary>
	/// ジャンプ力
	/// </summary>
	public int jump                              { get; set; }

	/// <summary>
	/// 跳ね返り力
	/// </summary>
	public float bounce                          { get; set; }

	/// <summary>
	/// スキルレベル
	/// </summary>
	public int skillLevel                        { get; set; }

	/// <summary>
	/// 行動パターンID
	/// </summary>
	public int movePatternId                     { get; set; }

	/// <summary>
	/// ライフポイント
	/// </summary>
	public int lifePoint                         { get; set; }
}
