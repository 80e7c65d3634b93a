/*
 * Maps a battle tip master row with a tip type, a format code, the detail text and a DateTime
 * window from startTime to endTime.
 */
using System;
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_TIP_MST)]
public class BattleTipMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleTipMstId                    { get; set; }

	public int tipType                           { get; set; }

	public int format                            { get; set; }

	public string detail                         { get; set; }

	public DateTime startTime                     { get; set; }

	public DateTime endTime                       { get; set; }
}
