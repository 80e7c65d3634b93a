/*
 * Fills one rate block for a single gacha. It sets the title and period text, clears any rows left
 * under the list anchor, then instantiates one row prefab for each rarity tier that has a positive
 * rate. Initialize runs these steps in that order, so rows from an earlier call are removed before
 * the new ones are added.
 */
using System.Text;
using Lorroren.Localize;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class EmergencePercentageContentsPrefabView : BaseGachaView
    {
        /// <summary>
        /// Row prefab. It must carry an EmergencePercentageTextPrefabView, because
        /// makePercentageTextPrefab returns that component and SetUI is called on it straight away.
        /// </summary>
        public GameObject objPrefab;
        public GameObject objListGeneratePoint;

        public UnityEngine.UI.Text textTitle;
        public UnityEngine.UI.Text textDate;

        /// <summary>
        /// 出現率表示を初期化する
        /// </summary>
        /// <param name="rarityProbability"></param>
        /// <param name="gachaName"></param>
        /// <param name="isDisplay"></param>
        public void Initialize(RarityProbability rarityProbability, string gachaName, string gachaDateTime, bool isDisplay)
        {
            setText(gachaName, gachaDateTime, isDisplay);
            resetObj();
            setRarityProbability(rarityProbability);
        }

        /// <summary>
        /// タイトル、日時表示設定
        /// </summary>
        private void setText(string gachaName, string gachaDateTime, bool isDisplay)
        {
            this.textTitle.text = T.Get().GetString(gachaName);
            // Both branches write the same period text and differ only in whether the text
            // component is enabled, so the component holds current text even while it is hidden.
            if(isDisplay)
            {
                this.textDate.enabled = true;
                this.textDate.text  = T.Get().GetString("▼期間\n<color=red>" + gachaDateTime + "</color>");
            }
            else
            {
                this.textDate.enabled = false;
                this.textDate.text = T.Get().GetString("▼期間\n<color=red>" + gachaDateTime + "</color>");
            }
        }

        /// <summary>
        /// Point配下のObjを削除し初期化する
        /// </summary>
        private void resetObj()
        {
            // childCount is read once before the loop. Destroy only takes effect at the end of the
            // frame, so the children and their indices stay in place while the loop walks them.
            for (int i = 0, imax = objListGeneratePoint.transform.childCount; i < imax; i++)
            {
                Destroy(objListGeneratePoint.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// データを元に出現率を描画する
        /// </summary>
        /// <param name="rarityProbability"></param>
        private void setRarityProbability(RarityProbability rarityProbability)
        {
            // Tiers are checked from ★3 up to ★6, and each row is appended in that order. A rate
            // of 0 or below adds no row, so an all-zero RarityProbability leaves the list empty.
            if (rarityProbability.rarity30 > 0)
            {
                createEmergencePercentageDetail("★3", rarityProbability.rarity30);
            }
            if (rarityProbability.rarity40 > 0)
            {
                createEmergencePercentageDetail("★4", rarityProbability.rarity40);
            }
            if (rarityProbability.rarity50 > 0)
            {
                createEmergencePercentageDetail("★5", rarityProbability.rarity50);
            }
            if (rarityProbability.rarity60 > 0)
            {
                createEmergencePercentageDetail("★6", rarityProbability.rarity60);
            }
        }

        /// <summary>
        /// 出現率の個別要素を生成する
        /// </summary>
        /// <param name="strRareName"></param>
        private void createEmergencePercentageDetail(string strRareName, float floatRareParobability)
        {
            EmergencePercentageTextPrefabView emergencePercentageTextPrefabView = makePercentageTextPrefab();
            emergencePercentageTextPrefabView.SetUI(strRareName, floatRareParobability);
        }

        /// <summary>
        /// 出現率個別要素のPrefab生成
        /// </summary>
        /// <returns></returns>
        private EmergencePercentageTextPrefabView makePercentageTextPrefab()
        {
            GameObject obj = Instantiate(objPrefab);
            Transform tr = obj.transform;
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // list anchor, instead of preserving its world placement.
            tr.SetParent(objListGeneratePoint.transform, false);
            return obj.GetComponent<EmergencePercentageTextPrefabView>();
        }
    }
}
