using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Http;
using Lorroren.ResourceManager;
using Ralvizo.GameServer;
using SQLite4Unity3d;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (singletons, DefaultContainer, PlayerPrefs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvizo.Tests
{
    /// <summary>
    /// Base of the tests that run the game's code: an emptied device folder and a fresh player loop
    /// per test, and on demand the server stand-in that the client's host names are mapped to.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        // One device folder per test process, as on a phone: some of the game's paths are fixed at
        // their first use (ResourceEntryRepository.StoragePath), so each test empties that folder.
        static readonly string Device = Path.Combine(Path.GetTempPath(), "ralvizo-test-" + Environment.ProcessId);
        protected readonly string DataDir = Device;
        protected GameServerStandIn Server;

        protected GameTest()
        {
            Application.dataRoot = Device;
            StandInHost.Reset();
            FreshProcessState();
            if (Directory.Exists(Device)) Directory.Delete(Device, true);
            Directory.CreateDirectory(Device);
            PlayerPrefs.DeleteAll();
            // The repository creates its table only at the first open of the process.
            Directory.CreateDirectory(Path.GetDirectoryName(ResourceEntryRepository.StoragePath));
            using (var connection = new SQLiteConnection(ResourceEntryRepository.StoragePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true))
            {
                ResourceEntry.CreateTable(connection);
            }
        }

        // What a test leaves behind that a fresh app process would not have: operation schedulers
        // whose loops ran on objects StandInHost.Reset destroyed (on a phone they live as long as the
        // app), the retry popups TopScene registers, the open entry database, the cached user id and
        // the unit master caches.
        static void FreshProcessState()
        {
            foreach (var type in typeof(OperationScheduler<>).Assembly.GetTypes())
                if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(OperationScheduler<>))
                    type.BaseType.GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            RetryHelper.OnFirstError = new Lorroren.Signals.Signal<LorrorenHttpException.Reason, string>();
            RetryHelper.OnAbandonConnection = new Lorroren.Signals.Signal<RetryHelper.AbandonConnectionArg>();
            ResourceEntryRepository.Close();
            AppUtilty.ClearCacheUserId();
            foreach (var field in typeof(UnitDataCacheEntity).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
        }

        /// <summary>Starts the server stand-in on its own data folder and points the client's hosts at it.</summary>
        protected GameServerStandIn StartServer()
        {
            Server = new GameServerStandIn(Path.Combine(DataDir, "server")).Start();
            StandInHost.HostMap = Server.HostMapFor();
            return Server;
        }

        /// <summary>
        /// Runs the body on a foreground thread, as Unity's main thread is (the client's HTTP code
        /// defers work started on background threads, and test threads are background threads).
        /// </summary>
        protected static void OnMainThread(Action body)
        {
            ExceptionDispatchInfo failure = null;
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
            });
            thread.Start();
            thread.Join();
            failure?.Throw();
        }

        /// <summary>Runs frames until the condition holds, giving the thread pool a moment each frame.</summary>
        protected static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            return StandInHost.RunUntil(() => { Thread.Sleep(1); return condition(); }, maxFrames);
        }

        // An asset bundle load reads the entry database on the thread pool once it is started
        // (LoadAssetBundleOperationFull.Prepare), and the teardown closes that database: a test that
        // ends while a load is still preparing waits for it first. Without a resource config no load
        // can have started, and AssetBundleManager's type initializer would fail for good.
        static void WaitForAssetBundlesPreparing()
        {
            try
            {
                DefaultContainer.Resolve<IResourceConfig>();
            }
            catch (InvalidOperationException)
            {
                return;
            }
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            var known = (Dictionary<string, Dictionary<string, LoadAssetBundleOperation>>)typeof(AssetBundleManager).GetField("knownAssetBundles", flags).GetValue(null);
            if (known == null) return;
            var started = typeof(LoadAssetBundleOperationFull).GetField("downloadStarted", flags);
            var loads = known.Values.SelectMany(group => group.Values).OfType<LoadAssetBundleOperationFull>().ToList();
            SpinWait.SpinUntil(() => loads.All(load => load.State != OperationState.Active || load.IsDone() || (bool)started.GetValue(load)), 5000);
        }

        public virtual void Dispose()
        {
            WaitForAssetBundlesPreparing();
            StandInHost.Reset();
            StandInHost.HostMap = null;
            Server?.Dispose();
            FreshProcessState();
        }
    }
}
