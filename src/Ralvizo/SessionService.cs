/*
 * Holds one static session whose extended data leaves contentsReleaseTimings null. Trap master
 * rows are looked up by trap id in the stage trap priority master on each call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
    /// <summary>
    /// ログインセッションに付くデータ. この構成のサーバは拡張データ (コンテンツ解放タイミング) を
    /// 返さないため contentsReleaseTimings は null のまま (全トラップ解放扱い) で、
    /// トラップの情報はローカルDBのステージトラップマスタから引く.
    /// </summary>
    public static class SessionService
    {
        public class CmmStageTrapReleaseTimingMstRecord
        {
            public int cmmStageTrapMstId;
        }

        public class ContentsReleaseTimings
        {
            public CmmStageTrapReleaseTimingMstRecord cmmStageTrapReleaseTimingMstRecord;
            public Dictionary<int, CmmStageTrapReleaseTimingMstRecord> cmmStageTrapReleaseTimingMstDic = new Dictionary<int, CmmStageTrapReleaseTimingMstRecord>();
        }

        public class ExtendDataSet
        {
            public ContentsReleaseTimings contentsReleaseTimings;
        }

        public class Session
        {
            public ExtendDataSet extendDataSet = new ExtendDataSet();

            /// <summary>
            /// トラップのマスタ行. 無ければ null
            /// </summary>
            public StageTrapPriorityMstRecord GetCmmStageTrapMstRecord(int trapId)
            {
                // FirstOrDefault returns the first row with this trapId, or null when none
                // matches; later duplicates are ignored.
                return AppUtilty.GetData<StageTrapPriorityMstRecord>(this, w => w.trapId == trapId).FirstOrDefault();
            }
        }

        public static readonly Session session = new Session();
    }
}
