/*
 * Shows one purchasable product in the list and handles its buy action. SetUI fills the labels
 * from the Product and starts a scale-in tween delayed by the row's index. OnSelected asks
 * PurchaseAgeLimitationManager for the spending status. It starts payment only when the price fits
 * under the limit, and otherwise has the parent PurchaseController open the upper-limit popup.
 */
using Lorroren.Localize;
using Lorroren.Purchase;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PurchaseListPrefab : MonoBehaviour
    {
        [SerializeField]
        private GameObject objPurchaseBtn;

        [SerializeField]
        private Text textTitle;

        [SerializeField]
        private Text textDescription;

        [SerializeField]
        private Text textPremiumCoin;

        [SerializeField]
        private Text textPrice;

        [SerializeField]
        private Product product;

        [SerializeField]
        private uTweenScale tweenScale;

        public void SetUI(Product p, int iNum)
        {
            // A null product leaves the row unfilled and unanimated, and the stored product is not
            // replaced.
            if (p == null)
            {
                return;
            }
            product = p;
            textTitle.text = T.Get().GetString(product.title);
            textDescription.text = T.Get().GetString(product.description);
            // "n0" formats the price with group separators and no decimals after the localized
            // currency prefix; 1200 becomes "1,200".
            textPrice.text = T.Get().GetString("¥") + product.price.ToString("n0");
            // The bonus-coin line is written only when there is a premium amount. Otherwise the
            // label keeps whatever the prefab holds.
            if (product.premiumCoin != 0)
            {
                textPremiumCoin.text = T.Get().GetString("(" + product.paidCoin + "個 ＋おまけ" + product.premiumCoin + "個)");
            }
            StartAnimation(iNum);
        }

        public void SetBlackOutButton()
        {
            objPurchaseBtn.GetComponent<Button>().interactable = false;
        }

        private void SetUITween(int iNum)
        {
            tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
            // Delay grows linearly with the index. With a per-row delay of 0.05, row 0 starts at
            // once and row 3 waits 0.15.
            tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * (float)iNum;
            tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
            // Snaps to the start scale right away, so a row waiting out its delay does not appear
            // at full size.
            tweenScale.transform.localScale = tweenScale.from;
        }

        public void StartTween()
        {
            tweenScale.Play(PlayDirection.Forward);
        }

        public void StartAnimation(int iNum)
        {
            SetUITween(iNum);
            StartTween();
        }

        public void OnSelected()
        {
            PurchaseAgeLimitationManager.GetStatus(delegate(PurchaseAgeLimitationStatus status)
            {
                // A limit of 0 means no cap. Example: limit 5000, total 4000, price 1000 gives
                // 5000 ≤ 5000, so payment starts. A price of 1200 gives 5200, which opens the
                // limit popup instead.
                if (status.PurchaseLimit == 0f || status.PurchaseTotal + product.price <= status.PurchaseLimit)
                {
                    PurchaseManager.StartPayment(product.productId);
                }
                else
                {
                    PurchaseController componentInParent = GetComponentInParent<PurchaseController>();
                    componentInParent.OpenPopUpUpperLimit();
                }
            });
        }
    }
}
