/*
 * Pages through the coin-spent log from the purchase server and keeps fetched entries in memory.
 * Initialize is a coroutine that must finish before SpentEntries is used, because it creates the
 * entry list and reads the total count and sums. SpentEntries serves slices from memory. When a
 * slice comes near the end of what is loaded, it starts a background fetch for the next page,
 * keyed by the last entry's log id. Only one fetch runs at a time, and OnPreFetch is dispatched
 * once the loaded entries reach the highest index asked for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Http;
using Lorroren.Purchase.Server;
using Lorroren.Signals;
using UnityEngine;

namespace Ralvizo
{
    public class PurchaseSpentLogData
    {
        /// <summary>
        /// Page size sent as the request limit, both on the first load and on each later page.
        /// </summary>
        private int fetchCount;

        /// <summary>
        /// How many entries before the end of the loaded data a request may reach before the next
        /// page is fetched.
        /// </summary>
        private int preFetchMarginCount;

        private long lastLogId;

        private bool hasOlderLog;

        private List<PurchaseSpentLogRes.Log> fetchedEntries;

        /// <summary>
        /// Server-reported total, so Count can exceed the number of entries loaded so far.
        /// </summary>
        private int totalCountOfEntries;

        private bool preFetching;

        /// <summary>
        /// Highest entry count any caller has needed. Fetches keep chaining until enough entries
        /// are loaded to reach it.
        /// </summary>
        private int preFetchIndex;

        public Signal OnPreFetch = new Signal();

        public PurchaseSpentLogRes.Total Total
        {
            get;
            private set;
        }

        public int Count => totalCountOfEntries;

        public PurchaseSpentLogData(int fetchCount, int preFetchMarginCount)
        {
            this.fetchCount = fetchCount;
            this.preFetchMarginCount = preFetchMarginCount;
        }

        public IEnumerator Initialize()
        {
            // Acts as a latch: the loop below yields frames until the response callback drops it
            // to zero.
            int apiCount = 1;
            PurchaseLogReq req = new PurchaseLogReq
            {
                limit = fetchCount
            };
            PurchaseAPI.SpentLog(req, delegate (PurchaseSpentLogRes res)
            {
                fetchedEntries = new List<PurchaseSpentLogRes.Log>(res.log);
                hasOlderLog = res.stat.hasNext;
                totalCountOfEntries = res.stat.count;
                Total = res.total;
                apiCount--;
            });
            while (apiCount > 0)
            {
                yield return null;
            }
        }

        public PurchaseSpentLogRes.Log[] SpentEntries(int startIndex, int count)
        {
            // Example with margin 5 and 20 entries loaded: asking from index 15 triggers a fetch,
            // while asking from index 14 does not.
            if (fetchedEntries.Count <= startIndex + preFetchMarginCount)
            {
                preFetch(fetchedEntries.Count);
            }
            int num = startIndex + count;
            // A slice is returned when it fits in memory or when no fetch is pending. Example: 20
            // loaded, start 15, count 10 gives 5 entries. Start 25 clamps to an empty array.
            if (num <= fetchedEntries.Count || !preFetching)
            {
                int num2 = Math.Max(0, Math.Min(fetchedEntries.Count - startIndex, count));
                PurchaseSpentLogRes.Log[] array = new PurchaseSpentLogRes.Log[num2];
                if (0 < num2)
                {
                    fetchedEntries.CopyTo(startIndex, array, 0, num2);
                }
                return array;
            }
            if (!preFetching)
            {
                return new PurchaseSpentLogRes.Log[0];
            }
            // A null result means the range runs past the loaded entries while a fetch is pending.
            // Callers should wait for OnPreFetch and ask again.
            return null;
        }

        private void preFetch(int logEntryIndex)
        {
            // Uses max so a smaller later request cannot lower the target of a chain that is
            // already running.
            preFetchIndex = Math.Max(preFetchIndex, logEntryIndex);
            // Runs nothing when a fetch is already in flight or the server reported no older
            // entries. In the first case the raised preFetchIndex is picked up when that fetch
            // returns.
            if (!preFetching && hasOlderLog)
            {
                preFetching = true;
                PurchaseLogReq req = new PurchaseLogReq
                {
                    limit = fetchCount,
                    lastLogId = fetchedEntries[fetchedEntries.Count - 1].coinSpentLogId
                };
                PurchaseAPI.SpentLog(req, delegate (PurchaseSpentLogRes res)
                {
                    fetchedEntries.AddRange(res.log);
                    hasOlderLog = res.stat.hasNext;
                    preFetching = false;
                    // If the new page still does not reach the wanted index, another fetch starts
                    // at once. Listeners are only told when the chain ends.
                    if (fetchedEntries.Count < preFetchIndex)
                    {
                        preFetch(preFetchIndex);
                    }
                    else
                    {
                        OnPreFetch.Dispatch();
                    }
                });
            }
        }
    }
}
