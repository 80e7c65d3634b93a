/*
 * Maps one row of the battle-wide settings table onto properties through the SQLite4Unity3d Table
 * and PrimaryKey attributes, with battleCommonMstId as the key. The columns hold Photon networking
 * settings, the ranks at which modes open, physics and timing values for units, and stock counts
 * for team and conquest play. The class only holds these values and runs no logic of its own.
 */
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// 共通情報マスタレコード
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_COMMON_MST)]
public class BattleCommonMstRecord : AppRecordBase
{
	/// <summary>
	/// PK
	/// </summary>
	[PrimaryKey]
	public int battleCommonMstId                 { get; set; }

	/// <summary>
	/// バトルロジック処理１秒間のコマ数
	/// </summary>
	public int frameRate                         { get; set; }

	/// <summary>
	/// フォトン通信の送信頻度
	/// </summary>
	public int photonSendRate                    { get; set; }

	/// <summary>
	/// フォトン通信オブジェクト同期（カメラ演出の同期）
	/// </summary>
	public int photonSendRateOnSerialize         { get; set; }

	/// <summary>
	/// フォトン通信の統計フラグ
	/// </summary>
	public bool photonTrafficStatsEnabled        { get; set; }

	/// <summary>
	/// フォトンサーバー接続用設定
	/// </summary>
	public float photonNetworkConnectUsingSettings    { get; set; }

	/// <summary>
	/// フォトン通信での動き補完値
	/// </summary>
	public int photonSmoothingDelay              { get; set; }

	/// <summary>
	/// フリーオープンランク
	/// </summary>
	public int freeOpenRank                      { get; set; }

	/// <summary>
	/// コロシアムオープンランク
	/// </summary>
	public int colosseumOpenRank                 { get; set; }

	/// <summary>
	/// 初絆報酬上限回数
	/// </summary>
	public int firstRelationRewardLimit          { get; set; }

	/// <summary>
	/// Has the same int type as BattleSoloMstRecord.battleSoloMstId, the key of the solo battle
	/// master.
	/// </summary>
	public int firstBattleSoloMstId              { get; set; }

	/// <summary>
	/// Values whose names end in Sec are floats here, so fractional seconds such as 0.5 can be
	/// stored, while nonPlayingKickSec below is an int and holds whole seconds only.
	/// </summary>
	public float unitDeathFixCameraSec           { get; set; }

	public float unitReviveSec                   { get; set; }

	public float invincibleSec                   { get; set; }

	public float upAirResistance                 { get; set; }

	public float downAirResistence               { get; set; }

	public float jumpForceXSetting               { get; set; }

	/// <summary>
	/// bamperForceX and bamperForceY are separate float columns for the horizontal and vertical
	/// parts of one force.
	/// </summary>
	public float bamperForceX                    { get; set; }

	public float bamperForceY                    { get; set; }

	public float seJumpDistanceMagnitude         { get; set; }

	public int nonPlayingKickSec                 { get; set; }

	public int teamStockCount                    { get; set; }

	public int conquestStockCount                { get; set; }

	/// <summary>
	/// These four times are strings in this record, unlike the DateTime times in BattleMstRecord,
	/// so code that compares them with the clock must parse them first.
	/// </summary>
	public string startTime                      { get; set; }

	public string endTime                        { get; set; }

	public string createdTime                    { get; set; }

	public string updatedTime                    { get; set; }
}
