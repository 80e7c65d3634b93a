using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Lorroren.Coroutines;
using Lorroren.Http;
using Lorroren.Login;
using Lorroren.ResourceManager;
using Ralvizo.Example;
using Ralvizo.GameServer;
using UnityEngine;
using Xunit;

namespace Ralvizo.Tests
{
    // The start as the example runs it (TopScene to the home page) against the server stand-in on
    // the example's data: login, answers stored in SQLite and read back, the page switch,
    // the home page data, and the checks that stop it (maintenance, time zone).
    public class BootTests : GameTest
    {
        readonly BootHost host = new BootHost { Print = _ => { } };

        GameServerStandIn StartExampleServer()
        {
            var dir = Path.Combine(DataDir, "server");
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(dir, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            ServerData.Prepare(dir);
            host.Install();
            // As in a fresh process, the build's scene list is read from the Resources the host registered.
            BuildData.Instance = Resources.Load(BuildData.AssetName, typeof(BuildData)) as BuildData;
            return StartServer();
        }

        BootEnd Boot(string timeZone = "Asia/Tokyo")
        {
            var saved = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", timeZone);
            TimeZoneInfo.ClearCachedData();
            try
            {
                var end = BootEnd.TimedOut;
                OnMainThread(() => end = host.Run(3000));
                return end;
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", saved);
                TimeZoneInfo.ClearCachedData();
            }
        }

        static T Field<T>(object target, string name)
        {
            return (T)SceneKit.Get(target, name);
        }

        [Fact]
        public void StartLogsInStoresTheAnswersAndShowsTheHomePage()
        {
            GameRequest login = null;
            StartExampleServer().Answer("/api/login/register", request =>
            {
                login = request;
                return new AppLoginRes { succeeded = true, sessionId = "session-from-test", userId = 1001 };
            });

            Assert.Equal(BootEnd.HomeReached, Boot());
            Assert.Equal(0, host.Exceptions);

            // The login request carries the device's ids; the session and user are the answer's.
            var sent = login.PayloadAs<LoginRequest>();
            Assert.False(string.IsNullOrEmpty(sent.ttid));
            Assert.Equal(LoginInfo.Ttid, sent.ttid);
            Assert.Equal(LoginInfo.Uuid, login.Uuid);
            Assert.Equal(OsType.Android, sent.osType);
            Assert.Equal("session-from-test", LoginInfo.SessionId);
            Assert.Equal(1001, LoginInfo.UserId);
            // The clock follows the server time answer (get_server_time.json: 12:34:56+09:00), give or take the boot's seconds.
            Assert.InRange((AppUtilty.Now.ToUniversalTime() - new DateTime(2024, 5, 1, 3, 34, 56, DateTimeKind.Utc)).TotalSeconds, 0, 60);

            // An answer of the user data download and a prefetched master file, read back.
            Assert.Equal("ゲスト", new UserDataAccess().GetUserData().name);
            Assert.Equal(1, new UnitDeckActiveAccess().GetUnitDeckData().deckNo);
            Assert.Equal(3, new UserRankMstAccess().GetMaxRankData().rank);

            // The switch to the home page, with the top page kept in the history.
            var switcher = PageSwitcher.Instance;
            Assert.Equal("GeneralPage/MyPageScene", switcher.CurrentPage.SceneName);
            Assert.Equal("MyPage", switcher.CurrentPage.PageName);
            Assert.IsType<HomeController>(switcher.currentPageController);
            Assert.Equal("TopScene/TopPage", switcher.PageHistory.First.Value.SceneName + "/" + switcher.PageHistory.First.Value.PageName);

            // What the home page read: header (answer and rank master), badges, banners.
            var header = UnityEngine.Object.FindObjectOfType<HeaderView>();
            Assert.Equal("1500", header.TextGold.text);
            Assert.Equal("18", header.TextStamina.text);
            Assert.Equal("20", header.TextStaminaMax.text);
            var home = (HomeController)switcher.currentPageController;
            Assert.True(Field<GameObject>(home, "NewMissionIcon").activeSelf);
            Assert.False(Field<GameObject>(home, "PresentNotReceivedIcon").activeSelf);
            Assert.True(Field<NoticeButtonController>(home, "noticeButtonCon").BikuriMark.activeSelf);
            Assert.Single(Field<System.Collections.Generic.List<Transform>>(UnityEngine.Object.FindObjectOfType<HomeBannerView>(), "transListBanner"));
        }

        [Fact]
        public void ASceneThatFailsToLoadEndsTheSwitchBackOnTheHomePage()
        {
            StartExampleServer();
            Assert.Equal(BootEnd.HomeReached, Boot());
            var switcher = PageSwitcher.Instance;
            var home = switcher.currentPageController;

            // No such scene bundle on the resource server: the switch ends and the home page is current again.
            OnMainThread(() =>
            {
                switcher.SwitchPage("GeneralPage/NoSuchScene", "NoSuchPage");
                Assert.True(RunUntil(() => !switcher.IsSwitching, 2000), "still switching");
            });
            Assert.Same(home, switcher.currentPageController);
            Assert.Equal("GeneralPage/MyPageScene", switcher.CurrentPage.SceneName);
        }

        [Fact]
        public void MaintenanceAnswerToLoginOpensTheMaintenancePopupAndStopsTheBoot()
        {
            StartExampleServer().AnswerErrors("/api/login/register",
                new TelvonexResError { domain = "maintenance", code = 2001, reason = "メンテナンス中です {0} {1} - {2} {3}" });

            Assert.Equal(BootEnd.ErrorPopup, Boot());
            // The times come from the maintenance file data the popup asks for.
            Assert.Equal("maintenance: メンテナンス中です 5/1 15:00 - 5/1 17:00", host.Shown);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<HomeController>());
            // Its button ('Topへ', tapped by the host) drops the session and goes back to the top page.
            Assert.Null(LoginInfo.SessionId);
            Assert.Equal("GeneralPage/TopScene", PageSwitcher.Instance.CurrentPage.SceneName);
            Assert.IsType<TopPageController>(PageSwitcher.Instance.currentPageController);
        }

        [Fact]
        public void OutsideJapanTheTopPageStopsOnTheTimeZonePopup()
        {
            var logins = 0;
            StartExampleServer().Answer("/api/login/register", request => { logins++; return null; });

            Assert.Equal(BootEnd.Popup, Boot("America/New_York"));
            Assert.Equal("objTimeZoneErrorPopup", host.Shown);
            Assert.False(Field<bool>(UnityEngine.Object.FindObjectOfType<TopPageController>(), "initialized"));
            Assert.Equal(0, logins);
        }
    }
}
