/*
 * Tests that drive the shop side of the client (gacha draws, the age limit and product list of
 * paid purchases, the store payment, medal exchanges, the present box and mission rewards) against
 * answers registered beforehand with Serve. Each test runs inside Job, starts a service call or a
 * page, blocks with Wait or RunUntil until a callback or a UI change shows up, and then checks two
 * things. The first is the payload that Request recorded for an API path. The second is what the
 * answer left in the local database, read back through fresh data access objects. The registered
 * answers, the local database and UserId come from the JobTest base, and each test uses them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorroren.Http;
using Lorroren.Purchase;
using Lorroren.Purchase.Server;
using Ralvizo.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ralvizo.Tests
{
    // Gacha, paid diamonds, medal exchange, present box, missions.
    public class JobTestsShop : JobTest
    {
        [Fact]
        public void GachaExecSendsTheDrawAndStoresTheNewUnitsAndUserData()
        {
            Job(() =>
            {
                // The answer is registered before the service call, because the request can go out
                // as soon as execGachaRequest runs.
                Serve("/api/gacha/exec", new GachaExecRes
                {
                    isResult = true,
                    objectInfo = new[] { new ObjectRecord { objectId = 3001, rarity = 4 } },
                    userDataRecord = new UserDataRecord { userId = UserId, name = "P", currentCoin = 250 },
                    userUnitDataList = new[] { new UserUnitDataRecord { userUnitDataId = 900, unitMstId = 3001, userId = UserId } },
                });
                // got stays null until the callback fires. Wait then polls until it is set, so
                // none of the asserts below can run before the answer is handled.
                GachaExecRes got = null;
                GachaService.execGachaRequest(new GachaExecReq { scheduleId = 12, gachaType = 2, slotType = 1 }, res => got = res);
                Wait(() => got != null);

                // Request returns what the client sent to this path, and PayloadAs decodes it as
                // the request type, so the sent draw parameters can be compared field by field.
                var sent = Request("/api/gacha/exec").PayloadAs<GachaExecReq>();
                // The three fields are packed into one array so that a single assert checks them
                // in order: schedule 12, type 2, slot 1.
                Assert.Equal(new[] { 12, 2, 1 }, new[] { sent.scheduleId, sent.gachaType, sent.slotType });
                Assert.Equal(3001, got.objectInfo.Single().objectId);
                // A new access object reads the coin count back from the local store. It shows
                // that the userDataRecord in the answer (250 coins) was written there, not just
                // handed to the callback.
                Assert.Equal(250, new UserDataAccess().GetUserData().currentCoin);
                Assert.Equal(3001, new UserUnitDataAccess().GetUserUnitData(900).unitMstId);
            });
        }

        /// <summary>
        /// Collects each purchase event as a short string in the order it arrives. The purchase
        /// test can then compare the exact sequence, e.g. "started dia_100" then "finished Error".
        /// </summary>
        class Listener : IPurchaseEventListener
        {
            public readonly List<string> Events = new List<string>();
            public void OnPaymentStarted(string productId) { Events.Add("started " + productId); }
            public void OnPaymentFinished(PaymentResult payment) { Events.Add("finished " + payment.status); }
            public void OnProvideCoinFinished(PurchaseResult result) { Events.Add("provided " + result.status); }
        }

        [Fact]
        public void PurchaseAgeStatusAnswerAndProductListGoToThePurchasePathsAndNothingIsCreditedWithoutAStoreResult()
        {
            Job(() =>
            {
                // The add_coin path has an answer registered. When the later check finds no
                // recorded add_coin request, that shows the client never asked for one.
                Serve("/api/purchase/age/status", new PurchaseAgeLimitationStatusRes { purchaseAgeLimitationMstId = 2, needsInquiry = true, purchaseTotal = 3000, purchaseLimit = 10000 });
                Serve("/api/purchase/age/answer", new PurchaseAgeLimitationAnswerRes());
                Serve("/api/purchase/google_play/product_list", new PurchaseShopRes { list = new[] { new PurchaseShopRes.Product { productId = "dia_100", paidCoin = 100, price = 120 } } });
                Serve("/api/purchase/google_play/start", new PurchasePayloadRes { nonce = "n-1" });
                Serve("/api/purchase/google_play/add_coin", new PurchaseProvideRes { code = PurchaseResultCode.Complete });
                Serve("/api/app_version/get_app_version_mst", new AppVersionMstRes { appVersionMstRecord = new AppVersionMstRecord { betaFlag = CommonConst.APP_BETAFLAG_CBT } });

                PurchaseAgeLimitationStatus status = null;
                // All three calls start before a single Wait, so they are in flight together. The
                // Wait holds until status, the answer flag and the shop list have all been set by
                // their callbacks.
                PurchaseAgeLimitationManager.GetStatus(s => status = s);
                bool answered = false;
                PurchaseAgeLimitationManager.Answer(2, () => answered = true, e => { });
                PurchaseShopRes shop = null;
                PurchaseAPI.GetProductList(res => shop = res, e => { });
                Wait(() => status != null && answered && shop != null);
                Assert.Equal(2, status.PurchaseAgeLimitationMstId);
                Assert.True(status.NeedsInquiry);
                // PurchaseLimit is read back as a float, so the served limit of 10000 is compared
                // as 10000f.
                Assert.Equal(10000f, status.PurchaseLimit);
                // The answer payload is read as a loose dictionary rather than a typed request.
                // Convert.ToInt64 makes the check hold whichever integer type the decoder produced
                // for the id 2.
                var answer = (IDictionary<object, object>)Request("/api/purchase/age/answer").Payload;
                Assert.Equal(2L, Convert.ToInt64(answer["purchaseAgeLimitationMstId"]));
                Assert.Equal("dia_100", shop.list.Single().productId);

                // The shop page sets the store up: the store stand-in's setup reply (billing unavailable)
                // reaches the setup receiver, and the page shows its no-data title instead of a list.
                new UnityEngine.GameObject("PopupManager").AddComponent<PopupManager>();
                var page = SceneKit.Child(null, "PurchasePage", typeof(PurchaseController)).GetComponent<PurchaseController>();
                // The no-data title is switched off first, so the assert after Show proves that
                // Show turned it on.
                page.ObjNoDataTitle.SetActive(false);
                page.Show();
                Assert.True(page.ObjNoDataTitle.activeSelf);
                // The page object is destroyed so it does not stay in the scene for the payment
                // steps that follow.
                UnityEngine.Object.Destroy(page.gameObject);

                // The store stand-in answers a purchase with billing unavailable: the nonce is fetched,
                // the payment ends in an error, nothing is paid or credited.
                var listener = new Listener();
                // The listener is removed in the finally block, so a failed assert cannot leave it
                // registered and receiving events from later code.
                PurchaseManager.AddPurchaseEventListener(listener);
                try
                {
                    PurchaseManager.StartPayment("dia_100");
                    // Waits until the nonce request to the start path has been recorded, which
                    // marks the point where the payment has reached the store step.
                    Wait(() => Request("/api/purchase/google_play/start") != null);
                    // The condition never holds, so RunUntil runs to its bound of 30 and gives the
                    // failed payment time to report back.
                    RunUntil(() => false, 30);
                    ICollection<PaymentResult> paid = null;
                    PurchaseManager.GetPaidPayments(p => paid = p);
                    Assert.Empty(paid);
                    // Only the start and an Error finish may appear. A "provided" entry here would
                    // mean coins were credited without a store result.
                    Assert.Equal(new[] { "started dia_100", "finished Error" }, listener.Events);
                    Assert.Null(Request("/api/purchase/google_play/add_coin"));
                }
                finally
                {
                    PurchaseManager.RemovePurchaseEventListener(listener);
                }
            });
        }

        [Fact]
        public void MedalExchangePageListsTheExchangesAndATapSendsTheIdAndCountAndStoresTheNewCountAndItems()
        {
            Job(() =>
            {
                // What the boot's downloads stored: the masters (a stone, two prize units, two open exchanges, 13 for a
                // limited time) and the user's stones and exchanges, which the page's answers then bring up to date.
                var now = AppUtilty.Now;
                // Seeds the local database as the boot downloads would have left it. Exchange 12
                // costs 10 stones, allows 3 exchanges and has no end. Exchange 13 costs 30 stones
                // and ends in 7 days. The user holds 20 stones and has used exchange 12 zero
                // times.
                foreach (var record in new AppRecordBase[]
                {
                    new ItemMstRecord { itemMstId = 5, name = "Red stone", img = "stone_red" },
                    new UnitMstRecord { unitMstId = 3001, name = "Unit A", image = "3001", rarity = 30, maxRarity = 50, element = 1 },
                    new UnitMstRecord { unitMstId = 3002, name = "Unit B", image = "3002", rarity = 40, maxRarity = 50, element = 2 },
                    new PrizeExchangeMstRecord { prizeExchangeMstId = 12, sourceMstId = 5, requiredNum = 10, prizeMstId = 3001, changeLimitNum = 3, startTime = now.AddDays(-1) },
                    new PrizeExchangeMstRecord { prizeExchangeMstId = 13, sourceMstId = 5, requiredNum = 30, prizeMstId = 3002, startTime = now.AddDays(-1), endTime = now.AddDays(7) },
                    new UserItemDataRecord { userItemId = 40, userId = UserId, itemMstId = 5, itemNum = 20 },
                    new UserPrizeExchangeDataRecord { prizeDataId = 1, userId = UserId, prizeExchangeMstId = 12, changedCnt = 0 },
                })
                    LocalDBManager.Instance.registrationDataAtLocalDB(record, record.GetType());
                // Empties the static unit master list so that it cannot still hold entries from
                // another test when the page looks up units 3001 and 3002.
                UnitDataCacheEntity.unitMstList.Clear();
                Serve("/api/user_data/update_last_login_date", new EmptyRes());
                // These answers move the stock from 20 to 25 stones and the count of exchange 12
                // from 0 to 1. The page's later "25" therefore comes from the fetch, not from the
                // seeded rows.
                Serve("/api/item/get_item_data", new UserItemDataRes { userItemDataList = new[] { new UserItemDataRecord { userItemId = 40, userId = UserId, itemMstId = 5, itemNum = 25 } } });
                Serve("/api/shop/get_prize_exchange_data", new UserPrizeExchangeDataRes { userPrizeExchangeDataList = new[] { new UserPrizeExchangeDataRecord { prizeDataId = 1, userId = UserId, prizeExchangeMstId = 12, changedCnt = 1 } } });
                // Unit 3001's icon is on the resource server as a blank PNG; unit 3002's is missing.
                var images = Path.Combine(Server.DataDir, "resources", "images");
                Directory.CreateDirectory(images);
                // Only unit 3001's icon path is listed for the server to serve, so 3001 gets a
                // loaded texture and 3002 does not. ServerData.Prepare then reads the data
                // directory with this file in place.
                File.WriteAllText(Path.Combine(images, "placeholders.txt"), CommonConst.UNIT_ICON_PATH + "3001.png\n");
                ServerData.Prepare(Server.DataDir);

                // StoneChangeScene as its asset holds it: the page, its list with the row prefabs and popups, and the scene's view settings.
                Assets.Register();
                BuildData.Instance = Resources.Load(BuildData.AssetName, typeof(BuildData)) as BuildData;
                var root = new GameObject("StoneChangeScene");
                // The root stays inactive while its children and fields are wired, so no component
                // wakes with unset references. Activating it at the end starts the page.
                root.SetActive(false);
                SceneKit.Wire(root.AddComponent<SceneRoot>(), root, 0);
                var page = SceneKit.Child(root, "StoneChangePage", typeof(StoneChangeController)).GetComponent<StoneChangeController>();
                // Gives an object's StoneChangeUnitIconView a base icon prefab and a popup icon.
                // Rows and the confirmation popup both need these to draw a prize unit.
                Func<GameObject, GameObject> withIcon = go =>
                {
                    var icon = go.GetComponent<StoneChangeUnitIconView>();
                    icon.objUnitIconBasePrefab = SceneKit.Child(null, "UnitIconBase", typeof(UnitIcon));
                    icon.popupUnitIcon = SceneKit.Child(go, "PopupUnitIcon", typeof(UnitIcon));
                    return go;
                };
                // Builds a row prefab with both row views and a Button on its change button, which
                // the row needs to wire its tap.
                Func<string, GameObject> rowPrefab = name =>
                {
                    var go = withIcon(SceneKit.Child(null, name, typeof(StoneChangePrefabView), typeof(StoneChangeUnitIconView)));
                    go.GetComponent<StoneChangePrefabView>().objChangeBtn.AddComponent<Button>();
                    return go;
                };
                // listPrefab is read through SceneKit.Get rather than as a public member. The
                // normal and special row prefabs are then set on the object it returns.
                var prefabs = SceneKit.Get(page.stoneChangeList, "listPrefab");
                SceneKit.Set(prefabs, "normal", rowPrefab("StoneChangeNormal"));
                SceneKit.Set(prefabs, "special", rowPrefab("StoneChangeSpecial"));
                page.popupExchangeConfirmation = withIcon(SceneKit.Child(page.gameObject, "ExchangeConfirmation", typeof(RectTransform), typeof(PopupInner), typeof(StoneChangePopupView), typeof(StoneChangeUnitIconView)));
                page.popupExchangeCompletion = SceneKit.Child(page.gameObject, "ExchangeCompletion", typeof(RectTransform), typeof(PopupInner));
                page.popupMaxExchangeCompletion = SceneKit.Child(page.gameObject, "MaxExchangeCompletion", typeof(RectTransform), typeof(PopupInner));
                Scenes.ViewElement(root);
                SceneKit.Child(root, "UITweenEntity", typeof(UITweenEntity));
                Scenes.PopupManager(root);
                // The scene wakes: the switcher shows its first page.
                root.SetActive(true);

                Func<StoneChangePrefabView[]> rows = () => page.stoneChangeList.objGrid.GetComponentsInChildren<StoneChangePrefabView>();
                Wait(() => rows().Length == 2);
                // Limited-time offers first; each row draws its prize unit, with the icon when it was loaded.
                Assert.Equal(new[] { "Unit B", "Unit A" }, rows().Select(r => r.unitName.text));
                Func<StoneChangePrefabView, Sprite> drawn = r => ((Image)SceneKit.Get(r.GetComponentInChildren<UnitIcon>(), "imageUnit")).sprite;
                Assert.NotNull(drawn(rows()[1]).texture);
                // Unit 3002's icon is not on the server, so row 0 falls back to the icon's own
                // spriteNullIcon sprite, the same instance, while row 1 has a texture.
                Assert.Same(SceneKit.Get(rows()[0].GetComponentInChildren<UnitIcon>(), "spriteNullIcon"), drawn(rows()[0]));
                Assert.Equal("25", rows()[1].stonePossessionNum.text);

                // The exchange tap on row 12, then OK in the confirmation popup.
                Serve("/api/shop/exec_prize_exchange", new ExecPrizeExchangeDataRes
                {
                    userPrizeExchangeDataList = new[] { new UserPrizeExchangeDataRecord { prizeDataId = 1, userId = UserId, prizeExchangeMstId = 12, changedCnt = 2 } },
                    userItemDataList = new[] { new UserItemDataRecord { userItemId = 40, userId = UserId, itemMstId = 5, itemNum = 15 } },
                    receivedPrizeDataList = new[] { new ExecPrizeExchangeDataRes.ReceivedPrizeDataList { unitData = new UserUnitDataRecord { userUnitDataId = 900, userId = UserId, unitMstId = 3001 } } },
                });
                // rows()[1] is exchange 12 (Unit A), the only one the user can currently afford
                // with 25 stones at 10 each.
                var row = rows()[1];
                row.OpenPopUpExchangeConfirmation();
                page.popupExchangeConfirmation.GetComponent<StoneChangePopupView>().OnClickOKButton();
                // The completion popup entering PopupManager's list of popups on view marks the
                // end of the exchange round trip.
                Wait(() => PopupManager.Instance.objListViewingPopup.Contains(page.popupExchangeCompletion));
                var sent = Request("/api/shop/exec_prize_exchange").PayloadAs<PrizeExchangeReq>();
                // Exchange 12 was sent with a count of 1.
                Assert.Equal((12, 1), (sent.prizeExchangeMstId, sent.exchangeNum));
                // The stored count (1 to 2), the stone stock (25 to 15) and the row's text all
                // take the values from the exchange answer.
                Assert.Equal(2, new UserPrizeExchangeDataAccess().GetUserPrizeExchangeData(12).changedCnt);
                Assert.Equal(15, new UserItemDataAccess().GetDataByUserItemId(40).itemNum);
                Assert.Equal("15", row.stonePossessionNum.text);

                // A full unit box (2007): the error popup offers expand, merge and sell.
                Serve("/api/shop/exec_prize_exchange", new[] { new TelvonexResError { domain = "shop", code = 2007, reason = "unit box full" } });
                row.OpenPopUpExchangeConfirmation();
                page.popupExchangeConfirmation.GetComponent<StoneChangePopupView>().OnClickOKButton();
                // Waits until an error popup controller exists anywhere in the scene, then reads
                // the labels of its buttons.
                Wait(() => UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().Length > 0);
                Assert.Equal(new[] { "拡張", "合成", "売却" }, UnityEngine.Object.FindObjectOfType<AppErrorPopupController>().GetComponentsInChildren<AppErrorButton>().Select(b => b.TextButton.text));
                // The count of exchange 12 is still 2, so the failed exchange stored nothing.
                Assert.Equal(2, new UserPrizeExchangeDataAccess().GetUserPrizeExchangeData(12).changedCnt);
            });
        }

        [Fact]
        public void PresentsAreStoredAndReceivedOrExpiredOnesAreDeletedLocally()
        {
            Job(() =>
            {
                // Builds a present with the given id, for the current user and a count of 1, so
                // the lists below differ only by id.
                Func<long, PresentDataRecord> present = id => new PresentDataRecord { presentDataId = id, userId = UserId, num = 1 };
                Serve("/api/present/get_new_present_data", new NewPresentDataSelectRes { presentDataRecordList = new[] { present(5), present(6), present(7) } });
                Serve("/api/present/receive_present_data", new PresentDataReceiveRes
                {
                    receivedPresentDataRecordList = new[] { present(5) },
                    receiveDeadlineOverPresentDataRecordList = new[] { present(6) },
                });
                NewPresentDataSelectRes fetched = null;
                // 4 is sent as maxPresentDataId, which the next assert reads back from the
                // recorded request.
                PresentService.GetNewPresentData(4, res => fetched = res);
                Wait(() => fetched != null);
                Assert.Equal(4, Request("/api/present/get_new_present_data").PayloadAs<NewPresentDataReq>().maxPresentDataId);
                var access = new PresentDataAccess();
                // The fetched presents 5, 6 and 7 are all stored locally and come back newest id
                // first.
                Assert.Equal(new long[] { 7, 6, 5 }, access.GetPresentDataOrderByPresentDataId().Select(p => p.presentDataId));

                PresentDataReceiveRes received = null;
                // Ids 5 and 6 are sent. The answer lists 5 as received and 6 as past its deadline,
                // and both are deleted locally, leaving only 7.
                PresentService.receivePresentData(new long[] { 5, 6 }, res => received = res, e => { });
                Wait(() => received != null);
                Assert.Equal(new long[] { 5, 6 }, Request("/api/present/receive_present_data").PayloadAs<PresentDataReceiveReq>().presentDataIdList);
                Assert.Equal(new long[] { 7 }, access.GetPresentDataOrderByPresentDataId().Select(p => p.presentDataId));
            });
        }

        [Fact]
        public void MissionRewardSendsTheMissionAndStoresTheRewardedItems()
        {
            Job(() =>
            {
                Serve("/api/mission/get_all_mission", new GetAllMissionRes { missionMstRecordList = new[] { new MissionMstRecord { missionMstId = 31, title = "Win" } } });
                Serve("/api/mission/receive_mission_reward", new ReceiveMissionRewardRes
                {
                    missionMstRecord = new MissionMstRecord { missionMstId = 31 },
                    deleteFlg = true,
                    userItemDataList = new[] { new UserItemDataRecord { userItemId = 41, userId = UserId, itemMstId = 9, itemNum = 2 } },
                });
                GetAllMissionRes all = null;
                // Fetches the missions first so that the reward request sends the record from that
                // answer (mission 31).
                MissionService.GetAllMission(res => all = res, e => { });
                Wait(() => all != null);
                ReceiveMissionRewardRes got = null;
                MissionService.ReceiveMissionReward(all.missionMstRecordList[0], res => got = res, e => { });
                Wait(() => got != null);

                Assert.Equal(31, Request("/api/mission/receive_mission_reward").PayloadAs<ReceiveMissionRewardReq>().missionMstRecord.missionMstId);
                Assert.True(got.deleteFlg);
                // The rewarded item (master 9, 2 of it) in the answer was stored and can be found
                // by its item master id.
                Assert.Equal(2, new UserItemDataAccess().GetDataByItemMstId(9).itemNum);
            });
        }
    }
}
