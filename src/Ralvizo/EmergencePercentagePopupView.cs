/*
 * Builds the rate popup from a GachaModel. After clearing earlier blocks under the list anchor, it
 * adds one EmergencePercentageContentsPrefabView block for the special gacha and then one for the
 * diamond gacha. Each block is added only when that gacha's info is present and released, and it
 * gets that gacha's rarity rates, name and period. The period is shown for the special gacha and
 * hidden for the diamond one.
 */
using Lorroren.Localize;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class EmergencePercentagePopupView : BaseGachaView
    {
        public GameObject objPrefab;
        public GameObject objListGeneratePoint;

        /// <summary>
        /// 出現率表示を初期化する
        /// </summary>
        public void Initialize(GachaModel gachaModel)
        {
            resetObj();
            onDisplaySpecialInfo(gachaModel);
            onDisplayDiamondInfo(gachaModel);
        }

        /// <summary>
        /// Point配下のObjを削除し初期化する
        /// </summary>
        private void resetObj()
        {
            // Destroy is deferred to the end of the frame, so reading childCount once and indexing
            // by i stays valid for the whole loop.
            for (int i = 0, imax = objListGeneratePoint.transform.childCount; i < imax; i++)
            {
                Destroy(objListGeneratePoint.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// スペシャル排出率表示
        /// </summary>
        /// <param name="gachaModel"></param>
        private void onDisplaySpecialInfo(GachaModel gachaModel)
        {
            // A null info object, or one whose isRelease is false, adds nothing, so the popup can
            // end up with zero, one or two blocks.
            if (gachaModel.ServerGachaData.gachaTopSpecialInfo != null && gachaModel.ServerGachaData.gachaTopSpecialInfo.isRelease)
            {
                createEmergencePercentageArea(gachaModel.ServerGachaData.gachaTopSpecialInfo.rarityProbability, gachaModel.ServerGachaData.gachaTopSpecialInfo.gachaName, gachaModel.ServerGachaData.gachaTopSpecialInfo.gachaDateTime, true);
            }
        }

        /// <summary>
        /// ダイヤガシャ排出率表示
        /// </summary>
        /// <param name="gachaModel"></param>
        private void onDisplayDiamondInfo(GachaModel gachaModel)
        {
            if (gachaModel.ServerGachaData.gachaTopDiamondInfo != null && gachaModel.ServerGachaData.gachaTopDiamondInfo.isRelease)
            {
                createEmergencePercentageArea(gachaModel.ServerGachaData.gachaTopDiamondInfo.rarityProbability, gachaModel.ServerGachaData.gachaTopDiamondInfo.gachaName, gachaModel.ServerGachaData.gachaTopDiamondInfo.gachaDateTime, false);
            }
        }

        /// <summary>
        /// 出現率の要素を生成する
        /// </summary>
        /// <param name="rarityProbability"></param>
        private void createEmergencePercentageArea(RarityProbability rarityProbability, string gachaName, string gachaDateTime, bool isDisplay)
        {
            // The block is parented first, and Initialize then clears and fills that block's own
            // rows.
            EmergencePercentageContentsPrefabView emergencePercentageContentsPrefabView = makeEmergenceContentsPrefab();
            emergencePercentageContentsPrefabView.Initialize(rarityProbability, gachaName, gachaDateTime, isDisplay);
        }

        /// <summary>
        /// 出現率Prefab生成
        /// </summary>
        /// <returns></returns>
        private EmergencePercentageContentsPrefabView makeEmergenceContentsPrefab()
        {
            GameObject obj = Instantiate(objPrefab);
            Transform tr = obj.transform;
            tr.SetParent(objListGeneratePoint.transform, false);
            return obj.GetComponent<EmergencePercentageContentsPrefabView>();
        }
    }
}
