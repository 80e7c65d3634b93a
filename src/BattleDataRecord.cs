/*
 * Maps one battle instance, keyed by battleDataId. It ties a battle master and a stage to a room
 * name, and holds the status, format, rule and match type as int codes and the result as a string.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// バトル情報テーブルのレコード
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_DATA)]
public class BattleDataRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleDataId                      { get; set; }

	/// <summary>
	/// BattleMstRecord also carries a stageMstId, and this row stores one as well, so it names its
	/// stage directly.
	/// </summary>
	public int battleMstId                       { get; set; }

	public int stageMstId                        { get; set; }

	public string roomName                       { get; set; }

	public int status                            { get; set; }

	public int format                            { get; set; }

	public int ruleType                          { get; set; }

	/// <summary>マッチタイプ</summary>
	public int matchType                         { get; set; }

	/// <summary>リザルト</summary>
	public string result                         { get; set; }
	public DateTime startTime                     { get; set; }

	public DateTime endTime                       { get; set; }

	public DateTime createdTime                   { get; set; }

	public DateTime updatedTime                   { get; set; }
}
