/*
 * Tests of the social screens: friend, request and block lists with their icons and paging, user
 * search, guild creation and a guild member row, and chat rooms. Each test registers server
 * answers with Serve and seeds the local database. It then builds the scene objects a page expects
 * through SceneKit and the helpers here, and drives the page or a service. Checks read the
 * recorded requests, the shown rows and the cached icon textures. PublishTexture puts image files
 * into the server's data directory at the path the client will request. ConsoleLines captures
 * console output to count how often a download or a database open happens. Several tests collect
 * logged exceptions through Application.logMessageReceived and unhook them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorroren.Common;
using Lorroren.ResourceManager;
using Ralvizo.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ralvizo.Tests
{
    // Friends, guild and chat.
    public class JobTestsSocial : JobTest
    {
        /// <summary>
        /// Builds a relation in which userId and targetUserId are both the target, and the last
        /// login is 2020-01-id UTC. A higher id therefore means a later login, e.g. Relation(2, 89,
        /// …) logs in on the 2nd, after Relation(1, 88, …). Because id is the day of the month, it
        /// must be between 1 and 31 or the DateTime constructor throws.
        /// </summary>
        static RelationshipDataRecord Relation(int id, int target, string relationship, string name = "u")
        {
            return new RelationshipDataRecord { relationshipDataId = id, userId = target, targetUserId = target, relationship = relationship, name = name, lastLoginTime = new DateTime(2020, 1, id, 0, 0, 0, DateTimeKind.Utc) };
        }

        /// <summary>
        /// The image bytes that PublishTexture writes for every published texture.
        /// </summary>
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>Puts a blank image on the resource server where the client looks for a texture.</summary>
        void PublishTexture(string filePath)
        {
            // The URL is resolved from the same config the client uses, so the file lands where
            // the client will ask for it. The leading slash is trimmed because Path.Combine would
            // treat a rooted second part as absolute and drop DataDir.
            var url = DefaultContainer.Resolve<IResourceServerConfig>().GetServerUrl(ResourceCategory.Texture, filePath);
            var path = Path.Combine(Server.DataDir, new Uri(url).AbsolutePath.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, BlankPng);
        }

        /// <summary>
        /// Creates a child object of the scene carrying component T and returns that component, so
        /// a test can reach a page in one call.
        /// </summary>
        static T Page<T>(GameObject scene, string name) where T : Component
        {
            return SceneKit.Child(scene, name, typeof(T)).GetComponent<T>();
        }

        /// <summary>The friend scene as the host holds it: view settings, popups and the loaders its rows use.</summary>
        static GameObject FriendScene()
        {
            // Builds the shared friend scene: view settings, the popup manager and the colosseum
            // icon loader and tween entity that the row views look up.
            var scene = new GameObject("FriendScene");
            Scenes.ViewElement(scene);
            Scenes.PopupManager(scene);
            Page<ColosseumIconLoader>(scene, "ColosseumIconLoader");
            Page<UITweenEntity>(scene, "UITweenEntity");
            return scene;
        }

        /// <summary>The request page and its list, with the row prefab and the accept-all popup.</summary>
        static FriendRequestUserList RequestList(GameObject scene, GameObject icon, out FriendRequestController requestPage)
        {
            // Builds the request page with its list as a child, points the page at that list, and
            // gives the row prefab the unit icon prefab.
            requestPage = Page<FriendRequestController>(scene, "FriendRequestPage");
            var requests = SceneKit.Child(requestPage.gameObject, "UserList", typeof(FriendRequestUserList)).GetComponent<FriendRequestUserList>();
            requestPage.objUserList = requests.gameObject;
            requests.objListPrefab = SceneKit.Prefab("Prefabs/Friend/RequestRow", typeof(RectTransform), typeof(FriendRequestUserListPrefab));
            requests.objListPrefab.GetComponent<FriendRequestUserListPrefab>().objUnitIconBasePrefab = icon;
            // The accept-all button needs a Button component, and its popup gets a wired
            // FriendRequestPopBundleControl, before the list can set them up.
            requests.buttonAllBundle.gameObject.AddComponent<Button>();
            SceneKit.Wire(requests.buttonAllBundle.objPopupInner.AddComponent<FriendRequestPopBundleControl>(), requests.buttonAllBundle.objPopupInner, 0);
            return requests;
        }

        /// <summary>Runs a step with the console captured, and counts the lines it wrote that match.</summary>
        static int ConsoleLines(Action step, Func<string, bool> match)
        {
            // Console.Out is swapped for a StringWriter and restored in finally, so a failing step
            // cannot leave output captured for the rest of the run.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                step();
            }
            finally
            {
                Console.SetOut(console);
            }
            // The captured text is split on '\n' and only the lines accepted by match are counted,
            // e.g. server GET lines for one icon file.
            return log.ToString().Split('\n').Count(match);
        }

        [Fact]
        public void FriendRequestPageShowsRequestsWithIconsAcceptsOneAndTheFriendListBuiltAgainShowsIt()
        {
            Job(() =>
            {
                // Each relation logs in target hours after a fixed instant, so 89 is the latest
                // login, then 88, then 87.
                var login = new DateTime(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc);
                Func<int, int, string, RelationshipDataRecord> relation = (target, unit, relationship) => new RelationshipDataRecord
                {
                    relationshipDataId = target, userId = target, targetUserId = target, relationship = relationship, name = "u" + target,
                    unitMstId = unit, friendMeterRewardCurrentCount = 1, lastLoginTime = login.AddHours(target),
                };
                Serve("/api/user_data/update_last_login_date", new EmptyRes());
                // 87 is already a friend, while 88 and 89 are open requests. 88 and 87 share unit
                // 501, and 89 uses unit 502.
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes { relationshipDataList = new[] { relation(87, 501, "ACCEPT"), relation(88, 501, "REQUEST"), relation(89, 502, "REQUEST") } });
                // Accepting answers with 89 as ACCEPT, which moves 89 from the request list to the
                // friend list.
                Serve("/api/relationship/set_relationship_data_accept", new RelationshipUpdateRes { result = true, relationshipDataList = new[] { relation(89, 502, "ACCEPT") } });
                var db = SingletonMonoBehaviour<LocalDBManager>.Instance;
                db.LocalInsertData<UserDataRecord>(new UserDataRecord { userId = UserId, maxFriend = 30 });
                db.LocalInsertData<UnitMstRecord>(new UnitMstRecord { unitMstId = 501, image = "u501", rarity = 30, maxRarity = 50, element = 1 });
                db.LocalInsertData<UnitMstRecord>(new UnitMstRecord { unitMstId = 502, image = "u502", rarity = 30, maxRarity = 50, element = 2 });
                // The meter's next reward is an item, whose icon is on the resource server.
                db.LocalInsertData<FriendMeterRewardMstRecord>(new FriendMeterRewardMstRecord { friendMeterRewardMstId = 1, friendMeterFullTankCount = 1, friendMeterTotalPointCount = 100, rewardType = (int)FriendConst.FriendMeterRewardType.Item, rewardMstId = 7001 });
                db.LocalInsertData<ItemMstRecord>(new ItemMstRecord { itemMstId = 7001, img = "friend_reward" });
                db.LocalInsertData<UnitEvolutionMaterialMstRecord>(new UnitEvolutionMaterialMstRecord { unitEvolutionMaterialMstId = 1 }); // the item loader reads it too
                // Publishes the reward item icon and both unit icons, so every icon the rows draw
                // has a file to load.
                PublishTexture("friend_reward.png");
                PublishTexture("unit/icon/u501.png");
                PublishTexture("unit/icon/u502.png");

                var scene = FriendScene();
                // Only this test adds an item icon loader, because only here does the meter reward
                // point at an item.
                Page<ItemIconLoader>(scene, "ItemIconLoader");
                var icon = SceneKit.Prefab("Prefabs/UnitIcon", typeof(RectTransform), typeof(UnitIcon));

                FriendRequestController requestPage;
                var requests = RequestList(scene, icon, out requestPage);
                // The detail popup is linked back to the request list so that an accept can
                // refresh that list.
                requests.popupButton.objPopupInner = SceneKit.Child(requests.gameObject, "UserDetail", typeof(RectTransform), typeof(FriendRequestUserDetail));
                requests.popupButton.objPopupInner.GetComponent<FriendRequestUserDetail>().popupUserDetail.friendRequestUserList = requests;

                var listPage = Page<FriendListController>(scene, "FriendListPage");
                listPage.objListPrefab = SceneKit.Prefab("Prefabs/Friend/FriendRow", typeof(RectTransform), typeof(Button), typeof(FriendListButtonView));
                listPage.objListPrefab.GetComponent<FriendListButtonView>().objUnitIconBasePrefab = icon;

                // The friend top page fetches the relations; it hands its parameters on to the pages it opens.
                RelationshipDataSelectRes fetched = null;
                // The error callback is null, and the Wait holds until the relations have been
                // fetched and stored.
                FriendService.GetRelationshipData(res => fetched = res, null);
                Wait(() => fetched != null);
                Func<UnitIcon, Texture2D> shown = unitIcon => ((Image)SceneKit.Get(unitIcon, "imageUnit")).sprite.texture;
                Func<FriendListButtonView[]> friendRows = () => listPage.objGrid.GetComponentsInChildren<FriendListButtonView>();
                var thrown = new List<string>();
                // Logged exceptions are collected here, since a page can log one from a coroutine
                // without failing the test on its own.
                Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) thrown.Add(message); };
                Application.logMessageReceived += onLog;
                try
                {
                    // The friend list as the top page opens it from the menu: no icon table is handed in.
                    listPage.Show(new object[] { null });
                    Wait(() => friendRows().Length == 1);
                    // The condition never holds, so RunUntil runs its full 10 steps, giving icon
                    // loads started by the rows time to finish.
                    RunUntil(() => false, 10);
                    Assert.Empty(thrown);
                    Assert.Equal(1, shown(friendRows().Single().unitIcon).width); // the served 1x1 image
                    // The row's sprite uses the same texture instance the page cached under the
                    // unit icon path.
                    Assert.Same(listPage.UnitIconTexture["unit/icon/u501.png"], shown(friendRows().Single().unitIcon));
                    // The row's meter shows the reward item's icon from the first build on.
                    Assert.Equal(1, ((Image)SceneKit.Get(friendRows().Single(), "imageItemIcon")).sprite?.texture.width); // the served 1x1 image

                    requestPage.Show(new object[] { null });
                    Func<FriendRequestUserListPrefab[]> requestRows = () => requests.objGrid.GetComponentsInChildren<FriendRequestUserListPrefab>();
                    Wait(() => requestRows().Length == 2);
                    // The count text shows the two open requests, 88 and 89.
                    Assert.Equal("2", requests.textFriendNum.text);
                    // 89 comes first because it has the later login.
                    Assert.Equal(new[] { "u89", "u88" }, requestRows().Select(r => r.textName.text));
                    Assert.Equal(new[] { requests.UnitIconTexture["unit/icon/u502.png"], requests.UnitIconTexture["unit/icon/u501.png"] }, requestRows().Select(r => shown(r.unitIcon)));
                    Assert.Equal(1, requests.UnitIconTexture["unit/icon/u502.png"].width); // the served 1x1 image

                    // Approve 89, the first row, in its detail popup, holding the user id as the row of 89 opens
                    // it (the popup's unit panel, which needs skill and ability masters, is left out).
                    var detail = requests.popupButton.objPopupInner.GetComponent<FriendRequestUserDetail>().popupUserDetail;
                    // The user id is set directly on the detail popup, as opening it from the row
                    // of 89 would do.
                    detail.UserId = 89;
                    // The approved button's popup gets RectTransform and PopupInner, which the
                    // popup code needs to show it.
                    var approved = Page<PopupButton>(scene, "ApprovedButton");
                    approved.objPopupInner.AddComponent<RectTransform>();
                    approved.objPopupInner.AddComponent<PopupInner>();
                    detail.OnClickSetRelationshipAcceptButton(approved);
                    // The count dropping to "1" shows the accept answer has been applied to the
                    // request list.
                    Wait(() => requests.textFriendNum.text == "1");
                    RunUntil(() => false, 10);
                    Assert.Equal(89, Request("/api/relationship/set_relationship_data_accept").PayloadAs<RelationshipUpdateReq>().targetUserId);
                    Assert.Equal(new[] { "u88" }, requestRows().Select(r => r.textName.text)); // the answered row goes, the other stays

                    // The friend list built again (sort) shows 89 beside 87, each with its own unit's icon.
                    listPage.FriendListSortRank(false);
                    Wait(() => friendRows().Length == 2);
                    RunUntil(() => false, 10);
                }
                finally
                {
                    Application.logMessageReceived -= onLog;
                }
                Assert.Empty(thrown);
                // Rows are ordered by name here, so the check does not depend on the sort order
                // the list used.
                var rows = friendRows().OrderBy(r => r.textPlayerName.text).ToArray();
                Assert.Equal(new[] { "u87", "u89" }, rows.Select(r => r.textPlayerName.text));
                Assert.Equal(new[] { listPage.UnitIconTexture["unit/icon/u501.png"], listPage.UnitIconTexture["unit/icon/u502.png"] }, rows.Select(r => shown(r.unitIcon)));
            });
        }

        [Fact]
        public void FriendListOpenedBeforeTheFriendsAreFetchedShowsTheEmptyViewAndShownAgainANextPageTapLoadsThatPageOnce()
        {
            Job(() =>
            {
                // Relation ids 1 and 2 give logins on Jan 1 and Jan 2, so 89 (id 2, unit 602) is
                // the latest and 88 (unit 601) is next.
                Func<int, int, int, RelationshipDataRecord> friend = (id, target, unit) => { var r = Relation(id, target, "ACCEPT", "u" + target); r.unitMstId = unit; r.friendMeterRewardCurrentCount = 1; return r; };
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes { relationshipDataList = new[] { friend(1, 88, 601), friend(2, 89, 602) } });
                var db = SingletonMonoBehaviour<LocalDBManager>.Instance;
                db.LocalInsertData<UserDataRecord>(new UserDataRecord { userId = UserId, maxFriend = 30 });
                db.LocalInsertData<UnitMstRecord>(new UnitMstRecord { unitMstId = 601, image = "u601" });
                db.LocalInsertData<UnitMstRecord>(new UnitMstRecord { unitMstId = 602, image = "u602" });
                // The meter reward master gives the rows a reward to read. No reward type is set,
                // so no item icon loader is needed.
                db.LocalInsertData<FriendMeterRewardMstRecord>(new FriendMeterRewardMstRecord { friendMeterRewardMstId = 1, friendMeterFullTankCount = 1, friendMeterTotalPointCount = 100 });
                // Icons no other test loads: the unit icon loader is kept for the whole process.
                PublishTexture("unit/icon/u601.png");
                PublishTexture("unit/icon/u602.png");
                var listPage = Page<FriendListController>(FriendScene(), "FriendListPage");
                listPage.objListPrefab = SceneKit.Prefab("Prefabs/Friend/FriendRow", typeof(RectTransform), typeof(Button), typeof(FriendListButtonView));
                listPage.objListPrefab.GetComponent<FriendListButtonView>().objUnitIconBasePrefab = SceneKit.Prefab("Prefabs/UnitIcon", typeof(RectTransform), typeof(UnitIcon));
                // The pager is read through SceneKit.Get, and its page size is set to 1 so that
                // each friend lands on its own page.
                var pager = (PagerUtility)SceneKit.Get(listPage, "pagerUtility");
                SceneKit.Set(pager, "maxListNumOnePage", 1); // one friend a page
                Func<string[]> rows = () => listPage.objGrid.GetComponentsInChildren<FriendListButtonView>().Select(r => r.textPlayerName.text).ToArray();
                var thrown = new List<string>();
                Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) thrown.Add(message); };
                int downloads;
                Application.logMessageReceived += onLog;
                try
                {
                    // No friend data on the device yet: the count cannot be read, and the page shows its empty view.
                    listPage.Show(new object[] { null });
                    RunUntil(() => false, 10);
                    Assert.Empty(thrown);
                    Assert.True(listPage.noDataTitle.activeSelf);
                    Assert.Empty(rows());

                    // Fetched, and the same page shown again: page 1 is the latest login.
                    RelationshipDataSelectRes fetched = null;
                    FriendService.GetRelationshipData(res => fetched = res, null);
                    Wait(() => fetched != null);
                    // The same page is shown again after the fetch, and the first page holds u89,
                    // the latest login.
                    listPage.Show(new object[] { null });
                    Wait(() => rows().SequenceEqual(new[] { "u89" }));
                    RunUntil(() => false, 10);

                    // One tap on next loads page 2 once: the server stand-in logs one download of its unit icon.
                    downloads = ConsoleLines(() =>
                    {
                        ((Button)SceneKit.Get(pager, "rightButton")).onClick.Invoke();
                        Wait(() => rows().SequenceEqual(new[] { "u88" }));
                        RunUntil(() => false, 10);
                    }, line => line.StartsWith("[server] GET") && line.Contains("/u601.png"));
                }
                finally
                {
                    Application.logMessageReceived -= onLog;
                }
                Assert.Empty(thrown);
                // Exactly one GET for that icon: a second load of the page or a repeated download
                // would raise the count.
                Assert.Equal(1, downloads);
            });
        }

        [Fact]
        public void BlockAndRequestListsShownAgainReadTheNextPageOncePerTap()
        {
            Job(() =>
            {
                // The id is target minus 80, so 88 to 91 log in on Jan 8 to Jan 11. 89 is the
                // latest block and 91 the latest request, and all four share unit 701.
                Func<int, string, RelationshipDataRecord> relation = (target, relationship) => { var r = Relation(target - 80, target, relationship, "u" + target); r.unitMstId = 701; return r; };
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes { relationshipDataList = new[] { relation(88, "BLOCK"), relation(89, "BLOCK"), relation(90, "REQUEST"), relation(91, "REQUEST") } });
                var db = SingletonMonoBehaviour<LocalDBManager>.Instance;
                db.LocalInsertData<UserDataRecord>(new UserDataRecord { userId = UserId, maxFriend = 30 });
                db.LocalInsertData<UnitMstRecord>(new UnitMstRecord { unitMstId = 701, image = "u701" });
                PublishTexture("unit/icon/u701.png");
                var scene = FriendScene();
                var icon = SceneKit.Prefab("Prefabs/UnitIcon", typeof(RectTransform), typeof(UnitIcon));
                var blockPage = Page<FriendBlackListController>(scene, "FriendBlackListPage");
                var blocks = SceneKit.Child(blockPage.gameObject, "BlackList", typeof(FriendBlackList)).GetComponent<FriendBlackList>();
                blockPage.objBlackList = blocks.gameObject;
                blocks.objListPrefab = SceneKit.Prefab("Prefabs/Friend/BlockRow", typeof(RectTransform), typeof(Button), typeof(FriendBlackListPrefab));
                blocks.objListPrefab.GetComponent<FriendBlackListPrefab>().objIconBasePrefab = icon;
                FriendRequestController requestPage;
                var requests = RequestList(scene, icon, out requestPage);
                // Both pagers show one player a page, so each list has a second page to tap to.
                SceneKit.Set(blocks.pagerUtility, "maxListNumOnePage", 1); // one player a page
                SceneKit.Set(requests.pagerUtility, "maxListNumOnePage", 1);
                Func<string[]> blockRows = () => blocks.objGrid.GetComponentsInChildren<FriendBlackListPrefab>().Select(r => r.textName.text).ToArray();
                Func<string[]> requestRows = () => requests.objGrid.GetComponentsInChildren<FriendRequestUserListPrefab>().Select(r => r.textName.text).ToArray();
                RelationshipDataSelectRes fetched = null;
                FriendService.GetRelationshipData(res => fetched = res, null);
                Wait(() => fetched != null);
                // Each page opened, left and opened again: page 1 is the latest login.
                blockPage.Show(new object[] { null });
                blockPage.Show(new object[] { null });
                requestPage.Show(new object[] { null });
                requestPage.Show(new object[] { null });
                // Page 1 of each list is its latest login: u89 among the blocks and u91 among the
                // requests.
                Wait(() => blockRows().SequenceEqual(new[] { "u89" }) && requestRows().SequenceEqual(new[] { "u91" }));
                RunUntil(() => false, 10);

                // One tap on next reads that page from the device once: the resource manager logs each open of the relation store.
                Func<PagerUtility, Func<string[]>, string, int> nextPageReads = (pager, rows, second) => ConsoleLines(() =>
                {
                    ((Button)SceneKit.Get(pager, "rightButton")).onClick.Invoke();
                    Wait(() => rows().SequenceEqual(new[] { second }));
                    RunUntil(() => false, 10);
                }, line => line.Contains("db/RelationshipData.db"));
                // One read each: u88 for the block list and u90 for the request list.
                Assert.Equal(1, nextPageReads(blocks.pagerUtility, blockRows, "u88"));
                Assert.Equal(1, nextPageReads(requests.pagerUtility, requestRows, "u90"));
            });
        }

        [Fact]
        public void FriendSearchSendsTheNameAndItsRowsReachTheCaller()
        {
            Job(() =>
            {
                // SearchUserDataRecord has no primary key, so its constructor throws: the rows decode only
                // when the packer makes them without running it; the server sends them as plain maps.
                var login = new DateTime(2024, 5, 1, 3, 34, 56, DateTimeKind.Utc);
                Serve("/api/relationship/search_user_data", new { searchUserDataList = new object[] { new { userId = 88, name = "Alice", relationship = "NO_STATUS", lastLoginTime = login }, new { userId = 89, name = "Alfred", relationship = "REQUEST", lastLoginTime = login } } });
                SearchUserDataSelectRes found = null;
                FriendService.SearchUserData(new SearchUserDataSelectReq { searchUserName = "Al" }, res => found = res, null);
                Wait(() => found != null);
                Assert.Equal("Al", Request("/api/relationship/search_user_data").PayloadAs<SearchUserDataSelectReq>().searchUserName);
                // Both rows decode with their ids, names and relationship strings in the order
                // served.
                Assert.Equal(new[] { (88, "Alice", "NO_STATUS"), (89, "Alfred", "REQUEST") }, found.searchUserDataList.Select(r => (r.userId, r.name, r.relationship)));
                // Server times are device times: the same instant, in local time.
                Assert.Equal((login, DateTimeKind.Local), (found.searchUserDataList[0].lastLoginTime.ToUniversalTime(), found.searchUserDataList[0].lastLoginTime.Kind));
            });
        }

        [Fact]
        public void GuildCreateSendsTheApprovalTypeAndMyGuildStoresItsMembers()
        {
            Job(() =>
            {
                // Builds a member of guild 5 with the given role and the user, unit, colosseum and
                // career records that a member entry carries.
                Func<int, GuildCode.RoleType, GuildUserInfo> member = (userId, role) => new GuildUserInfo
                {
                    guildUserData = new GuildUserDataRecord { userId = userId, guildDataId = 5, guildRoleType = (int)role },
                    userData = new UserDataRecord { userId = userId }, userUnitData = new UserUnitDataRecord { unitMstId = 501 },
                    colosseumUserData = new ColosseumUserDataRecord(), battleUserCareerData = new BattleUserCareerDataRecord(),
                };
                Serve("/api/guild/create_guild_data", new GuildCreateGuildDataRes { guildDataId = 5, guildJoinStatus = GuildCode.JoinStatus.Joined });
                Serve("/api/guild/get_my_guild_data", new GuildGetMyGuildDataRes
                {
                    guildInfo = new GuildInfo { maxMemberNum = 30, guildData = new GuildDataRecord { guildDataId = 5, guildName = "Hawks" } },
                    guildUserInfoList = new[] { member(UserId, GuildCode.RoleType.Master), member(88, GuildCode.RoleType.SubMaster) },
                });
                GuildCreateGuildDataRes created = null;
                // The approval type Approval is sent as 1, as the assert on the recorded request
                // shows.
                GuildService.CreateGuildData("Hawks", "fly", GuildCode.ApprovalType.Approval, res => created = res);
                Wait(() => created != null);
                var sent = Request("/api/guild/create_guild_data").PayloadAs<GuildCreateGuildDataReq>();
                Assert.Equal(new object[] { "Hawks", "fly", 1 }, new object[] { sent.guildName, sent.guildDescription, sent.guildApprovalType });
                Assert.Equal(GuildCode.JoinStatus.Joined, created.guildJoinStatus);

                GuildGetMyGuildDataRes mine = null;
                GuildService.GetMyGuildData(res => mine = res);
                Wait(() => mine != null);
                Assert.Equal("Hawks", mine.guildInfo.guildData.guildName);
                // The members of guild 5 are read from the local store and ordered by user id, so
                // the master (UserId) and sub-master (88) can be compared as pairs.
                var members = AppUtilty.GetData<GuildUserDataRecord>(this, w => w.guildDataId == 5).OrderBy(m => m.userId);
                Assert.Equal(new[] { (UserId, (int)GuildCode.RoleType.Master), (88, (int)GuildCode.RoleType.SubMaster) }, members.Select(m => (m.userId, m.guildRoleType)));

                // A member row filled for the master, then reused for the sub-master and back, shows only the current leader icon.
                SingletonMonoBehaviour<LocalDBManager>.Instance.LocalInsertData<UnitMstRecord>(new UnitMstRecord { unitMstId = 501 });
                var scene = new GameObject("GuildScene");
                Page<UnitIconLoader>(scene, "UnitIconLoader");
                Page<ColosseumIconLoader>(scene, "ColosseumIconLoader");
                Page<UITweenEntity>(scene, "UITweenEntity");
                // A joined guild model is filled from the fetched guild, which gives it a master
                // entry and a one-element sub-master list for the row.
                var guild = new GuildModel(GuildCode.JoinStatus.Joined);
                guild.SetMyGuildData(mine.guildInfo, mine.guildUserInfoList);
                var row = Page<GuildMemberExpulsionPrefabView>(scene, "MemberRow");
                Func<bool[]> icons = () => new[] { row.transform.Find("guildMasterIcon").gameObject.activeSelf, row.transform.Find("guildSubMasterIcon").gameObject.activeSelf };
                // The same row is filled three times: master, then sub-master, then master again.
                // After each fill only that member's leader icon may be active.
                row.Initialize(guild.MyGuildData.GuildMasterData, 0);
                row.Initialize(guild.MyGuildData.GuildSubMasterList.Single(), 1);
                Assert.Equal(new[] { false, true }, icons());
                row.Initialize(guild.MyGuildData.GuildMasterData, 0);
                Assert.Equal(new[] { true, false }, icons());
            });
        }

        [Fact]
        public void ChatSendsRoomMessagesAndFallsBackToUserDataForAUserWithoutRelation()
        {
            Job(() =>
            {
                Serve("/api/chat/send_room_message", new SendRoomMessageRes { messages = new[] { new ChatMessageDataRecord { chatMessageDataId = 1, chatRoomDataId = 4, messageData = "hi" } } });
                // 88 and 89 are friends and 90 is blocked. 91 has no relation, which sends its
                // lookup to the user data path.
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes { relationshipDataList = new[] { Relation(1, 88, "ACCEPT", "Alice"), Relation(2, 89, "ACCEPT", "Bob"), Relation(3, 90, "BLOCK", "Alfred") } });
                Serve("/api/user_data/get_user_data", new UserDataRes { userDataRecord = new UserDataRecord { userId = 91, name = "Carol", rank = 12 } });

                ChatMessageDataRecord[] sent = null;
                // RunRoutine runs the coroutine through to its end, so sent is set without a Wait.
                RunRoutine(ChatService.SendRoomMessageRoutine(4, "hi", m => sent = m));
                var req = Request("/api/chat/send_room_message").PayloadAs<SendRoomMessageReq>();
                Assert.Equal(4, req.chatMessageDataRecord.chatRoomDataId);
                Assert.Equal("hi", req.chatMessageDataRecord.messageData);
                Assert.Equal(1, sent.Single().chatMessageDataId);

                List<ChatUser> found = null;
                // "Al" matches both Alice and Alfred by name, but only Alice comes back. Alfred is
                // the blocked relation.
                RunRoutine(ChatService.LoadRelationRoutine("Al", users => found = users));
                Assert.Equal(new[] { "Alice" }, found.Select(u => u.name));

                RelationshipDataRecord friend = null, stranger = null;
                RunRoutine(ChatService.GetChatUserDetailRoutine(89, r => friend = r));
                // 91 is not among the relations, so its details are fetched from user data, which
                // sends user id 91.
                RunRoutine(ChatService.GetChatUserDetailRoutine(91, r => stranger = r));
                Assert.Equal("ACCEPT", friend.relationship);
                Assert.Equal(91, Request("/api/user_data/get_user_data").PayloadAs<UserDataReq>().userId);
                // The fallback record takes its name and rank from the user data (Carol, 12) and
                // has the relationship NO_STATUS.
                Assert.Equal(new object[] { "Carol", 12, "NO_STATUS" }, new object[] { stranger.name, stranger.rank, stranger.relationship });
                // The fallback result is not stored as a relation for 91.
                Assert.Null(new FriendDataAccess().GetRelationshipDataByUserId(91));

                // A relationship answer with no list at all still falls back to the user data.
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes());
                RelationshipDataRecord unlisted = null;
                RunRoutine(ChatService.GetChatUserDetailRoutine(91, r => unlisted = r));
                Assert.Equal(new object[] { "Carol", "NO_STATUS" }, new object[] { unlisted.name, unlisted.relationship });

                // The room's comment list shows a sent message as a row, and hiding the list clears its rows.
                Serve("/api/user_data/get_user_data_own", new UserDataOwnRes { userDataRecord = new UserDataRecord { userId = UserId } });
                Serve("/api/chat/get_room_users", new GetRoomUsersRes { users = new ChatUser[0] });
                var chat = InGameChat.Instance;
                Wait(() => chat.IsReady);
                chat.CurrentRoom = new ChatRoomDataRecord { chatRoomDataId = 4 };
                var list = SceneKit.Child(null, "ChatCommentList", typeof(ChatCommentList)).GetComponent<ChatCommentList>();
                // One prefab serves for the partner, own and system comment kinds, so every
                // message becomes a row of the same view.
                list.objCommentPartnerPrefab = list.objCommentMyPrefab = list.objCommentSystemPrefab = SceneKit.Prefab("Prefabs/Chat/Comment", typeof(RectTransform), typeof(ChatCommentListParterView));
                // Inactive children are counted too, so rows that were only hidden would still
                // show up in the count.
                Func<int> rows = () => list.objGrid.GetComponentsInChildren<ChatCommentListParterView>(true).Length;
                chat.SendRoomMessage("hi");
                Wait(() => rows() == 1);
                // The list is deactivated and a few steps are run. The row count must then reach
                // 0, which shows the rows were cleared, not just hidden.
                list.gameObject.SetActive(false);
                RunUntil(() => false, 5);
                Assert.Equal(0, rows());
            });
        }
    }
}
