/*
 * Shows one rarity row: the star label as given, and the rate turned into a percentage string.
 */
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    public class EmergencePercentageTextPrefabView : BaseGachaView
    {
        public UnityEngine.UI.Text textStar;
        public UnityEngine.UI.Text textPercent;

        /// <summary>
        /// 星レアと出現率のテキストを設定
        /// </summary>
        /// <param name="strRareName"></param>
        /// <param name="floatRareParobability"></param>
        public void SetUI(string strRareName, float floatRareParobability)
        {
            this.textStar.text = strRareName;
            this.textPercent.text = calcParobability(floatRareParobability);
        }

        /// <summary>
        /// 出現率を百分率に計算する
        /// </summary>
        /// <param name="floatRareParobability"></param>
        /// <returns></returns>
        private string calcParobability(float floatRareParobability)
        {
            // The rate is treated as a fraction of 1,000,000. For example, 30000 / 1000000 * 100
            // gives 3, which is shown with a trailing % sign.
            return (floatRareParobability / 1000000 * 100).ToString() + "%";
        }
    }
}
