/*
 * Groups everything one prize-exchange entry needs: its master record, the source item master, the
 * prize unit master, the user's exchange record and the user's held source items. Initialize looks
 * all of them up from the master id. UpdateData re-reads only the two user records. Missing user
 * records are replaced by fresh default records, so the computed flags can always read a count.
 */
using UnityEngine;

namespace Ralvizo
{
    public class StoneChangeListModel
    {
        /// <summary>
        /// Holds one set of data-access objects per model, which are used for every lookup.
        /// </summary>
        private class Access
        {
            public UserPrizeExchangeDataAccess prizeData = new UserPrizeExchangeDataAccess();

            public ItemMstAccess itemMst = new ItemMstAccess();

            public UserItemDataAccess itemData = new UserItemDataAccess();

            public UnitMstAccess unitMst = new UnitMstAccess();
        }

        private class Mst
        {
            public PrizeExchangeMstRecord prizeExchangeMst;

            public ItemMstRecord sourceMst;

            public UnitMstRecord prizeMst;
        }

        private class Data
        {
            public UserPrizeExchangeDataRecord userPrizeExchangeData;

            public UserItemDataRecord sourceData;
        }

        /// <summary>
        /// Fallbacks created once per model and returned when the user has no matching record, for
        /// example an item never obtained.
        /// </summary>
        private class DefaultData
        {
            public UserPrizeExchangeDataRecord userPrizeExchangeData = new UserPrizeExchangeDataRecord();

            public UserItemDataRecord sourceData = new UserItemDataRecord();
        }

        public Sprite unitIconSprite;

        private Access access = new Access();

        private Mst mst = new Mst();

        private Data data = new Data();

        private DefaultData defaultData = new DefaultData();

        /// <summary>
        /// Master lookups happen only here. PrizeMst or SourceMst can stay null, which the
        /// controller checks afterwards.
        /// </summary>
        public void Initialize(PrizeExchangeMstRecord prizeExchangeMst)
        {
            mst.prizeExchangeMst = prizeExchangeMst;
            data.userPrizeExchangeData = access.prizeData.GetUserPrizeExchangeData(prizeExchangeMst.prizeExchangeMstId);
            mst.sourceMst = access.itemMst.GetDataByMstId(prizeExchangeMst.sourceMstId);
            data.sourceData = access.itemData.GetDataByItemMstId(prizeExchangeMst.sourceMstId);
            mst.prizeMst = access.unitMst.GetDataByUnitMstId(prizeExchangeMst.prizeMstId);
        }

        /// <summary>
        /// Refreshes the user-side records, for example after an exchange, without touching the
        /// master records.
        /// </summary>
        public void UpdateData()
        {
            data.userPrizeExchangeData = access.prizeData.GetUserPrizeExchangeData(PrizeExchangeMst.prizeExchangeMstId);
            data.sourceData = access.itemData.GetDataByItemMstId(PrizeExchangeMst.sourceMstId);
        }

        public PrizeExchangeMstRecord PrizeExchangeMst => mst.prizeExchangeMst;

        public UserPrizeExchangeDataRecord UserPrizeExchangeData => (data.userPrizeExchangeData != null) ? data.userPrizeExchangeData : defaultData.userPrizeExchangeData;

        public ItemMstRecord SourceMst => mst.sourceMst;

        public UserItemDataRecord SourceData => (data.sourceData != null) ? data.sourceData : defaultData.sourceData;

        public UnitMstRecord PrizeMst => mst.prizeMst;

        /// <summary>
        /// True when the held source count meets the cost. Example: requiredNum 10 with 10 held
        /// gives true.
        /// </summary>
        public bool HasRequiredCnt => PrizeExchangeMst.requiredNum <= SourceData.itemNum;

        /// <summary>
        /// True only for capped exchanges already used up. Example: limit 3 with 3 exchanged gives
        /// true, and 2 exchanged gives false.
        /// </summary>
        public bool IsExchangeLimit => PrizeExchangeMst.HasLimitedCnt && !(PrizeExchangeMst.changeLimitNum > UserPrizeExchangeData.changedCnt);

        /// <summary>
        /// Example: limit 3 with 1 exchanged leaves 2. An uncapped exchange reports 0 rather than a
        /// count.
        /// </summary>
        public int remainingChangeNum => PrizeExchangeMst.HasLimitedCnt ? (PrizeExchangeMst.changeLimitNum - UserPrizeExchangeData.changedCnt) : 0;
    }
}
