/*
 * Fills one history row from either a gain log or a spent log and plays a staggered scale-in
 * animation for it. Gains are shown with a plus sign and spending with a minus sign through
 * CoinFormat. The animation settings come from the shared UITweenEntity instance, and each row's
 * delay grows with its index in the list.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
	public class PurchaseHistoryListPrefab : MonoBehaviour 
	{
		[SerializeField]
		private Text textTitle;
		[SerializeField]
		private Text textCompensationCoin;	// 補償ジェム
		[SerializeField]
		private Text textFreeCoin;	// 無償ジェム
		[SerializeField]
		private Text textPurchaseDate;	// 購入日時
		[SerializeField]
		private uTools.uTweenScale tweenScale = null;

		//購入ログから情報を入れる
		public void SetUiGetLog(Lorroren.Purchase.Server.PurchaseGainLogRes.Log log, int iNum)
		{
			textTitle.text = log.note;

			textCompensationCoin.text = CoinFormat(log.deltaPaidCoin, true);
			textFreeCoin.text = CoinFormat(log.deltaFreeCoin, true);

			textPurchaseDate.text = log.purchasedTime.ToString(@"yyyy/MM/dd HH:mm");

			StartAnimation(iNum);
		}

		/// <summary>
		/// Spent rows: positive amounts get a leading "-", and the spend time is shown.
		/// </summary>
		public void SetUiSpentLog(Lorroren.Purchase.Server.PurchaseSpentLogRes.Log log, int iNum)
		{
			textTitle.text = log.note;

			textCompensationCoin.text = CoinFormat(log.deltaPaidCoin, false);
			textFreeCoin.text = CoinFormat(log.deltaFreeCoin, false);

			// In this custom format, "/" is the culture's date separator.
			textPurchaseDate.text = log.spentTime.ToString(@"yyyy/MM/dd HH:mm");

			StartAnimation(iNum);
		}

		/// <summary>
		/// ジェムのフォーマットを作成
		/// </summary>
		/// <param name="coinNum">Coin.</param>
		/// <param name="isOperator">If set to <c>true</c> is operator.</param>
		private string CoinFormat(int coinNum, bool isOperator)
		{
			string returnStr = string.Empty;
			if (isOperator)
			{
				returnStr = (coinNum <= 0) ? coinNum.ToString("n0") : coinNum.ToString(" +#");
			}
			else
			{
				returnStr = (coinNum <= 0) ? coinNum.ToString("n0") : coinNum.ToString("-#");
			}

			return returnStr;
		}

		/// <summary>
		/// UITween設定
		/// </summary>
		/// <param name="iNum">I number.</param>
		private void SetUITween(int iNum)
		{
			tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
			tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
			tweenScale.transform.localScale = tweenScale.from;
		}

		/// <summary>
		/// tweenアニメーション開始
		/// </summary>
		public void StartTween()
		{
			tweenScale.Play(PlayDirection.Forward);
		}

		/// <summary>
		///  アニメーション開始
		/// </summary>
		public void StartAnimation(int iNum)
		{
			SetUITween(iNum);
			StartTween();
		}
	}
}
