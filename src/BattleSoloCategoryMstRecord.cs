using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// The open conditions require both the earlier category and the minimum rank.
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_SOLO_CATEGORY_MST)]
public class BattleSoloCategoryMstRecord : AppRecordBase
{
	/// <summary>
	/// カテゴリID
	/// </summary>
	[PrimaryKey]
	public int categoryId                        { get; set; }

	/// <summary>
	/// カテゴリ名
	/// </summary>
	public string categoryName                   { get; set; }

	/// <summary>
	/// ソート順
	/// </summary>
	public int sortNo                            { get; set; }

	/// <summary>
	/// 属性
	/// </summary>
	public int elementId                         { get; set; }

	/// <summary>
	/// 開放条件達成済みカテゴリID
	/// </summary>
	public int openConditionCategoryId           { get; set; }

	/// <summary>
	/// 開放条件達成済み最低ランク
	/// </summary>
	public int openConditionRank                 { get; set; }
}
