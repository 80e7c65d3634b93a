/*
 * Tests framework pieces that the boot relies on, each test standing alone: the dependency
 * container, singleton components, the operation schedulers, the MessagePack HTTP API with its
 * retry helper, body encryption, the catalogue translator T, an LRU cache and the loading fade.
 * Tests that need the game's bindings call TestBoot.Configure first. Dispose resets the localize
 * config, runs the base teardown and then runs the bindings again, so a later test starts with
 * AppConfig's bindings in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Crypto;
using Lorroren.Http;
using Lorroren.Localize;
using Lorroren.Purchase.Native.Android;
using Lorroren.ResourceManager;
using LRUCache;
using UnityEngine;
using Xunit;

namespace Ralvizo.Tests
{
    /// <summary>
    /// The game's bindings: AppConfig's static constructor, as at boot.
    /// </summary>
    static class TestBoot
    {
        /// <summary>
        /// RunClassConstructor runs a static constructor only if it has not yet run in this
        /// process, so calls after the first do nothing more.
        /// </summary>
        public static void Configure()
        {
            RuntimeHelpers.RunClassConstructor(typeof(AppConfig).TypeHandle);
        }
    }

    // Framework pieces on the boot path: container, singletons, operations, the HTTP protocol, T, LRU cache.
    public class FrameworkRuleTests : GameTest
    {
        interface IProbe { }
        class Probe : IProbe { }
        public class PingReq : TelvonexReqBase { public int n; public string text; }
        public class PingRes { public int sum; public string echo; }

        /// <summary>
        /// The localize config is reset first because the translation test installs a catalogue
        /// read from files; the bindings are run again after the base teardown.
        /// </summary>
        public override void Dispose()
        {
            LocalizeConfigManager.SetConfig(new LocalizeConfig());
            base.Dispose();
            TestBoot.Configure();
        }

        [Fact]
        public void ContainerResolvesWhatAppConfigBindsAndRefusesTheRest()
        {
            TestBoot.Configure();
            Assert.IsType<ConnectionConfig>(DefaultContainer.Resolve<IConnectionConfig>());
            Assert.IsAssignableFrom<IAppExtensionResourceConfig>(DefaultContainer.Resolve<IResourceConfig>());
            Assert.IsType<CryptoConfig>(DefaultContainer.Resolve<ICryptoConfig>());
            // An interface with no binding throws InvalidOperationException rather than resolving
            // to null.
            Assert.Throws<InvalidOperationException>(() => DefaultContainer.Resolve<IProbe>());
            IProbe first = new Probe(), second = new Probe();
            DefaultContainer.Bind(first);
            // Binding a second instance of the same interface replaces the first: the last one
            // bound is resolved.
            DefaultContainer.Bind(second);
            Assert.Same(second, DefaultContainer.Resolve<IProbe>());
        }

        [Fact]
        public void SingletonsAreFoundOnceAndMadeAgainAfterTheirObjectIsDestroyed()
        {
            // A component already in the scene is the one Instance returns; once it is destroyed,
            // Instance makes a new one and keeps returning that.
            var placed = new GameObject("Placed").AddComponent<LocalDBManager>();
            Assert.Same(placed, SingletonMonoBehaviour<LocalDBManager>.Instance);
            UnityEngine.Object.DestroyImmediate(placed.gameObject);
            var made = SingletonMonoBehaviour<LocalDBManager>.Instance;
            Assert.True(made != null && made != placed);
            Assert.Same(made, SingletonMonoBehaviour<LocalDBManager>.Instance);

            // The purchase receivers live under the persistent root object.
            var receiver = SingletonGameObjectComponent<NativeSetupReceiver>.Instance;
            // Instance and GetInstance give the same component, and after it is destroyed Instance
            // gives a new one rather than null.
            Assert.Same(LorrorenRootObject.Instance().transform, receiver.transform.parent);
            Assert.Same(receiver, SingletonGameObjectComponent<NativeSetupReceiver>.GetInstance());
            UnityEngine.Object.DestroyImmediate(receiver.gameObject);
            Assert.True(SingletonGameObjectComponent<NativeSetupReceiver>.Instance != null);
        }

        /// <summary>
        /// With the default Left = 2 it succeeds on its second update; with Fail it throws on its
        /// first; Left = 1000 keeps it running. Updates counts the scheduler's calls to update.
        /// </summary>
        class Steps : BasicOperation
        {
            public int Left = 2, Updates;
            public bool Fail;
            protected override void update()
            {
                Updates++;
                if (Fail) throw new InvalidDataException("broken");
                if (--Left == 0) Succeed();
            }
        }

        [Fact]
        public void OperationsRunToTheirEndAndTheConnectionLimitHoldsTheRestBack()
        {
            TestBoot.Configure();
            OnMainThread(() =>
            {
                Steps ok = new Steps(), failing = new Steps { Fail = true }, cancelled = new Steps { Left = 1000 };
                foreach (var op in new[] { ok, failing, cancelled }) OperationScheduler<DefaultOperationScheduler>.Enqueue(op);
                // Trace: ok updates with Left 2 to 1, then 1 to 0 and succeeds, so 2 updates;
                // failing throws on its first update and ends with the exception as Error.
                RunUntil(() => ok.IsDone() && failing.IsDone(), 10);
                Assert.True(ok.IsSucceeded && ok.State == OperationState.Done && ok.Updates == 2);
                Assert.True(failing.HasError && !failing.IsSucceeded && failing.Error is InvalidDataException && failing.Updates == 1);
                cancelled.Cancel();
                int updates = cancelled.Updates;
                // The condition never holds, so this just runs the scheduler for the whole bound;
                // a cancelled operation gets no more updates in that time.
                RunUntil(() => false, 3);
                Assert.True(cancelled.IsCancelled && cancelled.Updates == updates && cancelled.State == OperationState.Done);

                // ConnectionConfig allows 5 connections at once; the sixth waits for a free place.
                var held = new List<Steps>();
                // Six operations that would run for 1000 updates are enqueued on the connection
                // scheduler.
                for (int i = 0; i < 6; i++) { held.Add(new Steps { Left = 1000 }); OperationScheduler<ConnectionOperationScheduler>.Enqueue(held[i]); }
                RunUntil(() => false, 3);
                Assert.Equal(OperationState.Waiting, held[5].State);
                Assert.Equal(0, held[5].Updates);
                // Cancelling one of the five active operations frees a place, so the sixth becomes
                // Active.
                held[0].Cancel();
                RunUntil(() => held[5].State == OperationState.Active, 3);
                Assert.Equal(OperationState.Active, held[5].State);
                // Every held operation is cancelled before the test ends, the waiting ones
                // included.
                held.ForEach(op => op.Cancel());
            });
        }

        [Fact]
        public void TelvonexPostsRoundTripAndReportErrors()
        {
            TestBoot.Configure();
            // The user's uuid is static state; it is saved here and restored in finally.
            string uuid = TelvonexUserInfo.Uuid;
            TelvonexUserInfo.Uuid = "uuid-1";
            GameServer.GameRequest seen = null;
            int calls = 0;
            // ping_error answers a container with a payload and an error list; ping_flaky fails on
            // its first call and answers sum 9 after that; /api/none has no route at all.
            StartServer()
                .Answer("/api/ping", r => { seen = r; var q = r.PayloadAs<PingReq>(); return new PingRes { sum = q.n + 1, echo = q.text }; })
                .Answer("/api/ping_error", r => new TelvonexResContainer<PingRes> { payload = new PingRes { sum = -1 }, errors = new[] { new TelvonexResError { code = 2001, domain = "app_version_check", reason = "old" } } })
                .Answer("/api/ping_flaky", r => { if (++calls == 1) throw new IOException("down"); return new PingRes { sum = 9 }; });
            var log = new List<string>();
            Action<LorrorenHttpException.Reason, string> firstError = (reason, message) => log.Add("first " + reason);
            Action<RetryHelper.AbandonConnectionArg> abandoned = arg => log.Add("abandon " + arg.Reason);
            // The helper is uninstalled before installing, and again in finally, so its state does
            // not carry into or out of this test.
            RetryHelper.Uninstall();
            RetryHelper.Install();
            RetryHelper.OnFirstError.AddListener(firstError);
            RetryHelper.OnAbandonConnection.AddListener(abandoned);
            try
            {
                OnMainThread(() =>
                {
                    // Every outcome adds one log line: success "path ok sum echo", the error
                    // callback's line, or "path cancel".
                    Func<string, Action<TelvonexResError, PingRes>, Connection> post = (path, onError) => TelvonexMsgPackDataAPI.Post<PingReq, PingRes>(
                        GlobalDefine.GetApiUrl(path), new PingReq { n = 41, text = "日本語" }, res => log.Add(path + " ok " + res.sum + " " + res.echo), onError, () => log.Add(path + " cancel"));
                    post("/api/ping", null);
                    post("/api/ping_error", (error, res) => log.Add("error " + error.code + " " + error.domain + " " + res.sum));
                    post("/api/none", null);
                    // Four lines: the ping answer, the error line, and for /api/none both the
                    // abandon line and its cancel.
                    Assert.True(RunUntil(() => log.Count == 4, 300));
                    // The flaky post's first failure fires OnFirstError and suspends the
                    // connection instead of abandoning it; ResumeSuspendedConnections retries it,
                    // and the answer has no echo, so its line ends in "ok 9 " with a trailing
                    // space.
                    post("/api/ping_flaky", null);
                    Assert.True(RunUntil(() => log.Count == 5, 300));
                    Assert.True(RetryHelper.HasSuspendedConnection);
                    RetryHelper.ResumeSuspendedConnections();
                    Assert.True(RunUntil(() => log.Count == 6, 300));
                });
            }
            finally
            {
                RetryHelper.OnFirstError.RemoveListener(firstError);
                RetryHelper.OnAbandonConnection.RemoveListener(abandoned);
                RetryHelper.Uninstall();
                TelvonexUserInfo.Uuid = uuid;
            }
            // The uuid set on TelvonexUserInfo reaches the server as the request's Uuid.
            Assert.Equal("uuid-1", seen.Uuid);
            // The first three posts run side by side; the unanswered one (404) is abandoned, which cancels it.
            Assert.Equal(new[] { "/api/none cancel", "/api/ping ok 42 日本語", "abandon ClientError", "error 2001 app_version_check -1" }, log.GetRange(0, 4).OrderBy(x => x, StringComparer.Ordinal));
            Assert.Equal(new[] { "first ServerError", "/api/ping_flaky ok 9 " }, log.GetRange(4, 2));
        }

        [Fact]
        public void BodiesOnlyOpenWithTheKeyTheyWereSealedWith()
        {
            TestBoot.Configure();
            var plain = Encoding.UTF8.GetBytes("{\"payload\":1}");
            var key = DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey();
            var sealedOnce = BasicCrypto.Encrypt(key, plain);
            // Sealing the same bytes twice gives different output, yet each output opens back to
            // the plain text.
            Assert.NotEqual(sealedOnce, BasicCrypto.Encrypt(key, plain));
            Assert.Equal(plain, BasicCrypto.Decrypt(key, sealedOnce));
            byte[] opened = null;
            // With a wrong key, Decrypt may either throw or return other bytes; on a throw opened
            // stays null, and the check below passes either way.
            try { opened = BasicCrypto.Decrypt(key + "x", sealedOnce); } catch (CryptographicException) { }
            Assert.NotEqual(plain, opened);
            // Eight bytes that were never sealed make Decrypt throw.
            Assert.Throws<CryptographicException>(() => BasicCrypto.Decrypt(key, new byte[8]));
        }

        [Fact]
        public void TranslatesFromTheCatalogueAndFallsBackToTheKey()
        {
            var dir = Path.Combine(FileManagerPath(), "locales", "ja");
            Directory.CreateDirectory(dir);
            // The catalogue holds a plain pair, a msgstr split over quoted continuation lines, and
            // an entry whose msgstr is empty.
            File.WriteAllLines(Path.Combine(dir, "messages.po"), new[]
            {
                "# comment", "msgid \"閉じる\"", "msgstr \"Close\"", "", "msgid \"{0}個\"", "msgstr \"\"", "\"{0} \"", "\"pieces\"", "", "msgid \"empty\"", "msgstr \"\"",
            });
            LocalizeConfigManager.SetConfig(new LocalizeConfig());
            Assert.Equal("Close", T.Get().GetString("閉じる"));
            // The continuation lines join to "{0} pieces", which is then formatted with 3.
            Assert.Equal("3 pieces", T.Get().GetString("{0}個", 3));
            // An empty msgstr falls back to the key, as does a key missing from the catalogue.
            Assert.Equal("empty", T.Get().GetString("empty"));
            Assert.Equal("了解", T.Get().GetString("了解"));
        }

        [Fact]
        public void LruCacheDropsTheLeastRecentlyUsed()
        {
            var cache = new LRUCache<string, int>(2);
            cache.add("a", 1);
            cache.add("b", 2);
            // Reading "a" makes it the most recent, so adding "c" evicts "b".
            Assert.Equal(1, cache.get("a"));
            cache.add("c", 3);
            Assert.False(cache.exists("b"));
            // Trace: after "c" the order is a, c; re-adding "a" updates its value and makes it
            // newest (c, a); adding "d" then evicts "c".
            cache.add("a", 10);
            cache.add("d", 4);
            Assert.Equal((false, true, true), (cache.exists("c"), cache.exists("a"), cache.exists("d")));
            Assert.Equal(10, cache.get("a"));
            Assert.Throws<KeyNotFoundException>(() => cache.get("b"));
        }

        [Fact]
        public void ALoadingFadeShownWhileItFadesOutFadesInAgain()
        {
            // The loading effect of a scene change: shown, hidden, and shown again before the fade-out ends.
            var effect = new GameObject("FullScreenLoadingBase").AddComponent<LoadingEffectFadeAndTipsSimple>();
            // The tweens are put into the effect's private fields by reflection, disabled at first
            // and shortened to 0.1 seconds.
            foreach (var (field, tween) in new (string, uTools.uTweenAlpha)[] { ("showTween", effect.gameObject.AddComponent<TweenCommonFadeIn>()), ("hideTween", effect.gameObject.AddComponent<TweenCommonFadeOut>()) })
            {
                tween.enabled = false;
                tween.duration = 0.1f;
                typeof(LoadingEffectFadeAndTipsSimple).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(effect, tween);
            }
            bool shown = false, hidden = false;
            effect.Show(_ => shown = true);
            Assert.True(StandInHost.RunUntil(() => shown, 30));
            shown = false;
            effect.Hide(() => hidden = true);
            // After one frame the fade-out is still running; the Show that follows completes, the
            // hide callback has also run, and the object stays active.
            StandInHost.RunFrames(1);
            effect.Show(_ => shown = true);
            Assert.True(StandInHost.RunUntil(() => shown, 30));
            Assert.True(hidden && effect.gameObject.activeSelf);
        }

        static string FileManagerPath()
        {
            // The persistent data root, under which the test writes its locales folder.
            return Lorroren.FileManager.FileManager.GetPersistentDataPath("");
        }
    }
}
