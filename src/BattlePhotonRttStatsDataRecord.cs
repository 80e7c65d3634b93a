/*
 * Holds one user's Photon network statistics for one battle: round-trip time figures and counts of
 * sent and received packets by kind. It has no Table attribute, no PrimaryKey attribute and no
 * base class, so it is a plain holder of values.
 */
using SQLite4Unity3d;

/// <summary>
/// フォトンネットワーク統計情報テーブル
/// </summary>
public class BattlePhotonRttStatsDataRecord
{
	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>マスタクライアント情報</summary>
	public bool isMasterClient { get; set; }

	/// <summary>到達率</summary>
	public int reachability { get; set; }

	/// <summary>平均RTT計測回数</summary>
	public int count { get; set; }

	/// <summary>最小RTT</summary>
	public int minRtt { get; set; }

	/// <summary>最大RTT</summary>
	public int maxRtt { get; set; }

	/// <summary>平均RTT</summary>
	public float avgRtt { get; set; }

	/// <summary>RTT分散</summary>
	public int variance { get; set; }

	/// <summary>再送信頼性パケット数</summary>
	public int resentReliable { get; set; }

	/// <summary>受信制御用パケット数</summary>
	public int inControl { get; set; }

	/// <summary>受信フラグメントパケット数</summary>
	public int inFragment { get; set; }

	/// <summary>
	/// inReliable and inUnreliable count received packets by reliability and mirror outReliable and
	/// outUnreliable on the sending side.
	/// </summary>
	public int inReliable { get; set; }

	public int inUnreliable { get; set; }

	public int outControl { get; set; }

	/// <summary>送信フラグメントパケット数</summary>
	public int outFragment { get; set; }

	public int outReliable { get; set; }

	public int outUnreliable { get; set; }
}
