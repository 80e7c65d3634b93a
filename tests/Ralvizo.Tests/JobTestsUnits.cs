/*
 * Tests of the unit scene's party editing and unit list sorting, each run inside Job. Seed writes
 * users, masters, units and deck 1 into the local DB, and Serve stubs the API answers, both before
 * anything reads them. UnitScene then builds the scene's hierarchy by hand with SceneKit's
 * reflection helpers and activates it. The first test drives it through PageSwitcher: it fills sub
 * 2 of deck 1, checks the request sent and the redrawn deck, re-sorts the unit list and reopens
 * it. The second test loads decks without the scene's pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorroren.Common;
using Ralvizo.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ralvizo.Tests
{
    // Units: the party page with its unit list, and the unit list page.
    public class JobTestsUnits : JobTest
    {
        [Fact]
        public void PartyPageSetsAChosenUnitIntoAnEmptySub2AndTheUnitListResortsOnASortChangeThatItKeepsOnItsNextShow()
        {
            Job(() =>
            {
                Seed();
                Serve("/api/unit/is_merge_campaign", new UnitMergeCampaignRes());
                // The stubbed reply keeps 102 in sub 1 and adds 103 in sub 2, so once the party
                // page shows the server's deck all three slots of deck 1 are filled.
                Serve("/api/unit/set_unit_deck_sub", new UnitDeckSubDataRes
                {
                    unitDeckSubDataList = new[]
                    {
                        new UnitDeckSubDataRecord { unitDeckSubDataId = 1, unitDeckMainDataId = 1, userId = UserId, userUnitDataId = 102, subNo = 1 },
                        new UnitDeckSubDataRecord { unitDeckSubDataId = 2, unitDeckMainDataId = 1, userId = UserId, userUnitDataId = 103, subNo = 2 },
                    },
                });
                // The resource server holds the units' icons (blank art).
                var images = Path.Combine(Server.DataDir, "resources", "images");
                // The icon list is written into the same data directory that ServerData.Prepare is
                // then given.
                Directory.CreateDirectory(images);
                File.WriteAllLines(Path.Combine(images, "placeholders.txt"), new[] { "unit/icon/u1.png", "unit/icon/u2.png", "unit/icon/u3.png" });
                ServerData.Prepare(Server.DataDir);
                var scene = UnitScene();
                var switcher = PageSwitcher.Instance;

                // The scene opens on the party page: deck 1 shows its main and sub 1, sub 2 is empty.
                var edit = scene.GetComponentInChildren<UnitPartyEditController>();
                // This list instance is held and re-read by the later waits, which rely on the
                // page refilling this same list rather than replacing it.
                var views = (List<Transform>)SceneKit.Get(edit.partyList, "transList");
                // A Func rather than a value, because the deck views in the list are replaced when
                // the party page redraws, and each call reads the current first one.
                Func<BattleEntryDeckStatus> deck1 = () => views[0].GetComponent<BattleEntryDeckStatus>();
                // One flag per icon cover, in the order DeckPrefab builds them: main, sub 1, sub
                // 2.
                Func<bool[]> slots = () => ((Transform[])SceneKit.Get(deck1(), "transIconCover")).Select(c => c.gameObject.activeSelf).ToArray();
                // Ten deck views are expected, the same deck count the second test checks on
                // UnitDeck.
                Wait(() => views.Count == 10);
                Assert.Equal(new[] { true, true, false }, slots());
                // The expected attack text is written as 110 + 30; 110 is the seeded unitAttack of
                // unit 101, the main of deck 1.
                Assert.Equal((110 + 30).ToString(), ((Text)SceneKit.Get(deck1(), "textAtk")).text);

                // Sub 2 opens the unit list. Its cells are laid out when its sort menu is confirmed (OK);
                // a unit picked there and OK send the deck's subs, and the party page shows the server's deck.
                deck1().OnClickSub2Unit();
                // Clicking sub 2 must have switched pages, so the list page is now the switcher's
                // current page.
                var listPage = scene.GetComponentInChildren<UnitPartyEditUnitListController>();
                Assert.Same(listPage, switcher.currentPageController);
                var list = listPage.unitList;
                var listed = (List<UnitIconButtonModel>)SceneKit.Get(list, "unitIconButtonModelList");
                // Waits until all three seeded units are listed and every icon sprite has loaded
                // from the placeholder art.
                Wait(() => listed.Count == 3 && listed.All(m => m.unitIconSprite != null));
                ((GameObject)SceneKit.Get(listPage, "popupUnitSort")).GetComponent<UnitSortMenuView>().OnClickSortOkButton();
                // Cells without a model are skipped, since the scroll loop can hold cells that
                // show no unit.
                list.GetComponent<ListScrollViewLoop>().GetObjList().Select(o => o.GetComponent<UnitPartyEditUnitListPrefab>())
                    .Single(cell => cell.unitIconButtonModel != null && cell.unitIconButtonModel.UserUnitData.userUnitDataId == 103).OnClick();
                // Picking a unit enables OK before it is pressed.
                Assert.True(list.okButton.interactable);
                // The deck view shown before OK is kept so the later wait can tell when the party
                // page has rebuilt its deck views.
                var shownDeck = views[0];
                list.OnClickOK();
                Wait(() => switcher.currentPageController == edit && !switcher.IsSwitching);
                var sent = Request("/api/unit/set_unit_deck_sub").PayloadAs<UnitDeckSubDataReq>();
                // Sub 1 keeps its seeded unit 102, sub 2 gets the picked 103, and the deck number
                // is 1.
                Assert.Equal(new[] { 102, 103, 1 }, new[] { sent.userUnitDataIdSub1, sent.userUnitDataIdSub2, sent.deckNo });
                Wait(() => views.Count == 10 && views[0] != shownDeck);
                Assert.Equal(new[] { true, true, true }, slots());

                // The unit list lists the newest first; a sort by level (OK on the sort menu) re-sorts it.
                switcher.SwitchPage("UnitListPage", new object[] { (int)UnitPageCategory.ListPage });
                var units = scene.GetComponentInChildren<UnitListController>();
                Func<long[]> shown = () => units.myUnitModelList.Select(m => m.UserUnitData.userUnitDataId).ToArray();
                // Newest first by createdTime: 103 is t0 plus two days, 102 plus one, 101 at t0.
                Assert.Equal(new long[] { 103, 102, 101 }, shown());
                var sortMenu = (GameObject)SceneKit.Get(units, "popupUnitSort");
                // Only the sort-column toggles are switched, level on and the rest off; toggles
                // whose column is None (element, skill, ability) stay as they are.
                var byLevel = sortMenu.GetComponentsInChildren<UnitSortMenuToggleModel>(true).Single(t => t.SortColumnTypeForUnit == SortColumnTypeForUnit.Level);
                foreach (var sort in sortMenu.GetComponentsInChildren<UnitSortMenuToggleModel>(true).Where(t => t.SortColumnTypeForUnit != SortColumnTypeForUnit.None))
                    sort.IsOn = sort == byLevel;
                sortMenu.GetComponent<UnitSortMenuView>().OnClickSortOkButton();
                // Level order, descending as SortMenu sets every sort toggle: 102 at level 30, 103
                // at 20, 101 at 10.
                Assert.Equal(new long[] { 102, 103, 101 }, shown());
                // Only the first three cells are compared, because the scroll loop may hold more
                // cell objects than there are units.
                var cells = ((ListScrollViewLoop)SceneKit.Get(units, "scrolLoop")).GetObjList().Take(3);
                Assert.Equal(new long[] { 102, 103, 101 }, cells.Select(c => c.GetComponent<UnitIconButtonView>().unitIconButtonModel.UserUnitData.userUnitDataId));

                // The sort is saved: back on the party page and again on the unit list, it comes up by level.
                switcher.BackPage();
                Assert.Same(edit, switcher.currentPageController);
                switcher.SwitchPage("UnitListPage", new object[] { (int)UnitPageCategory.ListPage });
                // The list comes up in level order without touching the menu again, which shows
                // the sort was kept.
                Assert.Equal(new long[] { 102, 103, 101 }, shown());
            });
        }

        [Fact]
        public void DecksLoadWithASubWhoseUnitIsGoneAsAnEmptySlot()
        {
            Job(() =>
            {
                Seed();
                // Sub 2 of deck 1 points at unit 999, for which Seed writes no UserUnitDataRecord.
                SingletonMonoBehaviour<LocalDBManager>.Instance.registrationDataAtLocalDB(
                    new UnitDeckSubDataRecord { unitDeckSubDataId = 2, unitDeckMainDataId = 1, userId = UserId, userUnitDataId = 999, subNo = 2 }, typeof(UnitDeckSubDataRecord));

                // Only a bare root is given to Scenes.ViewElement; UnitDeck is then built without
                // any of the scene's pages.
                Scenes.ViewElement(new GameObject("UnitScene"));
                var deck = new UnitDeck();
                deck.Initialize();

                Assert.Equal(10, deck.UnitDeckList.Count);
                Assert.Equal(102, deck.UnitDeckList[0].subUnit1.userUnitDataRecord.userUnitDataId);
                // The sub whose unit is gone loads as null while sub 1 still resolves to unit 102.
                Assert.Null(deck.UnitDeckList[0].subUnit2);
            });
        }

        // Three units (101 main and 102 sub 1 of deck 1, sub 2 empty; 103 the newest) with their masters.
        void Seed()
        {
            // A fixed base time makes the createdTime order 101 < 102 < 103 the same on every run.
            var t0 = new DateTime(2024, 5, 1, 12, 0, 0);
            var records = new AppRecordBase[]
            {
                new UserDataRecord { userId = UserId, name = "P", maxUnit = 50 },
                new UserGuideStepDataRecord { userId = UserId, stepId = CommonConst.USER_GUIDE_STEP_BACK_TO_HOME },
                new UnitMstRecord { unitMstId = 1, image = "u1", rarity = 3, maxRarity = 5, maxLevel = 40, element = 1, unitSkillMstId = 1, minAttack = 100 },
                new UnitMstRecord { unitMstId = 2, image = "u2", rarity = 4, maxRarity = 5, maxLevel = 50, element = 2, unitSkillMstId = 2, minAttack = 120 },
                new UnitMstRecord { unitMstId = 3, image = "u3", rarity = 5, maxRarity = 5, maxLevel = 60, element = 3, unitSkillMstId = 1, minAttack = 140 },
                new UnitSkillMstRecord { unitSkillMstId = 1, skillId = 1, skillName = "S1", minLevel = 1, maxLevel = 10 },
                new UnitSkillMstRecord { unitSkillMstId = 2, skillId = 2, skillName = "S2", minLevel = 1, maxLevel = 10 },
                new UnitAbilitySetMstRecord { unitAbilitySetMstId = 1, unitMstId = 3, abilityType = (int)AbilityType.ElementAttack, abilityMstId = 1 },
                new UnitAbilityElementAttackMstRecord { abilityMstId = 1, elementType = 1, addRateAttack = 10, abilityName = "A3", description = "D3" },
                new UnitAbilityTrapDurabilityMstRecord { abilityMstId = 9, abilityName = "T" },
                new UserUnitDataRecord { userUnitDataId = 101, userId = UserId, unitMstId = 1, unitLevel = 10, unitAttack = 110, skillLevel = 1, createdTime = t0 },
                new UserUnitDataRecord { userUnitDataId = 102, userId = UserId, unitMstId = 2, unitLevel = 30, unitAttack = 150, skillLevel = 1, createdTime = t0.AddDays(1) },
                new UserUnitDataRecord { userUnitDataId = 103, userId = UserId, unitMstId = 3, unitLevel = 20, unitAttack = 160, skillLevel = 1, createdTime = t0.AddDays(2) },
                new UnitDeckMainDataRecord { unitDeckMainDataId = 1, userId = UserId, userUnitDataId = 101, deckNo = 1 },
                new UnitDeckSubDataRecord { unitDeckSubDataId = 1, unitDeckMainDataId = 1, userId = UserId, userUnitDataId = 102, subNo = 1 },
                new UnitDeckActiveRecord { unitDeckActiveId = 1, deckNo = 1 },
            };
            // Each record is registered under its runtime type, so the array can mix record kinds.
            foreach (var record in records)
                SingletonMonoBehaviour<LocalDBManager>.Instance.registrationDataAtLocalDB(record, record.GetType());
        }

        // GeneralPage/UnitScene as its asset would hold it: the party page first (shown when the
        // scene opens), its unit list, the unit list page and the scene's managers, the serialized
        // fields filled as SceneKit fills them and the lists, prefabs and menus a scene lays out.
        static GameObject UnitScene()
        {
            // The build data lists no built-in scenes.
            BuildData.Instance = new BuildData { BuildInScenes = new string[0] };
            var root = new GameObject("UnitScene");
            // The root stays inactive while it is assembled, so Unity calls no Awake or OnEnable
            // on its components until every field is set; it is activated at the end.
            root.SetActive(false);
            SceneKit.Wire(root.AddComponent<SceneRoot>(), root, 0);

            // The party page comes first among the root's children, as the page the scene opens
            // on.
            var edit = SceneKit.Child(root, "UnitPartyEditPage", typeof(UnitPartyEditController)).GetComponent<UnitPartyEditController>();
            // One list of the decks, centred on a deck by the CenterOnChild on the same object.
            UnityEngine.Object.DestroyImmediate(edit.unitPartyEditList.gameObject);
            UnityEngine.Object.DestroyImmediate(((CenterOnChild)SceneKit.Get(edit.partyList, "centerOnChild")).gameObject);
            edit.unitPartyEditList = edit.partyList;
            // A fresh CenterOnChild is added on partyList's own object and wired against that
            // object.
            var center = edit.partyList.gameObject.AddComponent<CenterOnChild>();
            SceneKit.Wire(center, center.gameObject, 1);
            // The grid is turned into a RectTransform so it can serve as the scroll content, and
            // transGrid is set again to that component.
            center.scrollRect.content = Rect((Transform)SceneKit.Get(edit.partyList, "transGrid"));
            SceneKit.Set(edit.partyList, "transGrid", center.scrollRect.content);
            SceneKit.Set(edit.partyList, "centerOnChild", center);
            // Each deck view is made from DeckPrefab.
            SceneKit.Set(edit.partyList, "objListPrefab", DeckPrefab());
            ((GameObject)SceneKit.Get(edit, "buttonReset")).AddComponent<Button>();

            var listPage = SceneKit.Child(root, "UnitPartyEditUnitListPage", typeof(UnitPartyEditUnitListController)).GetComponent<UnitPartyEditUnitListController>();
            var list = listPage.unitList;
            // The unit list's object also gets a UnitDeckView, wired against that object.
            SceneKit.Wire(list.gameObject.AddComponent<UnitDeckView>(), list.gameObject, 1);
            // The list cells get their own prefab, which in turn holds the shared icon prefab.
            SceneKit.Set(list, "objListPrefab", SceneKit.Prefab("Prefabs/Unit/PartyEditUnitListIcon", typeof(RectTransform), typeof(UnitPartyEditUnitListPrefab)));
            SceneKit.Set(((GameObject)SceneKit.Get(list, "objListPrefab")).GetComponent<UnitPartyEditUnitListPrefab>(), "objUnitIconPrefab", IconPrefab());
            // The list scrolls itself (it reads its ListScrollViewLoop from its own object).
            UnityEngine.Object.DestroyImmediate(((ListScrollViewLoop)SceneKit.Get(list, "scrolLoop")).gameObject);
            // The new ListScrollViewLoop sits on the list's own object, replacing the separate one
            // destroyed above.
            var listScroll = list.gameObject.AddComponent<ListScrollViewLoop>();
            SceneKit.Wire(listScroll, list.gameObject, 1);
            SceneKit.Set(list, "scrolLoop", listScroll);
            // The list lays its cells out in the grid that Grid builds inside the new scroll loop.
            list.ListGeneratePoint = Grid(listScroll);
            SortMenu((GameObject)SceneKit.Get(listPage, "popupUnitSort"), list);

            // The unit list page carries both its controller and a UnitListView, wired against the
            // page object.
            var units = SceneKit.Child(root, "UnitListPage", typeof(UnitListController), typeof(UnitListView)).GetComponent<UnitListController>();
            SceneKit.Wire(units.GetComponent<UnitListView>(), units.gameObject, 1);
            units.UnitListPrefab = SceneKit.Prefab("Prefabs/Unit/UnitListIcon", typeof(RectTransform), typeof(UnitIconButtonView));
            units.UnitListPrefab.GetComponent<UnitIconButtonView>().UnitIconPrefab = IconPrefab();
            ((GameObject)SceneKit.Get(units, "toggleSelection")).AddComponent<Toggle>();
            // This page keeps its own scroll loop object; only its grid and viewport are filled
            // in.
            units.ListGeneratePoint = Grid((ListScrollViewLoop)SceneKit.Get(units, "scrolLoop"));
            SortMenu((GameObject)SceneKit.Get(units, "popupUnitSort"), units);

            // The managers are added as children before activation, as are the popup manager and
            // view element set up on the root.
            SceneKit.Child(root, "UnitPageManager", typeof(UnitPageManager));
            SceneKit.Child(root, "TutorialLead", typeof(TutorialLeadView));
            SceneKit.Child(root, "UnitIconLoader", typeof(UnitIconLoader));
            SceneKit.Child(root, "UITweenEntity", typeof(UITweenEntity));
            Scenes.PopupManager(root);
            Scenes.ViewElement(root);
            root.SetActive(true);
            return root;
        }

        /// <summary>
        /// Adding a RectTransform to an object that has a plain Transform turns that Transform into
        /// a RectTransform, which is returned.
        /// </summary>
        static RectTransform Rect(Transform transform)
        {
            return transform.gameObject.AddComponent<RectTransform>();
        }

        // A deck's view: the unit slots (main, sub 1, sub 2) with their icon covers and buttons.
        static GameObject DeckPrefab()
        {
            var deck = SceneKit.Prefab("Prefabs/Unit/PartyEditDeck", typeof(RectTransform), typeof(BattleEntryDeckStatus));
            var status = deck.GetComponent<BattleEntryDeckStatus>();
            // Three covers in slot order main, sub 1, sub 2; the first test reads their active
            // state as the slots.
            SceneKit.Set(status, "transIconCover", Enumerable.Range(0, 3).Select(i => SceneKit.Child(deck, "Cover" + i, typeof(RectTransform)).transform).ToArray());
            // One empty background image per slot, and two blank sprites for them.
            SceneKit.Set(status, "imageEmptyBg", Enumerable.Range(0, 3).Select(i => SceneKit.Child(deck, "EmptyBg" + i, typeof(Image)).GetComponent<Image>()).ToArray());
            SceneKit.Set(status, "spriteEmptyBg", SceneKit.Blanks(2).ToArray());
            SceneKit.Set(status, "objUnitBasePrefab", IconPrefab());
            // Each of the three slot buttons gets a UnitIconBaseView wired against the deck root.
            foreach (var button in new[] { "buttonMainUnit", "buttonSubUnit1", "buttonSubUnit2" })
                SceneKit.Wire(((Button)SceneKit.Get(status, button)).gameObject.AddComponent<UnitIconBaseView>(), deck, 1);
            return deck;
        }

        static GameObject IconPrefab()
        {
            return SceneKit.Prefab("Prefabs/Unit/UnitIcon", typeof(RectTransform), typeof(UnitIcon));
        }

        // A scrolling grid of icons: the viewport and the grid its cells are laid out in.
        static GameObject Grid(ListScrollViewLoop scroll)
        {
            // The grid becomes a RectTransform with a GridLayoutGroup, and the field is set to
            // that component.
            var grid = Rect((Transform)SceneKit.Get(scroll, "rectGrid"));
            grid.gameObject.AddComponent<GridLayoutGroup>();
            SceneKit.Set(scroll, "rectGrid", grid);
            // The viewport becomes a RectTransform with a ScrollRect, likewise set back into its
            // field.
            var viewport = Rect((Transform)SceneKit.Get(scroll, "rectScroll"));
            viewport.gameObject.AddComponent<ScrollRect>();
            SceneKit.Set(scroll, "rectScroll", viewport);
            return grid.gameObject;
        }

        // The sort menu popup of a unit list: a toggle per element and skill of the units, the
        // ability filter and the sort columns, and its OK (UnitSortMenuView).
        static void SortMenu(GameObject popup, object list)
        {
            // The list is typed as object because both the party edit list and the unit list page
            // take a menu, each through its field named unitSortMenuModel.
            var model = popup.AddComponent<UnitSortMenuModel>();
            popup.AddComponent<UnitSortMenuView>();
            SceneKit.Set(list, "unitSortMenuModel", model);
            // Creates one child with a Toggle and a toggle model, applies the given setter and
            // returns the model.
            Func<string, Action<UnitSortMenuToggleModel>, UnitSortMenuToggleModel> toggle = (name, set) =>
            {
                var t = SceneKit.Child(popup, name, typeof(Toggle), typeof(UnitSortMenuToggleModel)).GetComponent<UnitSortMenuToggleModel>();
                set(t);
                return t;
            };
            // Three element toggles and toggles for skills 1 and 2, the skill ids that the seeded
            // skill masters use.
            SceneKit.Set(model, "elementToggleList", new[] { ElementType.Fire, ElementType.Water, ElementType.Wind }.Select(e => toggle("Element" + e, t => t.ElementType = e)).ToList());
            SceneKit.Set(model, "skillToggleList", new[] { 1, 2 }.Select(s => toggle("Skill" + s, t => t.SkillId = s)).ToList());
            SceneKit.Set(model, "abilityToggleList", new[] { toggle("AbilityElementAttack", t => t.AbilityType = AbilityType.ElementAttack) }.ToList());
            // Every sort column is set to descending; CreateTime descending is the newest-first
            // order the unit list shows at first.
            SceneKit.Set(model, "sortToggleList", new[] { SortColumnTypeForUnit.CreateTime, SortColumnTypeForUnit.Level, SortColumnTypeForUnit.Rarity }
                .Select(c => toggle("Sort" + c, t => { t.SortColumnTypeForUnit = c; t.SortType = SortType.Desc; })).ToList());
            // The popup's first tab toggle is set on the model.
            SceneKit.Set(model, "tabUpperToggle1", SceneKit.Child(popup, "Tab1", typeof(Toggle)).GetComponent<Toggle>());
        }
    }
}
