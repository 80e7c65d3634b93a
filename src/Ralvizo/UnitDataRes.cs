/*
 * MessagePack-mapped response holding arrays of unit master, unit skill master and unit data
 * records.
 */
namespace Ralvizo {
    /// <summary>
    /// データを取得.
    /// </summary>
    [MsgpackTypemap]
    public class UnitDataRes : AppResBase {
        public UnitMstRecord2[] unitMstList;
        public UnitSkillMstRecord[] unitSkillMstList;
        public UnitDataSampleRecord[] unitDataList;
    
    }
}
