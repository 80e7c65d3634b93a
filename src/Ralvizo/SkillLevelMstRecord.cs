/*
 * Row of the SkillLevelMst table, keyed by skill level.
 */
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>スキルレベルマスタ用データ構造</summary>
    [SQLite4Unity3d.Table("SkillLevelMst")]
    public class SkillLevelMstRecord : AppRecordBase
    {
        [SQLite4Unity3d.PrimaryKey]
		public int level{get;set;}
		/// <summary>
		/// Exp value stored for this level.
		/// </summary>
		public int exp{get;set;}
	}
}
