/*
 * Keeps a table of pending one-shot callbacks keyed by freshly generated GUID strings and routes
 * each reply message to the matching handler. Callers register a success handler and an error
 * handler, get back the GUID, and hand it to the native side. When a reply comes in, callback()
 * reads it through AtlasData as indexed fields: the GUID, then the type, then the payload. The
 * single instance is created lazily on a GameObject kept across scene loads. Once a GUID is found,
 * its entry is dropped after handling, whichever branch ran.
 */
using UnityEngine;
using System;
using ValbeTec;
using Lorroren.JalsatoAtlas;
using System.Collections.Generic;

namespace AtlasNS
{
	/* The Plugin internally calls AtlasCallbacker.callback(unityMessage) whenever calls from Unity complete. */
	public class AtlasCallbacker : MonoBehaviour
	{
		/// <summary>
		/// Expected values of the second message field; any other value is only logged, and the
		/// entry is still removed.
		/// </summary>
		public const string MESSAGE_TYPE_SUCCESS = "success";
		public const string MESSAGE_TYPE_ERROR = "error";
		
		private static AtlasCallbacker _instance;
		public static AtlasCallbacker Instance
		{
			get
			{
				// Lazy creation on first access; DontDestroyOnLoad keeps the object, and with it
				// the pending table, alive across scene changes.
				if (_instance == null)
				{
					GameObject atlasCb = new GameObject("AtlasCallbacker");
					DontDestroyOnLoad(atlasCb);
					_instance = atlasCb.AddComponent<AtlasCallbacker>();
					
					if(Debug.isDebugBuild)
					{
						StaticUnityLoggerT<JalsatoAtlasLogger>.Log("AtlasCallbacker created");
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Maps each GUID returned by registerCallback to its handlers; an entry stays here until a
		/// message with its GUID is handled.
		/// </summary>
		private Dictionary<string, CallbackPair> _callbacks = new Dictionary<string, CallbackPair> ();
	
		/// <summary>
		/// The name is used only in debug log lines; lookup always goes by GUID.
		/// </summary>
		internal struct CallbackPair
		{
			public string name;
			public Action<string> onSuccess;
			public Action<string, string> onError;

			public CallbackPair(string callbackName, Action<string> success, Action<string,string> error)
			{
				this.name = callbackName;
				this.onSuccess = success;
				this.onError = error;
			}
		}

		public string registerCallback(string name, Action<string> onSuccess, Action<string,string> onError)
		{
			// A new GUID per call means Add never hits a duplicate key, even when two
			// registrations share the same name.
			string guid = Guid.NewGuid().ToString();
			this._callbacks.Add(guid, new CallbackPair(name, onSuccess, onError));

			if (Debug.isDebugBuild) {
				StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Atlas registered callback with guid=" + guid + ",name=" + name);
			}
			
			return guid;
		}

		/// <summary>
		/// Expected fields: [0] GUID, [1] type, [2] success payload or error code, [3] optional
		/// error message.
		/// </summary>
		public void callback(string unityMessage)
		{
			AtlasData dat = new AtlasData (unityMessage);
			// With fewer than two fields there is no GUID and type to act on, so the table is left
			// unchanged.
			if (dat.Length < 2) {
				if(Debug.isDebugBuild)
				{
					StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Invalid Atlas callback message.");
				}
				return;
			}

			string guid = dat [0];
			// An unknown GUID, such as a second reply for an entry already removed, is ignored.
			if (!this._callbacks.ContainsKey(guid))
			{
				if(Debug.isDebugBuild)
				{
					StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Callback with guid=" + guid + " not found.");
				}
				return;
			}

			CallbackPair cb = this._callbacks[guid];
			string type = dat[1];
			
			if(type == MESSAGE_TYPE_SUCCESS)
			{
				if(cb.onSuccess == null)
				{
					if(Debug.isDebugBuild)
					{
						StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Atlas onSuccess callback not specified for guid=" + guid);
					}
				}
				else
				{
					// The payload is optional; ["g","success"] calls onSuccess with an empty
					// string.
					string arg = (dat.Length >= 3) ? dat[2] : string.Empty;
					if(Debug.isDebugBuild)
					{
						StaticUnityLoggerT<JalsatoAtlasLogger>.Log ("Atlas callback " + cb.name + " success: " + arg);
					}
					cb.onSuccess.Invoke(arg);
				}
			}
			else if(type == MESSAGE_TYPE_ERROR)
			{
				if(cb.onError == null)
				{
					if(Debug.isDebugBuild)
					{
						StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Atlas onError callback not specified for guid=" + guid);
					}
				}
				else if(dat.Length < 3)
				{
					if(Debug.isDebugBuild)
					{
						StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Invalid Atlas error callback message.");
					}
				}
				else
				{
					string errorCode = dat[2];
					// ["g","error","E1"] calls onError("E1", "").
					string message = (dat.Length >= 4) ? dat[3] : string.Empty;
					if(Debug.isDebugBuild)
					{
						StaticUnityLoggerT<JalsatoAtlasLogger>.Log ("Atlas callback " + cb.name + " failed: " + errorCode + " " + message);
					}
					cb.onError.Invoke(errorCode, message);
				}
			}
			else
			{
				if(Debug.isDebugBuild)
				{
					StaticUnityLoggerT<JalsatoAtlasLogger>.Log ("Unknown callback type " + type);
				}
			}

			// Reached after every branch for a known GUID, including a missing handler or an
			// unknown type, so each registration fires at most once.
			this._callbacks.Remove(guid);
			if(Debug.isDebugBuild)
			{
				StaticUnityLoggerT<JalsatoAtlasLogger>.Log("Callback with guid=" + guid + " removed from callback table");
			}
		}
	}
}
