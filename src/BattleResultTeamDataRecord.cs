using System;
using Lorroren.Http;

/// <summary>
/// バトル結果チームテーブル
/// </summary>
public class BattleResultTeamDataRecord {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>チームID</summary>
	public int teamId { get; set; }

	/// <summary>保有ポイント</summary>
	public int point { get; set; }

	/// <summary>残機数</summary>
	public int remainStock { get; set; }

	/// <summary>勝敗(1:勝利、2:敗北）</summary>
	public int result { get; set; }

	/// <summary>作成日時</summary>
	public DateTime createdTime { get; set; }

	/// <summary>更新日時</summary>
	public DateTime updatedTime { get; set; }
}
