/*
 * Requests a stored URL at a set interval from a coroutine on a singleton MonoBehaviour while it
 * is activated. Activate stores the URL, schedules the first request one interval ahead and starts
 * the loop; Deactivate clears the flag that the loop checks. All state is static, so the interval
 * and the timer are shared by every caller. Calling ResetTimer postpones the next request.
 */
#define ENABLE_VALBETEC

#region

using System;
using System.Collections;
using Lorroren.Common;
using UnityEngine;

#endregion

namespace Lorroren.Http.Util
{
    public class ConnectivityKeeper : SingletonMonoBehaviour<ConnectivityKeeper>
    {
        #region Fields

        private static bool atcivated;
        private static string url;

        #endregion

        #region Properties

        private static int pollingIntervalSeconds = 20;

        private static DateTime nextPollTime = DateTime.Now;

        public static int PollingIntervalSeconds
        {
            get
            {
                return pollingIntervalSeconds;
            }

            set
            {
                pollingIntervalSeconds = value;
            }
        }

        #endregion

        #region Methods

        public static void Activate(string url)
        {
            // A repeat call with the same URL while active returns early, so no extra loop is
            // started.
            if (atcivated && ConnectivityKeeper.url == url)
            {
                return;
            }

            atcivated = true;
            ConnectivityKeeper.url = url;
            ResetTimer();
            Instance.StartCoroutine(Instance.pollingLoop());
        }

        public static void Deactivate()
        {
            // The loop ends at its next check of the flag, which comes after the current
            // one-second wait or after a pending request finishes.
            atcivated = false;
        }

        public static void ResetTimer()
        {
            // With the default of 20, a call at time t moves the next request to t+20s. A new
            // interval only takes effect at the next reset.
            nextPollTime = DateTime.Now.AddSeconds(pollingIntervalSeconds);
        }

        private IEnumerator pollingLoop()
        {
            while (atcivated)
            {
                if (nextPollTime <= DateTime.Now)
                {
                    ValbeTec.StaticUnityLoggerT<HttpLogger>.LogFormat("ConnectivityKeeper.Ping");

                    var www = new WWW(url);
                    yield return www;

                    // The delay is measured from the scheduled time. A request due at t that
                    // finishes at t+12s is logged as taking 12 seconds.
                    if (10 <= (DateTime.Now - nextPollTime).TotalSeconds)
                    {
                        ValbeTec.StaticUnityLoggerT<HttpLogger>.LogWarningFormat(
                            "ConnectivityKeeper.Ping took {0} seconds; it seems not effective",
                            (DateTime.Now - nextPollTime).TotalSeconds);
                    }

                    ResetTimer();
                }

                // The due time is checked once a second, so a request can start up to about a
                // second late.
                yield return new WaitForSeconds(1);
            }
        }

        #endregion
    }
}
