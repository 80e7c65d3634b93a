/*
 * Caches the coin-gain purchase log from PurchaseAPI.GainLog in pages of fetchCount entries,
 * fetching older batches ahead of time as the caller pages forward. Initialize must complete
 * before GetEntries is called, because it creates the list and records the server's total count
 * and coin totals. GetEntries returns cached slices, starts a background fetch when the requested
 * start is within preFetchMarginCount of the end of the cache, and returns null while that fetch
 * is still needed. OnPreFetch is dispatched once the cache covers the furthest index requested, so
 * callers can retry.
 */
using System;
using System.Collections.Generic;
using Lorroren.Signals;
using Lorroren.Purchase.Server;

namespace Ralvizo
{
	public class PurchaseGetLogData
	{
		/// <summary>
		/// Dispatched after a background fetch once the cache reaches preFetchIndex.
		/// </summary>
		public Signal OnPreFetch = new Signal();

		private int fetchCount;
		private int preFetchMarginCount;
		/// <summary>
		/// Not read in the code shown; background fetches take the last log id from the last cached
		/// entry instead.
		/// </summary>
		private long lastLogId;
		private bool hasOlderLog;
		private List<PurchaseGainLogRes.Log> fetchedEntries;
		private int totalCountOfEntries;

		private bool preFetching;
		/// <summary>
		/// The highest cache size any GetEntries call has asked for; chained fetches continue until
		/// the cache reaches it.
		/// </summary>
		private int preFetchIndex;

		public PurchaseGainLogRes.Total Total { get; private set; }

		public PurchaseGetLogData(int fetchCount,int preFetchMarginCount) {
			this.fetchCount = fetchCount;
			this.preFetchMarginCount = preFetchMarginCount;
		}

		/// <summary>
		/// Coroutine that issues the first request and yields one frame at a time until its
		/// callback has run.
		/// </summary>
		public System.Collections.IEnumerator Initialize ()
		{
			int apiCount = 1;

			var req = new PurchaseLogReq {
				limit = this.fetchCount,
			};
			PurchaseAPI.GainLog(req, res => {
				this.fetchedEntries = new List<PurchaseGainLogRes.Log>(res.log);
				this.hasOlderLog = res.stat.hasNext;
				// Total entry count reported by the server, which Count returns; it can be larger
				// than the number of entries cached so far.
				this.totalCountOfEntries = res.stat.count;

				this.Total = res.total;

				--apiCount;
			});

			// APIをすべて待つ
			while (0 < apiCount)
			{
				yield return null;
			}
		}

		public int Count
		{ 
			get
			{
				return this.totalCountOfEntries;
			}
		}

		public PurchaseGainLogRes.Log[] GetEntries(int startIndex, int count)
		{
			// Example with fetchCount 30 and margin 10: after 30 entries are cached, a request
			// starting at 20 gives 30 <= 30, so a fetch of the next 30 starts.
			if (this.fetchedEntries.Count <= startIndex + this.preFetchMarginCount)
			{
				this.preFetch(this.fetchedEntries.Count);
			}

			var endIndex = startIndex + count;
			// If the range is fully cached, or no fetch is running, the overlap with the cache is
			// returned (possibly empty); otherwise null tells the caller to wait for OnPreFetch.
			if (endIndex <= this.fetchedEntries.Count || !this.preFetching)
			{
				// Clamps to the cache: with 45 cached, start 40 and count 10 give 5 entries, and
				// start 50 gives max(0, -5) = 0, an empty array.
				var actualCount = Math.Max(0, Math.Min(this.fetchedEntries.Count - startIndex, count));
				var entries = new PurchaseGainLogRes.Log[actualCount];
				if (0 < actualCount)
				{
					this.fetchedEntries.CopyTo(startIndex, entries, 0, actualCount);
				}

				return entries;
			}
			else
			{
				if (this.preFetching)
				{
					return null;
				}
				else
				{
					return new PurchaseGainLogRes.Log[0];
				}
			}
		}

		private void preFetch(int logEntryIndex)
		{
			// The index is recorded even when the method returns early, so a fetch that is already
			// running picks it up when it completes.
			this.preFetchIndex = Math.Max(this.preFetchIndex, logEntryIndex);

			if (this.preFetching || !this.hasOlderLog)
			{
				return;
			}

			this.preFetching = true;

			// Pages backwards from the coinGainLogId of the last cached entry, asking for
			// fetchCount entries at a time.
			var req = new PurchaseLogReq {
				limit = this.fetchCount,
				lastLogId = this.fetchedEntries[this.fetchedEntries.Count - 1].coinGainLogId,
			};
			PurchaseAPI.GainLog(req, res => {
				this.fetchedEntries.AddRange(res.log);
				this.hasOlderLog = res.stat.hasNext;

				this.preFetching = false;
				// If the cache is still shorter than the furthest requested index, another fetch
				// is chained before listeners are told.
				if (this.fetchedEntries.Count < this.preFetchIndex)
				{
					this.preFetch(this.preFetchIndex);
				}
				else
				{
					this.OnPreFetch.Dispatch();
				}
			});
		}
	}
}
