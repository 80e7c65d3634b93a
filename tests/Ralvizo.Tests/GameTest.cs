using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Ralvizo.GameServer;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (singletons, DefaultContainer, PlayerPrefs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvizo.Tests
{
    /// <summary>
    /// Base of the tests that run the game's code: a fresh data folder and player loop per test,
    /// and on demand the server stand-in that the client's host names are mapped to.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir;
        protected GameServerStandIn Server;

        protected GameTest()
        {
            StandInHost.Reset();
            DataDir = Path.Combine(Path.GetTempPath(), "ralvizo-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            Application.dataRoot = DataDir;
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

        public virtual void Dispose()
        {
            StandInHost.Reset();
            StandInHost.HostMap = null;
            Server?.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
