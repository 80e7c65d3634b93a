using System;
using Lorroren.Http;

/// <summary>
/// バトル結果ユーザーテーブル
/// </summary>
public class BattleResultUserDataRecord {
	/// <summary>PK</summary>
	public int id { get; set; }

	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>チームID</summary>
	public int teamId { get; set; }

	/// <summary>保有ポイント</summary>
	public int point { get; set; }

	/// <summary>順位</summary>
	public int rank { get; set; }

	/// <summary>撃破数</summary>
	public int killCount { get; set; }

	/// <summary>被撃破数</summary>
	public int beKilledCount { get; set; }

	/// <summary>自滅数</summary>
	public int suicideCount { get; set; }

	/// <summary>与ダメージ</summary>
	public int damagePoint { get; set; }

	/// <summary>被ダメージ</summary>
	public int damageLoss { get; set; }

	/// <summary>撃墜ランク</summary>
	public int killGrade { get; set; }

	/// <summary>被撃破ランク</summary>
	public int deathGrade { get; set; }

	/// <summary>被ダメージランク</summary>
	public int damageGrade { get; set; }

	/// <summary>総合ランク</summary>
	public int totalGrade { get; set; }

	/// <summary>失格フラグ</summary>
	public int disqualifiedFlg { get; set; }

	/// <summary>ユーザー切断フラグ</summary>
	public int connectStatus { get; set; }
	
	/// <summary>記憶改竄判定</summary>
	public bool memoryFalsification { get; set; }

	/// <summary>作成日時</summary>
	public DateTime createdTime { get; set; }

	/// <summary>更新日時</summary>
	public DateTime updatedTime { get; set; }
}
