/*
 * Maps one user's lifetime battle record, keyed by id, with one set of columns for free play and
 * one for royal play, plus the id of the last free battle. Each set holds play counts, kill and
 * be-killed totals, damage totals, and the unit master ids behind the best kill and damage
 * results.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// ユーザ戦績情報テーブルのレコード
/// </summary>
[Table(Common.TABLE_NAME_BATTLE_USER_CAREER_DATA)]
public class BattleUserCareerDataRecord : AppRecordBase
{
	[PrimaryKey]
	public int id                                { get; set; }

	public int userId                            { get; set; }

	public int privatePlayCount                  { get; set; }

	public int freePlayCount                     { get; set; }

	public int freeTotalWinCount                 { get; set; }

	public int freeTotalLoseCount                { get; set; }

	public int freeTotalKillCount                { get; set; }

	public int freeTotalBeKilledCount            { get; set; }

	/// <summary>
	/// Damage totals are long while the other counts are int, so summed damage can pass the int
	/// limit of 2,147,483,647 without overflowing.
	/// </summary>
	public long freeTotalDamagePoint             { get; set; }

	public int freeMaxKillUnitMstId              { get; set; }

	public int freeMaxKillCount                  { get; set; }

	public int freeMaxDamageUnitMstId            { get; set; }

	public int freeMaxDamageCount                { get; set; }

	public int royalPlayCount                    { get; set; }

	/// <summary>
	/// royalRank1Count through royalRank6Count are six columns, one count for each finishing place
	/// from first to sixth.
	/// </summary>
	public int royalRank1Count                   { get; set; }

	public int royalRank2Count                   { get; set; }

	public int royalRank3Count                   { get; set; }

	public int royalRank4Count                   { get; set; }

	public int royalRank5Count                   { get; set; }

	public int royalRank6Count                   { get; set; }

	public int royalTotalKillCount               { get; set; }

	public int royalTotalBeKilledCount           { get; set; }

	public long royalTotalDamageCount            { get; set; }

	public int royalMaxKillUnitMstId             { get; set; }

	public int royalMaxKillCount                 { get; set; }

	public int royalMaxDamageUnitMstId           { get; set; }

	public int royalMaxDamageCount               { get; set; }

	public int lastFreeBattleDataId              { get; set; }

	public DateTime createdTime                   { get; set; }

	public DateTime updatedTime                   { get; set; }
}
