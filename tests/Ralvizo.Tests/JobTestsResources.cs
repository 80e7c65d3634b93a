/*
 * Job tests of resource download, sound settings and logging. Publish writes a file under the
 * server's data folder at the path of a client URL, so entry SQL, a bytes file and a tip image are
 * fetched through URLs built by IResourceServerConfig. Entry sync, prefetch and the loading window
 * then read them back. The sound test registers a prefab and checks that volumes flow between
 * PlayerPrefs, CriAtom and SoundManager, and that sound masters are answered but not cached. The
 * logger test listens on a loopback UDP port for lines sent while a Fluentd host is set in
 * PlayerPrefs.
 */
#define ENABLE_VALBETEC
using System;
using System.IO;
using Lorroren.Common;
using Lorroren.ResourceManager;
using Ralvizo.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ralvizo.Tests
{
    // Asset download, sound settings and masters, logging.
    public class JobTestsResources : JobTest
    {
        /// <summary>Puts a file on the resource server where the client's URL points.</summary>
        void Publish(string url, byte[] content)
        {
            // The URL's absolute path, without its leading slash, becomes a path under the server
            // data folder; for example, a URL whose path is /a/b.db is written to DataDir/a/b.db.
            var path = Path.Combine(Server.DataDir, new Uri(url).AbsolutePath.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
        }

        [Fact]
        public void EntrySyncReadsTheServedSqlAndPrefetchDownloadsOnlyPrefetchEntriesThenSavesTheVersion()
        {
            Job(() =>
            {
                var serverConfig = DefaultContainer.Resolve<IResourceServerConfig>();
                // A fresh hash per run, prefixed with a and b, gives the two entries distinct
                // hashes that differ from any earlier run.
                var hash = Guid.NewGuid().ToString("N");
                // Entry 1 is a 5-byte bytes file marked for prefetch, and entry 2 is a text file
                // that is not marked; only entry 1's content is published.
                Publish(serverConfig.GetResouceEntryMstFileUrl(0), System.Text.Encoding.UTF8.GetBytes(
                    "INSERT INTO ResourceEntryMst (Id, Category, FilePath, Size, Location, PreFetch, Hash) VALUES " +
                    "(1, 3, 'db/Tips.db', 5, 0, 1, 'a" + hash + "'), (2, 2, 'txt/info.txt', 4, 0, 0, 'b" + hash + "');"));
                Publish(serverConfig.GetServerUrl(ResourceCategory.Bytes, "db/Tips.db"), new byte[] { 1, 2, 3, 4, 5 });
                Serve("/api/resource_entry/get_resource_entry_latest_version", new ResourceEntryVersionRes { entryVersion = 3.5f });
                var helper = SingletonMonoBehaviour<ResourceEntryHelper>.Instance;

                bool synced = false, fetched = false;
                helper.SyncEntry(null, () => synced = true);
                Wait(() => synced);
                // After the sync the entry is known but not yet downloaded. The prefetch that
                // follows must download it, save version 3.5 and leave the text entry
                // undownloaded.
                Assert.False(ResourceEntryRepository.Find((int)ResourceCategory.Bytes, "db/Tips.db").Downloaded);
                helper.ReserveAndInvokeResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll, () => fetched = true);
                Wait(() => fetched);

                Assert.Equal(ResourceEntryHelper.ResultState.Success, helper.Result);
                Assert.Equal(3.5f, ResourceEntryHelper.LocalResourceEntryVersion);
                var tips = ResourceEntryRepository.Find((int)ResourceCategory.Bytes, "db/Tips.db");
                Assert.True(tips.Downloaded);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(tips.CachePath));
                Assert.False(ResourceEntryRepository.Find((int)ResourceCategory.Text, "txt/info.txt").Downloaded);
            });
        }

        [Fact]
        public void AnErrorAnswerToTheEntryVersionEndsThePrefetchAsFailedAndAllowsANewOne()
        {
            Job(() =>
            {
                // The answer is an error array. It must still call the completion callback and end
                // the prefetch as Failed, and ReserveResourcePreFetch returning true shows a new
                // prefetch can be reserved.
                Serve("/api/resource_entry/get_resource_entry_latest_version", new[] { new Lorroren.Http.TelvonexResError { domain = "resource_entry", code = 2001, reason = "down" } });
                var helper = SingletonMonoBehaviour<ResourceEntryHelper>.Instance;

                bool fetched = false;
                helper.ReserveAndInvokeResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll, () => fetched = true);
                Wait(() => fetched);

                Assert.Equal(ResourceEntryHelper.ResultState.Failed, helper.Result);
                Assert.True(helper.ReserveResourcePreFetch());
            });
        }

        [Fact]
        public void ACommonResourceIsAskedForByItsIdAndTheServedRecordReachesTheCaller()
        {
            Job(() =>
            {
                Serve("/api/common_resource/get_common_resource_mst", new CommonResourceMstRes { commonResourceMst = new CommonResourceMstRecord { resourceMstId = 12, resourceName = "banner" } });
                CommonResourceMstRes got = null;
                bool failed = false;
                CommonResourceService.GetCommonResource(12, res => got = res, error => failed = true);
                // The wait also ends on the error callback, so a failure shows at the asserts
                // below rather than as a timeout.
                Wait(() => got != null || failed);

                Assert.Equal(12, Request("/api/common_resource/get_common_resource_mst").PayloadAs<CommonResourceMstReq>().resourceMstId);
                Assert.Equal("banner", got.commonResourceMst.resourceName);
            });
        }

        [Fact]
        public void BattleTipsShowTheImageOfATipThatHasOne()
        {
            Job(() =>
            {
                // The tip row names the image path that Publish then places at the texture URL,
                // before the loading window shows the battle tips effect.
                LocalDBManager.Instance.LocalInsertData<BattleTipsMstRecord>(new BattleTipsMstRecord { tipsMstId = 1, title = "Jump", body = "Tap twice", img = "tips/jump.png", priority = 1 });
                Publish(DefaultContainer.Resolve<IResourceServerConfig>().GetServerUrl(ResourceCategory.Texture, "tips/jump.png"),
                    Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
                Assets.Register();

                LoadingEffectBase shown = null;
                LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.BattleTips, effect => shown = effect);
                Wait(() => shown != null);

                // The effect's private tips object is read through SceneKit. Its image object must
                // be active, and its texture must be 1 pixel wide, the size of the published
                // image.
                var tips = SceneKit.Get(shown, "tips");
                Assert.Equal("Jump", ((Text)SceneKit.Get(tips, "title")).text);
                var img = (RawImage)SceneKit.Get(tips, "img");
                Assert.True(img.gameObject.activeSelf);
                Assert.Equal(1, img.texture.width); // the served 1x1 image
            });
        }

        [Fact]
        public void SavedVolumesAreReappliedAtStartAndNewOnesSavedAndSoundMastersAreNotStored()
        {
            Job(() =>
            {
                // The sound prefab with its CRI Atom component, as the build's Resources hold it.
                var prefab = new GameObject("SoundManager");
                // The BGM volume of 0.3 is saved before Initialize, so the category volume read
                // afterwards must come from PlayerPrefs.
                prefab.AddComponent<CriAtom>();
                StandInHost.RegisterResource(SoundManager.PREFAB_PATH, prefab);
                PlayerPrefs.SetFloat(Sound.KeySoundVolumeBgm, 0.3f);
                var sound = SingletonMonoBehaviour<SoundManager>.Instance;
                sound.Initialize();
                // Three frames run before the category volume is read, letting the initialization
                // finish.
                RunUntil(() => false, 3);
                Assert.Equal(0.3f, CriAtom.GetCategoryVolume((int)Sound.Type.Bgm));

                // After the start's change to the home scene: the option page's slider handler, and
                // the home page's BGM reaching the sound model (which has no source for it here).
                var load = Application.LoadLevelAsync("MyPageScene");
                Wait(() => load.isDone);
                // The option page sets the SE volume to 0.6, which must reach PlayerPrefs, the
                // CriAtom category and SoundManager alike.
                new GameObject("OptionPage").AddComponent<OptionPageController>().SetVolume(Sound.Type.Se, 0.6f);
                Assert.Equal(0.6f, PlayerPrefs.GetFloat(Sound.KeySoundVolumeSe, -1f));
                Assert.Equal(0.6f, CriAtom.GetCategoryVolume((int)Sound.Type.Se));
                Assert.Equal(0.6f, SoundManager.Instance.GetVolume(Sound.Type.Se));
                var heard = "";
                // The listener is attached only around Play, so heard holds just what that call
                // logged.
                Application.LogCallback listen = (message, stack, type) => heard += message;
                Application.logMessageReceived += listen;
                SoundManager.Instance.Play(Sound.Main.Bgm_Main);
                Application.logMessageReceived -= listen;
                Assert.Contains("Bgm_Main", heard);

                // The sound master answer must reach the caller, but no local cache file for
                // SoundMainMstRecord may be written.
                Serve("/api/sound/get_sound_main_mst", new SoundMainMstRes { soundMainMstList = new[] { new SoundMainMstRecord { soundMainMstId = 8, cueSheetName = "Main_Event" } } });
                SoundMainMstRes masters = null;
                SoundService.GetSoundMainMst(res => masters = res);
                Wait(() => masters != null);
                Assert.Equal("Main_Event", masters.soundMainMstList[0].cueSheetName);
                Assert.False(File.Exists(LocalDBManager.Instance.localCachePath(typeof(SoundMainMstRecord))));
            });
        }

        [Fact]
        // The loggers' calls are kept only where ENABLE_VALBETEC is defined, as in the game's files.
        public void GameLoggerLinesReachFluentdWithTheirTagWhileAHostIsSetAndNoMoreOnceItIsCleared()
        {
            OnMainThread(() =>
            {
                // Binding to port 0 lets the OS pick a free loopback port, which is then written
                // to PlayerPrefs as the Fluentd port.
                using (var fluentd = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0)))
                {
                    fluentd.Client.ReceiveTimeout = 1500;
                    // The gateway first sends the lines queued since earlier tests turned the collector on,
                    // up to a thousand datagrams in a burst: room for them, so the new line is not dropped.
                    fluentd.Client.ReceiveBufferSize = 4 << 20;
                    // next returns one datagram as text, or null once the 1.5-second receive
                    // timeout passes without one.
                    Func<string> next = () =>
                    {
                        try { var from = new System.Net.IPEndPoint(0, 0); return System.Text.Encoding.UTF8.GetString(fluentd.Receive(ref from)); }
                        catch (System.Net.Sockets.SocketException) { return null; }
                    };
                    // One frame runs before the logger settings are written and another after the
                    // logger component is added, before anything is logged.
                    StandInHost.RunFrames(1);
                    PlayerPrefs.SetString("LorrorenLogger.debug.FluentdHost", "127.0.0.1");
                    PlayerPrefs.SetInt("LorrorenLogger.debug.FluentdPort", ((System.Net.IPEndPoint)fluentd.Client.LocalEndPoint).Port);
                    PlayerPrefs.SetString("LorrorenLogger.debug.DeviceId", "test-device");
                    new GameObject("TopScene").AddComponent<Lorroren.Loggers.LoggerComponent>();
                    StandInHost.RunFrames(1);
                    Debug.Log("job line");
                    string datagram;
                    // Earlier datagrams are skipped until one contains job line; a null result
                    // means the timeout passed without it.
                    do datagram = next(); while (datagram != null && !datagram.Contains("job line"));
                    Assert.NotNull(datagram);
                    Assert.Contains("\"deviceName\":\"test-device\",\"entry\":{", datagram);
                    Assert.Contains("\"origin\":\"Unity\",\"level\":\"Debug\",\"tag\":\"Ralvizo\",\"message\":\"job line\",", datagram);

                    // An empty host turns the collector off. A new component is added, and every
                    // datagram received before the timeout must lack the silent line.
                    PlayerPrefs.SetString("LorrorenLogger.debug.FluentdHost", "");
                    new GameObject("TopScene").AddComponent<Lorroren.Loggers.LoggerComponent>();
                    StandInHost.RunFrames(1);
                    Debug.Log("silent line");
                    while ((datagram = next()) != null) Assert.DoesNotContain("silent line", datagram);
                }
            });
        }
    }
}
