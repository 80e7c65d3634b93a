/*
 * Static bridge from C# to a Java plugin class on Android. Each call creates an AndroidJavaClass
 * for the plugin, invokes a static method on it and disposes the class again. The asynchronous
 * operations first register handlers with AtlasCallbacker and then pass the returned GUID to Java,
 * so the reply can be matched through AtlasCallbacker.callback. Values that Java returns are
 * copied into plain C# objects such as DeviceInfo.
 */
using System;
using UnityEngine;

namespace AtlasNS 
{
	internal class AtlasImpl
	{
		private const string ATLAS_PLUGIN_CLASS = "net.jalsato.atlas.unity.AtlasUnityPlugin";

		public static void initialize(string appId, string consumerSecret, string store)
		{
			// Gets the current Android activity from Unity's player class and passes it as the
			// first argument to the Java initialize method.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					callStaticVoidMethod ("initialize", activity, appId, consumerSecret, store);
				}
			}
		}
		
		public static bool isInitialized()
		{
			return callStaticMethod<bool>(false, "isInitialized");
		}
		
		public static void setBaseUrl(string baseUrl)
		{
			callStaticVoidMethod ("setBaseUrl", baseUrl);
		}
		
		public static DeviceInfo getDeviceInfo()
		{
			using(AndroidJavaObject returnValue = callStaticMethod<AndroidJavaObject>(null, "getDeviceInfo"))
			{
				// A null Java result falls through to the fallback DeviceInfo below: empty
				// strings, store "google", not compromised.
				if(returnValue != null)
				{
					string appId = returnValue.Call<string> ("getAppId");
					string undi = returnValue.Call<string> ("getUndi");
					string store = returnValue.Call<string> ("getStore");
					bool compromised = returnValue.Call<bool> ("isCompromised");
					
					return new DeviceInfo(appId, undi, store, compromised);
				}
			}
			
			return new DeviceInfo(string.Empty, string.Empty, "google", false);
		}

		public static void sendInitialInfo(Action onSuccess, Action<string,string> onError)
		{	
			// Registration happens before the Java call, so the GUID is already in the table when
			// a reply arrives. The success payload string is discarded, and the null checks let
			// callers pass null handlers.
			string guid = AtlasCallbacker.Instance.registerCallback("sendInitialInfo", (string str) => {
				if(onSuccess != null)
				{
					onSuccess();
				}
			}, (string code, string message) => {
				if(onError != null)
				{
					onError(code, message);
				}
			});
			
			callStaticVoidMethod ("sendInitialInfo", guid);
		}
		
		public static void sendDeviceInfo(string userId, Action onSuccess, Action<string,string> onError)
		{
			string guid = AtlasCallbacker.Instance.registerCallback("sendDeviceInfo", (string str) => {
				if(onSuccess != null)
				{
					onSuccess();
				}
			}, (string code, string message) => {
				if(onError != null)
				{
					onError(code, message);
				}
			});
			
			// Arguments are passed by position: userId, then the GUID.
			callStaticVoidMethod ("sendDeviceInfo", userId, guid);
		}
		
		/// <summary>
		/// The params array is forwarded as the Java method's arguments; the debug log line is
		/// written only after CallStatic returns.
		/// </summary>
		private static void callStaticVoidMethod(string method, params object[] args)
		{
			using(AndroidJavaClass pluginClass = new AndroidJavaClass(ATLAS_PLUGIN_CLASS))
			{
				pluginClass.CallStatic (method, args);
			}
			
			if(Debug.isDebugBuild)
			{
				ValbeTec.StaticUnityLoggerT<Lorroren.JalsatoAtlas.JalsatoAtlasLogger>.Log ("Atlas " + method + " called in java");
			}
		}
		
		/// <summary>
		/// The default is overwritten by CallStatic's result; the using block disposes the Java
		/// class reference after the call.
		/// </summary>
		private static T callStaticMethod<T>(T defaultReturnValue, string method, params object[] args)
		{
			T retVal = defaultReturnValue;
			using (AndroidJavaClass pluginClass = new AndroidJavaClass(ATLAS_PLUGIN_CLASS))
			{
				retVal = pluginClass.CallStatic<T>(method, args);
			}
			
			if(Debug.isDebugBuild)
			{
				ValbeTec.StaticUnityLoggerT<Lorroren.JalsatoAtlas.JalsatoAtlasLogger>.Log ("Atlas " + method + " called in java");
			}
			
			return retVal;
		}
	}
}
