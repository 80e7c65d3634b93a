/*
 * Shows co-op battle results from a player info response: play count and win count from the career
 * data, plus the best kill and damage counts. SetUI fills the labels and then starts one coroutine
 * per record. The coroutine ensures the unit sprite is cached in UnitIconLoader, instantiates the
 * icon prefab under the matching container, and configures it via the PlayerInfoUnitIconView on
 * this GameObject. Unlike the colosseum view, values come from a single source with no comparison.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PlayerFreeBattleView : BasePlayerInfoView
    {
        /// <summary>
        /// Fed from battleUserCareerData.freePlayCount, passed through the localizer as a numeric
        /// string.
        /// </summary>
        [SerializeField] private Text textFreeBattlePlayNum;
        /// <summary>
        /// Fed from battleUserCareerData.freeTotalWinCount.
        /// </summary>
        [SerializeField] private Text textFreeBattleWinNum;
        /// <summary>
        /// Shows freeMaxKillCount.count directly, including 0.
        /// </summary>
        [SerializeField] private Text textMaxKill;
        [SerializeField] private Text textMaxDamage;

        /// <summary>
        /// Parent for the best-kill unit icon; it stays empty when that record's unit id is 0.
        /// </summary>
        [SerializeField] private GameObject objMaxKillUnit;
        [SerializeField] private GameObject objMaxDamageUnit;
        /// <summary>
        /// Each instance must have a UnitIcon component, because SetUnitIconDetail fetches it from
        /// the spawned object.
        /// </summary>
        [SerializeField] private GameObject objUnitIconBasePrefab;

        /// <summary>
        /// Expects playerInfo.battleUserCareerData, freeMaxKillCount and freeMaxDamagePoint to be
        /// present, since all are read without checks.
        /// </summary>
        public void SetUI(PlayerInfoRes playerInfo)
        {
            // Each record pairs a count with the unit id used for the icon.
            var freeMaxKill = playerInfo.freeMaxKillCount;
            var freeMaxDamage = playerInfo.freeMaxDamagePoint;

            // 協力の挑戦回数
            textFreeBattlePlayNum.text = Lorroren.Localize.T.Get().GetString(playerInfo.battleUserCareerData.freePlayCount.ToString());
            // 協力の勝利数
            textFreeBattleWinNum.text = Lorroren.Localize.T.Get().GetString(playerInfo.battleUserCareerData.freeTotalWinCount.ToString());
            // 協力最大K表示
            textMaxKill.text = Lorroren.Localize.T.Get().GetString(freeMaxKill.count.ToString());
            // 協力最大D表示（数値）
            textMaxDamage.text = Lorroren.Localize.T.Get().GetString(freeMaxDamage.count.ToString());

            /////////////////
            // Iconを作成する

            // 最大Kユニットアイコン
            StartCoroutine(GenerateUseUnitIconSync(freeMaxKill.unitMstId, objMaxKillUnit.transform));
            // 最大Dユニットアイコン
            StartCoroutine(GenerateUseUnitIconSync(freeMaxDamage.unitMstId, objMaxDamageUnit.transform));
        }


        // ユニットアイコン作成
        private IEnumerator GenerateUseUnitIconSync(int unitMstId, Transform trans)
        {
            // Unit id 0 means no record unit, so nothing is spawned.
            if (unitMstId == 0)
                yield break;
            var unitIconButtonModel = new UnitIconButtonModel();
            // Loads the unit master entry that supplies rarity and element for the icon.
            unitIconButtonModel.InitializeUnitMst(unitMstId);

            // ユニットスプライト設定
            if (RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(unitMstId) == null)
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(unitMstId));
            // The sprite is fetched from the cache again after the optional server load.
            unitIconButtonModel.unitIconSprite = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(unitMstId);

            // The icon is created only after the sprite step has finished.
            setUnitIconView(unitIconButtonModel, trans);
        }

        // ユニットアイコンView設定
        private void setUnitIconView(UnitIconButtonModel unitIconButtonModel, Transform trans)
        {
            // worldPositionStays false on the next parenting step keeps the prefab's local layout
            // inside the container.
            var obj = Instantiate(objUnitIconBasePrefab);
            var transUnit = obj.transform;
            transUnit.SetParent(trans, false);

            // Resolved on this view's GameObject, so a PlayerInfoUnitIconView must sit beside this
            // component.
            var playerInfoUnitIconView = GetComponent<PlayerInfoUnitIconView>();
            playerInfoUnitIconView.SetUnitIconDetail(obj, unitIconButtonModel);
        }
    }
}
