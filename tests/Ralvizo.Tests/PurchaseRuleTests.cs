/*
 * Tests the shop's age-based purchase rules against a stub server whose age-status endpoint
 * returns whatever the status field holds and counts each request in statusCalls. OpenShop builds
 * a popup manager and a purchase page whose four notice popups are bare inner objects. Each test
 * then sets status, and for the notices also the clock and the last purchase time, before
 * triggering the shop. The class is its own purchase event listener and records each started
 * product id. A popup counts as shown when the manager's viewing list contains its inner object,
 * and Dispose undoes the static state the tests change.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Lorroren.Purchase;
using Lorroren.Purchase.Server;
using UnityEngine;
using Xunit;

namespace Ralvizo.Tests
{
    // Purchase age limitation: the per-tap spending cap and when the age notices come back.
    public class PurchaseRuleTests : GameTest, IPurchaseEventListener
    {
        /// <summary>
        /// Product ids from OnPaymentStarted in call order; compared with statusCalls to tell
        /// whether a given tap started a payment.
        /// </summary>
        readonly List<string> started = new List<string>();
        /// <summary>
        /// Answer the stub endpoint returns; it must be set before each tap or popup call.
        /// </summary>
        PurchaseAgeLimitationStatusRes status;
        PurchaseController shop;
        int statusCalls;

        void IPurchaseEventListener.OnPaymentStarted(string productId) { started.Add(productId); }
        void IPurchaseEventListener.OnPaymentFinished(PaymentResult payment) { }
        void IPurchaseEventListener.OnProvideCoinFinished(PurchaseResult result) { }

        /// <summary>
        /// The listener registration and AppUtilty.Now are static and outlive this test object, so
        /// both are reset here before base teardown.
        /// </summary>
        public override void Dispose()
        {
            PurchaseManager.RemovePurchaseEventListener(this);
            AppUtilty.Now = DateTime.Now;
            base.Dispose();
            TestBoot.Configure();
        }

        [Fact]
        public void TapStartsPaymentOnlyWhileTheMonthlyLimitHolds()
        {
            OpenShop();
            var row = new GameObject("Row").AddComponent<PurchaseListPrefab>();
            row.transform.SetParent(shop.transform);
            // The non-public product field is set by reflection so that OnSelected taps a
            // coin_1000 product priced 1000.
            typeof(PurchaseListPrefab).GetField("product", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(row, new Product { productId = "coin_1000", price = 1000 });
            PurchaseManager.AddPurchaseEventListener(this);
            OnMainThread(() =>
            {
                // No limit (0); then 4000 spent + 1000 lands exactly on 5000; then 4001 + 1000 is over it.
                foreach (var spent in new[] { (0f, 99999f), (5000f, 4000f), (5000f, 4001f) })
                {
                    status = new PurchaseAgeLimitationStatusRes { purchaseAgeLimitationMstId = 2, purchaseLimit = spent.Item1, purchaseTotal = spent.Item2 };
                    int calls = statusCalls;
                    row.OnSelected();
                    // While no limit has been hit, statusCalls and started.Count are equal before
                    // each tap, so started.Count > calls means this tap began a payment; the wait
                    // ends once the server was asked and either outcome shows.
                    RunUntil(() => statusCalls > calls && (started.Count > calls || Viewing(shop.Popup.UpperLimit)), 300);
                }
            });
            // Only the first two taps started a payment; the third opened the upper-limit notice
            // instead.
            Assert.Equal(new[] { "coin_1000", "coin_1000" }, started);
            Assert.True(Viewing(shop.Popup.UpperLimit));
        }

        [Fact]
        public void AgeIsAskedOncePerMonthAndNoticesReturnAfterTheirIntervals()
        {
            OpenShop();
            var now = new DateTime(2024, 3, 20, 12, 0, 0);
            // The non-public popup method is fetched by reflection and invoked directly once per
            // case.
            var ask = typeof(PurchaseController).GetMethod("purchaseAgeOpenPopUp", BindingFlags.Instance | BindingFlags.NonPublic);
            // (age group, time since the last purchase start) -> notice expected; under 15 every 15 days, 16-19 every day, adults never.
            var cases = new (int group, TimeSpan since, GameObject expected)[]
            {
                (1, TimeSpan.FromDays(15) + TimeSpan.FromHours(1), shop.Popup.UnderFifteen),
                (1, TimeSpan.FromDays(15) - TimeSpan.FromHours(1), null),
                (2, TimeSpan.FromDays(1) + TimeSpan.FromHours(1), shop.Popup.Between1619),
                (2, TimeSpan.FromHours(23), null),
                (3, TimeSpan.FromDays(19), null),
                (3, TimeSpan.FromDays(20) + TimeSpan.FromMinutes(1), shop.Popup.AgeAuthentication),
            };
            OnMainThread(() =>
            {
                foreach (var c in cases)
                {
                    status = new PurchaseAgeLimitationStatusRes { purchaseAgeLimitationMstId = c.group };
                    AppUtilty.Now = now;
                    // LastPurchaseTime is placed relative to the fixed now, so each case's
                    // interval is exactly the one in its tuple.
                    PurchaseController.LastPurchaseTime = now - c.since;
                    // Cleared so each case's assertion sees only the popups opened by this call.
                    PopupManager.Instance.objListViewingPopup.Clear();
                    int calls = statusCalls;
                    ask.Invoke(shop, null);
                    // When no notice is expected, the wait is for the server answer plus a short
                    // idle run, so a late popup would still be caught by the assertion.
                    if (c.expected != null) RunUntil(() => Viewing(c.expected), 300);
                    else { RunUntil(() => statusCalls > calls, 300); RunUntil(() => false, 30); }
                    // Exactly the expected notice, and nothing else, may be viewing.
                    Assert.Equal(c.expected == null ? new GameObject[0] : new[] { c.expected }, PopupManager.Instance.objListViewingPopup);
                }
            });
            // The last case started in February: the age group is asked again without asking the server.
            Assert.Equal(5, statusCalls);
        }

        static bool Viewing(GameObject inner)
        {
            return PopupManager.Instance.objListViewingPopup.Contains(inner);
        }

        // The shop page with its notice popups, the popup manager with a frame prefab, and the
        // server stand-in answering the age status with the current status.
        void OpenShop()
        {
            TestBoot.Configure();
            // Every request to this path increments statusCalls and returns the current status
            // field.
            StartServer().Answer("/api/purchase/age/status", r => { statusCalls++; return status; });
            // Notices are bare objects with a RectTransform and a PopupInner; the tests only check
            // which of them reaches the viewing list.
            Func<string, GameObject> inner = name =>
            {
                var go = new GameObject(name);
                go.AddComponent<RectTransform>();
                go.AddComponent<PopupInner>();
                return go;
            };
            var frame = new GameObject("Frame");
            var popupFrame = frame.AddComponent<PopupFrame>();
            popupFrame.rectTrans = frame.AddComponent<RectTransform>();
            popupFrame.tweenScale = frame.AddComponent<uTools.uTweenScale>();
            var manager = new GameObject("PopupManager").AddComponent<PopupManager>();
            manager.objCanvas = new GameObject("Canvas");
            // One frame object serves as both frame prefabs.
            manager.objPopupFramePrefab = manager.objPopupFrameTitleOffPrefab = frame;
            manager.objListViewingPopup = new List<GameObject>();
            shop = new GameObject("PurchasePage").AddComponent<PurchaseController>();
            shop.Popup = new PurchaseController.PopUpContets
            {
                AgeAuthentication = inner("Age"), UnderFifteen = inner("Under15"), Between1619 = inner("16to19"), UpperLimit = inner("UpperLimit"),
            };
        }
    }
}
