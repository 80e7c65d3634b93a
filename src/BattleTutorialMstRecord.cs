/*
 * Maps one tutorial page keyed by battleTutorialMstId, with step and page numbers and strings for
 * the title, body and image.
 */
using SQLite4Unity3d;
using Ralvizo;

[Table(Common.TABLE_NAME_BATTLE_TUTORIAL_MST)]
public class BattleTutorialMstRecord : AppRecordBase
{
	[PrimaryKey]
	public int battleTutorialMstId               { get; set; }

	public int step                              { get; set; }

	public int page                              { get; set; }

	public string title                          { get; set; }

	public string body                           { get; set; }

	public string img                            { get; set; }
}
