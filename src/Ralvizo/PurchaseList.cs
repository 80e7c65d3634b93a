/*
 * Builds the purchase screen's product grid. Initialize is the entry point: it reuses the cached
 * products or requests them from PurchaseManager and caches them on success. CreateList then adds
 * one PurchaseListPrefab row per product and two extra link buttons that call the inherited
 * controller's web-view handlers. The loading indicator is turned off on every path: cached,
 * fetched and failed.
 */
using System;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.Localize;
using Lorroren.Purchase;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PurchaseList : BasePurchaseView
    {
        public GameObject objGrid;

        public GameObject objNoDataTitle;

        public GameObject objListPrefab;

        public GameObject objMinistryOfJustice1;

        public GameObject objMinistryOfJustice2;

        /// <summary>
        /// Null until the first successful fetch. Later calls to Initialize rebuild the rows from
        /// this cache without a network request.
        /// </summary>
        private Product[] products;

        public void Initialize()
        {
            if (products != null)
            {
                CreateList(products);
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            }
            else
            {
                // On failure nothing is cached, so the next Initialize call requests the list
                // again.
                PurchaseManager.GetProductList(delegate(Product[] products)
                {
                    this.products = products;
                    CreateList(products);
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                }, delegate
                {
                    // A failed request shows the same no-data title as an empty product list.
                    objNoDataTitle.SetActive(true);
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                });
            }
        }

        /// <summary>
        /// Hides the no-data title first and shows it again only when the array is empty. The two
        /// link buttons are added only when at least one product row exists.
        /// </summary>
        private void CreateList(Product[] products)
        {
            objNoDataTitle.SetActive(false);
            if (products.Length >= 1)
            {
                int num = 0;
                foreach (Product product in products)
                {
                    GameObject gameObject = UnityEngine.Object.Instantiate(objListPrefab);
                    Transform transform = gameObject.transform;
                    transform.SetParent(objGrid.transform, worldPositionStays: false);
                    // The running index is passed so each row's scale-in tween can be delayed by
                    // its position in the list.
                    gameObject.GetComponent<PurchaseListPrefab>().SetUI(product, num);
                    gameObject.SetActive(true);
                    num++;
                }
                // The link buttons are instantiated after the product loop, so they sit below the
                // products in the grid. Their clicks resolve the controller at click time.
                GameObject gameObject2 = UnityEngine.Object.Instantiate(objMinistryOfJustice1);
                Transform transform2 = gameObject2.transform;
                transform2.SetParent(objGrid.transform, worldPositionStays: false);
                Button component = gameObject2.GetComponent<Button>();
                component.onClick.AddListener(delegate
                {
                    controller.OnClickTradingShowWebView();
                });
                GameObject gameObject3 = UnityEngine.Object.Instantiate(objMinistryOfJustice2);
                Transform transform3 = gameObject3.transform;
                transform3.SetParent(objGrid.transform, worldPositionStays: false);
                Button component2 = gameObject3.GetComponent<Button>();
                component2.onClick.AddListener(delegate
                {
                    controller.OnClickPaymentShowWebView();
                });
            }
            else
            {
                objNoDataTitle.SetActive(true);
            }
        }
    }
}
