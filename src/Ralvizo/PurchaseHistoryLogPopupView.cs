/*
 * Shows the coin totals from a gain-log Total, paid, free and their sum, each formatted with "n0"
 * group separators; for example, 1200 and 300 become "1,200", "300" and "1,500".
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Purchase.Server;

namespace Ralvizo
{
	public class PurchaseHistoryLogPopupView : MonoBehaviour
	{
		public Text textDiamondCompensation;		// 購入ジェム＋補償ジェム　減らす方
		public Text textDiamondFree;		// ボーナスの　無償ジェム
		public Text textDiamondTotal;

		public void SetUI(PurchaseGainLogRes.Total total)
		{
			this.textDiamondCompensation.text = string.Format("{0:n0}", total.paidCoin);
			this.textDiamondFree.text = string.Format("{0:n0}", total.freeCoin);
			this.textDiamondTotal.text = string.Format("{0:n0}", total.paidCoin + total.freeCoin);
		}
	}
}
