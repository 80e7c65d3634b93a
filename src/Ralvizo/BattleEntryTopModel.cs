/*
 * Holds the battle top screen's derived data: tip entities for free and colosseum online battles,
 * the remaining first-relation reward counts for private and online, and the online and private
 * banner records. Initialize fills them from BattleEntryCommonModel and the banner master, and the
 * getters only return the fields. Until Initialize runs, the tips and banners read as null and the
 * counts as 0.
 */
namespace Ralvizo
{
    public class BattleEntryTopModel
    {
        /// <summary>
        /// Set only when the free battle master has a tip record; otherwise it keeps its prior
        /// value, which is null before the first successful lookup.
        /// </summary>
        BattleTopEntity.BattleTipEntity freeBattleTipEntity;
        /// <summary>
        /// Same rule as the free tip, applied to the colosseum battle master.
        /// </summary>
        BattleTopEntity.BattleTipEntity colosseumBattleTipEntity;
        int remainPrivateFirstRelationRewardLimitCount;
        int remainOnlineFirstRelationRewardLimitCount;
        BannerMstRecord onlinebannerMstRecord;
        BannerMstRecord privatebannerMstRecord;

        public BattleTopEntity.BattleTipEntity FreeBattleTipEntity
        {
            get
            {
                return freeBattleTipEntity;
            }
        }

        public BattleTopEntity.BattleTipEntity ColosseumBattleTipEntity
        {
            get
            {
                return colosseumBattleTipEntity;
            }
        }

        public int RemainPrivateFirstRelationRewardLimitCount
        {
            get
            {
                return remainPrivateFirstRelationRewardLimitCount;
            }
        }

        public int RemainOnlineFirstRelationRewardLimitCount
        {
            get
            {
                return remainOnlineFirstRelationRewardLimitCount;
            }
        }

        public BannerMstRecord OnlineBannerMstRecord
        {
            get
            {
                return onlinebannerMstRecord;
            }
        }

        public BannerMstRecord PrivateBannerMstRecord
        {
            get
            {
                return privatebannerMstRecord;
            }
        }

        /// <summary>
        /// Can be called again to refresh the counts and banners; the tip fields change only when a
        /// new tip record is found.
        /// </summary>
        public void Initialize()
        {
            // バトルチップデータ生成
            setBattleTip();

            // 残り回数初期化
            setRemainFirstRelationRewardLimitCount();

            // バナーデータ初期化
            setBannerData();
        }

        /// <summary>
        /// A null lookup result skips the assignment rather than clearing the field.
        /// </summary>
        void setBattleTip()
        {
            // フリー用バトルチップ
            var freeBattleTipMstRecord = getBattleTipMstRecord(BattleOnlineType.Free);

            if (freeBattleTipMstRecord != null)
            {
                freeBattleTipEntity = new BattleTopEntity.BattleTipEntity(freeBattleTipMstRecord);
            }

            // 闘技場用
            var colosseumBattleTipMstRecord = getBattleTipMstRecord(BattleOnlineType.Colosseum);

            if (colosseumBattleTipMstRecord != null)
            {
                colosseumBattleTipEntity = new BattleTopEntity.BattleTipEntity(colosseumBattleTipMstRecord);
            }
        }

        void setRemainFirstRelationRewardLimitCount()
        {
            // Both counts come from BattleEntryCommonModel, one for each first-relation match
            // type.
            remainPrivateFirstRelationRewardLimitCount = BattleEntryCommonModel.Instance.GetRemainFirstRelationRewardLimitCount(BattleFirstRelationMatchType.Private);
            remainOnlineFirstRelationRewardLimitCount = BattleEntryCommonModel.Instance.GetRemainFirstRelationRewardLimitCount(BattleFirstRelationMatchType.Online);
        }

        /// <summary>
        /// Two-step lookup: the online battle master for the type, then the tip record by its
        /// battleTipMstId. Null is returned when the battle master is missing.
        /// </summary>
        BattleTipMstRecord getBattleTipMstRecord(BattleOnlineType battleOnlineType)
        {
            var battleMstRecord = BattleEntryCommonModel.Instance.GetOnlineBattleMst(battleOnlineType);
            if (battleMstRecord != null)
            {
                return BattleEntryCommonModel.Instance.GetBattleTipRecord(battleMstRecord.battleTipMstId);
            }

            return null;
        }

        void setBannerData()
        {
            // One banner record is fetched for each of the online and private display types, using
            // a single access object.
            var access = new BannerMstAccess();
            onlinebannerMstRecord = access.GetOneDataByDisplayType(BannerMstAccess.EnumBannerDisplayType.BattleOnline);
            privatebannerMstRecord = access.GetOneDataByDisplayType(BannerMstAccess.EnumBannerDisplayType.BattlePrivate);
        }
    }
}
