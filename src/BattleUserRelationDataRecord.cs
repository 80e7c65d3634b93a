using SQLite4Unity3d;

/// <summary>
/// 絆情報テーブル
/// </summary>
public class BattleUserRelationDataRecord {
	/// <summary>キーワンのユーザID</summary>
	public int userIdSenior { get; set; }

	/// <summary>キーツーのユーザID</summary>
	public int userIdJunior { get; set; }

	/// <summary>クイックマッチでの同じだった回数</summary>
	public int freeQuickCount { get; set; }

	/// <summary>フリーパーティーマッチでの同じだった回数</summary>
	public int freePartyCount { get; set; }

	/// <summary>コロシアムマッチでの同じだった回数</summary>
	public int colosseumCount { get; set; }
	
	/// <summary>プライベートマッチでの同じだった回数</summary>
	public int privateCount { get; set; }
}
