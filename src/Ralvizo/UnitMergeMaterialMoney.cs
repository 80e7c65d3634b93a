/*
 * Shows the gold cost of a planned merge next to the gold the user holds. The cost text turns
 * colorError when it exceeds the held amount and uses colorDefault otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class UnitMergeMaterialMoney : RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>
    {
        public Text textUseMoney;

        public Text textHaveMoney;

        public Color32 colorDefault;

        public Color32 colorError;

        public void SetUIMoney(string strUseMoney, string strHaveMoney)
        {
            textUseMoney.text = strUseMoney;
            textHaveMoney.text = strHaveMoney;

            this.CheckUseMoney();
        }

        private void CheckUseMoney()
        {
            // 使用するゴールドが持ちゴールドの値を超えていたら赤色

            if (int.Parse(this.textUseMoney.text) > int.Parse(this.textHaveMoney.text))
            {
                this.textUseMoney.color = this.colorError;
            }
            else
            {
                this.textUseMoney.color = this.colorDefault;
            }
        }
    }
}
