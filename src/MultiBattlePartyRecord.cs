/*
 * Maps one row per user, because userId is the primary key, giving a user unit data id with
 * DateTime stamps.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// パーティー情報テーブルのレコード
/// </summary>
[Table(Common.TABLE_NAME_MULTI_BATTLE_PARTY_DATA)]
public class MultiBattlePartyRecord : AppRecordBase
{
	[PrimaryKey]
	public int userId                            { get; set; }

	public long userUnitDataId                   { get; set; }

	public DateTime createdTime                   { get; set; }

	public DateTime updatedTime                   { get; set; }
}
