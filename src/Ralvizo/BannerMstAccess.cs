/*
 * Looks up banner master records through GetData, passing either no filter or an expression that
 * keeps rows of one display type whose isRelease is 1 and whose start-to-end window holds the
 * current time. Filtered results are sorted by ascending priority, so the list form and the
 * single-record form agree on which banner comes first.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

namespace Ralvizo
{
    /// <summary>
    /// バナーMSTのテーブルアクセスクラス
    /// </summary>
    public class BannerMstAccess
    {
        /// <summary>
        /// バナー表示タイプ
        /// </summary>
        public enum EnumBannerDisplayType
        {
            // なし
            None,
            // ムービー
            Movie,
            // ホーム
            Home,
            // ガチャ
            Gacha,
            // バトル（オンライン）
            BattleOnline,
            // バトル（プライベート）
            BattlePrivate,
        }

        /// <summary>
        /// 全一覧取得
        /// </summary>
        /// <returns></returns>
        public List<BannerMstRecord> GetAllList()
        {
            // Passes null as the filter, and no ordering is applied here.
            return this.GetData<BannerMstRecord>(null);
        }

        /// <summary>
        /// 表示タイプごとの取得(優先順)
        /// </summary>
        /// <param name="displayType"></param>
        /// <returns></returns>
        public List<BannerMstRecord> GetDataByDisplayType(EnumBannerDisplayType displayType)
        {
            // Read once so that both time bounds test the same instant.
            var now = AppUtilty.Now;
            // Start is inclusive and end is exclusive, so a banner whose endTime equals now is
            // dropped. Priorities 3, 1 and 2 come back as 1, 2, 3.
            return this.GetData<BannerMstRecord>(w => w.displayType == (int)displayType &&
                                                      w.isRelease == 1 &&
                                                      w.startTime <= now &&
                                                      w.endTime > now).OrderBy(o => o.priority).ToList();
        }

        /// <summary>
        /// 表示タイプごとに表示すべきものを優先順に並べてその中で一番優先度が高いいものを取得
        /// </summary>
        public BannerMstRecord GetOneDataByDisplayType(EnumBannerDisplayType displayType)
        {
            var now = AppUtilty.Now;
            // FirstOrDefault gives the default value when no banner matches.
            return this.GetData<BannerMstRecord>(w => w.displayType == (int)displayType &&
                                                      w.isRelease == 1 &&
                                                      w.startTime <= now &&
                                                      w.endTime > now).OrderBy(o => o.priority).FirstOrDefault();
        }
    }
}
