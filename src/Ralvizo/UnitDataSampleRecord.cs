/*
 * SQLite mapping for the UnitData table: one row per unit data entry, keyed by userUnitDataId,
 * holding unit master id, level, stats and status.
 */
using SQLite4Unity3d;

namespace Ralvizo
{
    [Table("UnitData")]
    public class UnitDataSampleRecord : AppRecordBase
    {
        [PrimaryKey]
        public int userUnitDataId { get; set; } //ユニットユーザーデータID

        public int unitMstId { get; set; } //ユニットマスターID

        public int level { get; set; } //レベル

        public int attack { get; set; } //戦闘力

        public int defense { get; set; } //防御力

        public int status { get; set; } //ステータス
    }
}
