/*
 * Maps one user's running record for one solo battle, keyed by id, with counts of battles, clears
 * and failures.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// ユーザソロバトル履歴テーブルのレコード
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_SOLO_USER_HISTORY_DATA)]
public class BattleSoloUserHistoryDataRecord : AppRecordBase
{
	[PrimaryKey]
	public int id                                { get; set; }

	public int userId                            { get; set; }

	public int categoryId                        { get; set; }

	public int battleSoloMstId                   { get; set; }

	/// <summary>
	/// Is an int here, while BattleResultSoloUserDataRecord holds isCleared as a bool.
	/// </summary>
	public int isCleared                         { get; set; }

	public int battleCount                       { get; set; }

	public int clearedCount                      { get; set; }

	public int failedCount                       { get; set; }

	public DateTime createdTime                   { get; set; }

	public DateTime updatedTime                   { get; set; }
}
