using Lorroren.Http;

/// <summary>
/// バトル結果（ソロ）ユーザデータテーブル
/// </summary>
public class BattleResultSoloUserDataRecord {
	/// <summary>バトルデータID</summary>
	public int battleDataId { get; set; }

	/// <summary>ユーザID</summary>
	public int userId { get; set; }

	/// <summary>所要時間</summary>
	public int spentTime { get; set; }

	/// <summary>撃破数</summary>
	public int killCount { get; set; }

	/// <summary>被撃破数</summary>
	public int beKilledCount { get; set; }

	/// <summary>与ダメージ</summary>
	public int damagePoint { get; set; }

	/// <summary>クリア判定</summary>
	public bool isCleared { get; set; }

	/// <summary>初回クリア判定</summary>
	public bool isFirstCleared { get; set; }

	/// <summary>記憶改竄判定</summary>
	public bool memoryFalsification { get; set; }
}
