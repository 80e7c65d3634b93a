/*
 * SQLite mapping for the UnitMst2 table: one unit master row keyed by unitMstId, with name,
 * attack, defense and skill id.
 */
using SQLite4Unity3d;


namespace Ralvizo
{
    [Table("UnitMst2")]
    public class UnitMstRecord2 : AppRecordBase
    {
        [PrimaryKey]
        public int unitMstId { get; set; } //ユニットマスターID

        public string unitName { get; set; } //ユニット名

        public int attack { get; set; } //戦闘力

        public int defense { get; set; } //防御力

        public int skillId { get; set; }
    }
}
