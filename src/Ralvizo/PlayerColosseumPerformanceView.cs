/*
 * Shows a player's colosseum record by merging colosseum stats with the royal-mode fields of the
 * battle career data. SetUI is the entry point. It picks the best kill and damage records and
 * their units through getMaxKillData and getDamageKillData. It then writes summed counts into the
 * labels and starts one coroutine per record icon. Each coroutine makes sure the unit sprite is
 * cached in the UnitIconLoader singleton, instantiates the icon prefab under its container, and
 * fills it through the PlayerInfoUnitIconView on this same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Ralvizo
{
    
    public class PlayerColosseumPerformanceView : BasePlayerInfoView
    {
        /// <summary>
        /// Shows colosseum play count plus royal play count, passed through the localizer as a
        /// numeric string.
        /// </summary>
        [SerializeField] private Text textColosseumPlayNum;
        /// <summary>
        /// Receives whichever best kill count wins the comparison in getMaxKillData, or 0 when both
        /// sources are zero.
        /// </summary>
        [SerializeField] private Text textMaxKill;
        /// <summary>
        /// Receives whichever best damage count wins the comparison in getDamageKillData, or 0 when
        /// both sources are zero.
        /// </summary>
        [SerializeField] private Text textMaxDamage;

        /// <summary>
        /// Container that the best-kill unit icon instance is parented under; nothing is added when
        /// the chosen unit id is 0.
        /// </summary>
        [SerializeField] private GameObject objMaxKillUnit;
        [SerializeField] private GameObject objMaxDamageUnit;
        /// <summary>
        /// Instantiated once per icon; the instance must carry a UnitIcon component because
        /// PlayerInfoUnitIconView.SetUnitIconDetail reads it with GetComponent.
        /// </summary>
        [SerializeField] private GameObject objUnitIconBasePrefab; // ユニットアイコンベースplefab

        /// <summary>
        /// Serializable so the six placing labels can be grouped and assigned in the Inspector as
        /// one field.
        /// </summary>
        [System.Serializable]
        public class ColosseumRanking
        {
            /// <summary>
            /// Each label shows the colosseum count plus the royal count for the same placing; see
            /// setRankiCountView.
            /// </summary>
            public Text text1th;
            public Text text2th;
            public Text text3th;
            public Text text4th;
            public Text text5th;
            public Text text6th;
        }
        /// <summary>
        /// All six labels must be assigned, since setRankiCountView writes to each one
        /// unconditionally.
        /// </summary>
        public ColosseumRanking Rank;

        /// <summary>
        /// Reads colosseumUserData, battleUserCareerData and both max records directly from the
        /// response. The controller only calls this when combined play count is at least 1.
        /// </summary>
        public void SetUI(PlayerInfoRes playerInfoRes)
        {
            var colosseumUserData = playerInfoRes.colosseumUserData;
            var colosseumMaxKillCount = playerInfoRes.colosseumMaxKillCount;
            var colosseumMaxDamagePoint = playerInfoRes.colosseumMaxDamagePoint;
            var battleUserCareerDataRecord = playerInfoRes.battleUserCareerData;

            // 最大K
            var maxKillCount = 0;
            // Unit id 0 means "no unit"; GenerateUseUnitIconSync exits early for it, so no icon is
            // spawned.
            var maxKillUnitMstId = 0;
            // Outputs come back through ref parameters; for example, colosseum 5 kills with unit
            // 101 and royal 7 kills with unit 202 yield maxKillCount 7 and maxKillUnitMstId 202.
            getMaxKillData(ref maxKillCount, ref maxKillUnitMstId, colosseumMaxKillCount, battleUserCareerDataRecord);

            // 最大D
            var maxDamage = 0;
            var maxDamageUnitMstId = 0;
            // Damage uses the same selection rules as kills. Afterwards the labels, rank counts
            // and both icon coroutines run in that order, but the icons may finish frames later
            // because sprite loading can wait on the server.
            getDamageKillData(ref maxDamage, ref maxDamageUnitMstId, colosseumMaxDamagePoint, battleUserCareerDataRecord);

            // コロシアム参加数
            textColosseumPlayNum.text = Lorroren.Localize.T.Get().GetString((colosseumUserData.playCount + battleUserCareerDataRecord.royalPlayCount).ToString());
            // 最大K数値
            textMaxKill.text = Lorroren.Localize.T.Get().GetString(maxKillCount.ToString());
            // 最大D数値
            textMaxDamage.text = Lorroren.Localize.T.Get().GetString(maxDamage.ToString());
            // コロシアム順位数
            setRankiCountView(colosseumUserData, battleUserCareerDataRecord);
            // 最大Kユニットアイコン
            StartCoroutine(GenerateUseUnitIconSync(maxKillUnitMstId, objMaxKillUnit.transform));
            // 最大Dユニットアイコン
            StartCoroutine(GenerateUseUnitIconSync(maxDamageUnitMstId, objMaxDamageUnit.transform));
        }

        /// <summary>
        /// Chooses between the colosseum record and the royal record. When both counts are 0, the
        /// count stays 0 but a unit id is still kept if either side has one. Otherwise the strictly
        /// larger count wins, and a tie such as 5 vs 5 falls to the colosseum side.
        /// </summary>
        private void getMaxKillData(ref int maxKillCount, ref int maxKillUnitMstId, PlayerInfoColosseumMaxKill colosseumMaxKillCount, BattleUserCareerDataRecord battleUserCareerDataRecord)
        {
            // Both counts zero: only the unit id can be set here, with colosseum taking priority
            // over royal.
            if (colosseumMaxKillCount.count == 0 && battleUserCareerDataRecord.royalMaxKillCount == 0)
            {
                // 0vs0なら個別維持
                if (colosseumMaxKillCount.unitMstId > 0)
                {
                    // Colosseum unit id 33 with royal unit id 44 keeps 33, since this branch is
                    // checked first.
                    maxKillUnitMstId = colosseumMaxKillCount.unitMstId;
                }
                else if (battleUserCareerDataRecord.royalMaxKillUnitMstId > 0)
                {
                    // Reached only when the colosseum unit id is 0 or less; if both ids are 0 or
                    // less, maxKillUnitMstId stays 0.
                    maxKillUnitMstId = battleUserCareerDataRecord.royalMaxKillUnitMstId;
                }
            }
            else if (colosseumMaxKillCount.count < battleUserCareerDataRecord.royalMaxKillCount)
            {
                // ロイヤルの方が大きければロイヤルを採用
                maxKillCount = battleUserCareerDataRecord.royalMaxKillCount;
                // The count and unit are taken together from the royal side, so the icon always
                // matches the displayed number.
                maxKillUnitMstId = battleUserCareerDataRecord.royalMaxKillUnitMstId;
            }
            else
            {
                // Covers colosseum greater than royal and also equal counts.
                maxKillCount = colosseumMaxKillCount.count;
                maxKillUnitMstId = colosseumMaxKillCount.unitMstId;
            }
        }

        /// <summary>
        /// Mirrors getMaxKillData for damage. Both counts 0 keeps damage 0 and picks a unit id with
        /// colosseum first; otherwise the strictly larger count wins, and ties go to colosseum.
        /// </summary>
        private void getDamageKillData(ref int maxDamage, ref int maxDamageUnitMstId, PlayerInfoColosseumMaxDamage colosseumMaxDamagePoint, BattleUserCareerDataRecord battleUserCareerDataRecord)
        {
            // Both damage counts zero: only a unit id is chosen, with colosseum taking priority.
            if (colosseumMaxDamagePoint.count == 0 && battleUserCareerDataRecord.royalMaxDamageCount == 0)
            {
                // 0vs0なら個別維持
                if (colosseumMaxDamagePoint.unitMstId > 0)
                {
                    // Colosseum unit id is preferred whenever it is positive.
                    maxDamageUnitMstId = colosseumMaxDamagePoint.unitMstId;
                }
                else if (battleUserCareerDataRecord.royalMaxDamageUnitMstId > 0)
                {
                    // Used only when the colosseum side has no positive unit id.
                    maxDamageUnitMstId = battleUserCareerDataRecord.royalMaxDamageUnitMstId;
                }
            }
            else if (colosseumMaxDamagePoint.count < battleUserCareerDataRecord.royalMaxDamageCount)
            {
                // ロイヤルの方が大きければロイヤルを採用
                maxDamage = battleUserCareerDataRecord.royalMaxDamageCount;
                // Royal damage count and unit are copied as a pair.
                maxDamageUnitMstId = battleUserCareerDataRecord.royalMaxDamageUnitMstId;
            }
            else
            {
                // Covers colosseum greater than or equal to royal damage.
                maxDamage = colosseumMaxDamagePoint.count;
                maxDamageUnitMstId = colosseumMaxDamagePoint.unitMstId;
            }
        }


        /// <summary>
        /// Each placing label shows colosseum count plus royal count; for example, ranking1Count 3
        /// and royalRank1Count 2 display "2" + "3" as "5". The values go to ToString without
        /// passing through the localizer.
        /// </summary>
        private void setRankiCountView(ColosseumUserDataRecord colosseumUserDataRecord, BattleUserCareerDataRecord battleUserCareerDataRecord)
        {
            Rank.text1th.text = (colosseumUserDataRecord.ranking1Count + battleUserCareerDataRecord.royalRank1Count).ToString();
            Rank.text2th.text = (colosseumUserDataRecord.ranking2Count + battleUserCareerDataRecord.royalRank2Count).ToString();
            Rank.text3th.text = (colosseumUserDataRecord.ranking3Count + battleUserCareerDataRecord.royalRank3Count).ToString();
            Rank.text4th.text = (colosseumUserDataRecord.ranking4Count + battleUserCareerDataRecord.royalRank4Count).ToString();
            Rank.text5th.text = (colosseumUserDataRecord.ranking5Count + battleUserCareerDataRecord.royalRank5Count).ToString();
            Rank.text6th.text = (colosseumUserDataRecord.ranking6Count + battleUserCareerDataRecord.royalRank6Count).ToString();
        }

        /// <summary>
        /// Coroutine per icon. Id 0 ends immediately; otherwise the sprite is taken from the loader
        /// cache, and the coroutine waits for a server load only when the cache has no sprite yet.
        /// </summary>
        private IEnumerator GenerateUseUnitIconSync(int unitMstId, Transform trans)
        {
            if (unitMstId == 0)
                yield break;
            // The model carries the unit master data that PlayerInfoUnitIconView later reads for
            // rarity and element.
            var unitIconButtonModel = new UnitIconButtonModel();
            unitIconButtonModel.InitializeUnitMst(unitMstId);

            // ユニットスプライト設定
            if (RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(unitMstId) == null)
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(unitMstId));
            // The sprite is read from the cache again after any load rather than taken from the
            // load coroutine.
            unitIconButtonModel.unitIconSprite = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(unitMstId);

            // The icon is created only after the sprite step, so the view never shows it before
            // the sprite is assigned.
            setUnitIconView(unitIconButtonModel, trans);
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the prefab's local layout relative to the
        /// new container.
        /// </summary>
        private void setUnitIconView(UnitIconButtonModel unitIconButtonModel, Transform trans)
        {
            var obj = Instantiate(objUnitIconBasePrefab);
            var transUnit = obj.transform;
            transUnit.SetParent(trans, false);

            // The PlayerInfoUnitIconView is looked up on this view's own GameObject, not on the
            // spawned icon, so both components must be attached together.
            var playerInfoUnitIconView = GetComponent<PlayerInfoUnitIconView>();
            playerInfoUnitIconView.SetUnitIconDetail(obj, unitIconButtonModel);
        }

        #region Unit Detail
        /// <summary>
        /// Only writes a debug log; it opens no popup.
        /// </summary>
        public void OnClickUnitIconOpenPopUpButton()
        {
            Debug.Log("ユニット詳細");
        }

        // ユニット詳細ポップアップを開く
        public void OnSuccess(UnitIconButtonModel res, Ralvizo.UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            // UnitLogic builds the popup data from the unit model, display mode and layout type,
            // and PopupManager then opens the unit detail popup with it.
            var data = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(data);
        }

        #endregion

    }
}
