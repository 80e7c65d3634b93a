/*
 * Static cache of the user identifiers that lets only one fetch run at a time. Fetch returns a
 * shared, scheduled FetchUuidOperation, or an empty operation once values are held. That
 * operation's callbacks either store the filtered UUID, TTID and install identifier, or record the
 * error. Either way they clear the pending operation, so a Fetch made after an error starts again.
 */
using System;
using System.Collections;
using UnityEngine;
using Lorroren.Coroutines;
using Lorroren.Common;

namespace Lorroren.NativeInterfaces
{
	public static class DaldatraIdentifierManager
	{
		private static bool fetched = false;
		private static string uuid = string.Empty;
		private static string ttid = string.Empty;
		private static string iid = string.Empty;
		private static DaldatraIdentifierFetchErrorInfo errorInfo;
		private static IOperation fetchOperation;
		
		public static IEnumerator Fetch ()
		{
			// Once a fetch succeeds, the values stay for the rest of the process. An error leaves
			// fetched false, so a later call retries.
			if (fetched) {
				return EmptyOperation.Default;
			}
			// Callers that arrive while a fetch is pending share the same operation. errorInfo is
			// cleared only when a new operation starts, so HasError stays true until then.
			if (fetchOperation == null) {
				fetchOperation = createOperation ();
				errorInfo = null;
			}
			return fetchOperation;
		}

		/// <summary>
		/// Becomes true when the fetch ends either way. If it is false, the getters below only log
		/// a warning and still return the current values, which start as empty strings.
		/// </summary>
		public static bool HasValue {
			get {
				return fetched || errorInfo != null;
			}
		}
		
		public static bool Fetched {
			get { return fetched; }
		} 

		public static bool HasError {
			get {
				return errorInfo != null;
			}
		}

		public static string UUID {
			get {
				if (!HasValue) {
					Debug.LogWarning ("[DaldatraIdentifierManager] UUID has not been fetched yet");
				}
				return uuid;
			}
		}

		public static string TTID {
			get {
				if (!HasValue) {
					Debug.LogWarning ("[DaldatraIdentifierManager] TTID has not been fetched yet");
				}
				return ttid;
			}
		}

		public static string IID {
			get {
				if (!HasValue) {
					Debug.LogWarning ("[DaldatraIdentifierManager] IID has not been fetched yet");
				}
				return iid;
			}
		}
		
		public static DaldatraIdentifierFetchErrorInfo ErrorInfo {
			get {
				return errorInfo;
			}
		}
		
		private static IOperation createOperation ()
		{
			var operation = new FetchUuidOperation ();
			// On success the raw values pass through the config's filters before they are stored.
			// After that, fetched makes Fetch return at once, so the cleared operation is never
			// rebuilt.
			operation.OnFinish = (uuid, ttid) => {
				fetched = true;
				var config = DefaultContainer.Resolve<IDaldatraIdentifierConfig> ();
				DaldatraIdentifierManager.uuid = config.FilterUUID (uuid);
				DaldatraIdentifierManager.ttid = config.FilterTTID (ttid);
				iid = config.FilterIID (fetchIID ());
				fetchOperation = null;
			};
			operation.OnError = errorInfo => {
				DaldatraIdentifierManager.errorInfo = errorInfo;
				fetchOperation = null;
			};
			OperationScheduler<DefaultOperationScheduler>.Enqueue(operation);
			return operation;
		}
		
		private static string fetchIID ()
		{
			// The install identifier is a new GUID on first use and is saved in PlayerPrefs, so
			// later launches reuse it for as long as that key holds a value.
			var iid = PlayerPrefs.GetString ("Lorroren.Login.InstallIdentifier");
			if (string.IsNullOrEmpty (iid)) {
				iid = System.Guid.NewGuid ().ToString ();
				PlayerPrefs.SetString ("Lorroren.Login.InstallIdentifier", iid);
			}
			return iid;
		}
	}
}
