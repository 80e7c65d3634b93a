using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Login;
using Lorroren.ResourceManager;
using Ralvizo.GameServer;
using Xunit;

namespace Ralvizo.Tests
{
    /// <summary>
    /// Base of the job tests: the configs bound as the first scene binds them, a session logged in
    /// through LoginAPI against the server stand-in, and the requests each served path received.
    /// </summary>
    public abstract class JobTest : GameTest
    {
        protected const int UserId = 77;
        readonly ConcurrentDictionary<string, GameRequest> requests = new ConcurrentDictionary<string, GameRequest>();

        /// <summary>Runs the body on the main thread after binding the configs and logging in.</summary>
        protected void Job(Action body)
        {
            OnMainThread(() =>
            {
                StartServer();
                AppConfig.Initilize();
                SingletonMonoBehaviour<ResourceEntryHelper>.Instance.Restore();
                AppUtilty.ClearCacheUserId();
                LoginInfo.Uuid = "uuid-" + UserId;
                Serve("/api/login/register", new AppLoginRes { succeeded = true, sessionId = "session-" + UserId, userId = UserId });
                bool loggedIn = false;
                // A plain request: LoginRequest.CreateDefaultLoginRequest needs device data the Unity stand-in lacks.
                LoginAPI.RequestLoginRegister<LoginRequest, AppLoginRes>(GlobalDefine.APIURL_LOGIN, () => new LoginRequest(), res => loggedIn = true, null);
                Wait(() => loggedIn);
                body();
            });
        }

        /// <summary>Answers POSTs to path with the given payload and keeps the last request.</summary>
        protected void Serve(string path, object answer)
        {
            Server.Answer(path, r => { requests[path] = r; return answer; });
        }

        /// <summary>The last request that reached path, or null.</summary>
        protected GameRequest Request(string path)
        {
            GameRequest r;
            return requests.TryGetValue(path, out r) ? r : null;
        }

        protected static void Wait(Func<bool> condition)
        {
            Assert.True(RunUntil(condition, 2000), "timed out");
        }

        /// <summary>Steps a coroutine of the game's to its end, running frames between steps.</summary>
        protected static void RunRoutine(IEnumerator routine)
        {
            Wait(() => !routine.MoveNext());
        }
    }
}
