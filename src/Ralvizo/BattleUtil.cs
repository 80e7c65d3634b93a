using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// Small helpers shared by the battle entry pages.
    /// </summary>
    public static class BattleUtil
    {
        /// <summary>
        /// Treats conquest CPU rows with the same unit as one, so each unit's assets load once.
        /// </summary>
        public class BattleConquestCpuUnitMstRecordComparer : IEqualityComparer<BattleConquestCpuUnitMstRecord>
        {
            public bool Equals(BattleConquestCpuUnitMstRecord x, BattleConquestCpuUnitMstRecord y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;
                return x.unitMstId == y.unitMstId;
            }

            public int GetHashCode(BattleConquestCpuUnitMstRecord obj)
            {
                return obj == null ? 0 : obj.unitMstId.GetHashCode();
            }
        }
    }
}
