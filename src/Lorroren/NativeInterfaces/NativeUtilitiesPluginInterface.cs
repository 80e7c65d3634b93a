/*
 * Static facade over device queries and actions. Most calls build a new AndroidJavaClass for the
 * same Java class name and call one of its static methods. Network status and the review page use
 * Unity's Application API instead. IsRooted and ShowAlert take a GameObject name and method name,
 * so any answer comes back later by message rather than as a return value.
 */
using UnityEngine;

namespace Lorroren.NativeInterfaces
{
	public class NativeUtilitiesPluginInterface
	{


		// ==================================== PACKAGE NAME ====================================
		#region Classes

		private static readonly string androidPackageName = "jp.co.daldatra.android.lorroren.nativeutilities.NativeUtil";
		#endregion

		#region Accessors

		public static string GetVersionName ()
		{
			return _getVersionName ();
		}
		
		public static int GetVersionCode ()
		{
			return _getVersionCode ();
		}
		
		public static string GetApplicationPackageName ()
		{
			return _getApplicationPackageName ();
		}
		
		public static string GetBuildTime ()
		{
			return _getBuildTime ();
		}

		/// <summary>
		/// Derived from Unity's reported reachability, not from the Java class.
		/// </summary>
		public static NetworkStatus GetNetworkStatus ()
		{
			return _getNetworkStatus ();
		}

		public static int GetUsedMemorySize ()
		{
			return _getUsedMemorySize ();
		}

		public static int GetSystemMemorySize ()
		{
			return _getSystemMemorySize ();
		}

		public static int GetFreeStorageSize ()
		{
			return _getFreeStorageSize ();
		}
		
		public static int GetBatteryPercentage ()
		{
			return _getBatteryPercentage ();
		}

		public static long GetElapsedRealTimeSeconds ()
		{
			return _getElapsedRealTimeSeconds ();
		}

		#endregion
		
		#region Actions

		public static void SetClipBoard (string text)
		{
			_setClipBoard (text);
		}

		public static void SetSleepModeDisabled (bool flag)
		{
			_setSleepModeDisabled (flag);
		}

		/// <summary>
		/// Asks the Java class, unlike GetNetworkStatus, so the two answers come from different
		/// sources and need not match.
		/// </summary>
		public static bool IsNetworkConnected ()
		{
			return _isNetworkConnected ();
		}

		public static bool IsAppInstalled (string name)
		{
			return _isAppInstalled (name);
		}

		/// <summary>
		/// サブユーザーログイン中か否かを返す.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// android端末向けにしか使えない
		/// </remarks>
		public static bool IsSubAccount ()
		{
			return _isSubAccount ();
		}

		/// <summary>
		/// Returns nothing even though the name reads like a question. The object and method names
		/// go to Java, and they are the only route for an answer.
		/// </summary>
		public static void IsRooted (string objectName, string methodName)
		{
			_isRooted (objectName, methodName);
		}

		/// <summary>
		/// Title, message, button label and reply target are forwarded unchanged. No result is
		/// returned here.
		/// </summary>
		public static void ShowAlert (string title, string message, string button, string objectName, string methodName)
		{
			_showAlert (title, message, button, objectName, methodName);
		}

		/// <summary>
		/// Goes through Unity rather than the Java class, so it needs no native plugin.
		/// </summary>
		public static void OpenReviewPage (string reviewUrl)
		{
			Application.OpenURL (reviewUrl);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Starts as NotConnected, so any reachability value the switch does not list also maps
		/// there.
		/// </summary>
		private static Lorroren.NativeInterfaces.NetworkStatus _getNetworkStatus ()
		{
			var status = NetworkStatus.NotConnected;
			switch (Application.internetReachability) {
			case NetworkReachability.NotReachable:
				status = NetworkStatus.NotConnected;
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				status = NetworkStatus.Carrier;
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				status = NetworkStatus.Wifi;
				break;
			}
			return status;
		}
		
		private static string _getVersionName ()
		{
			// Each helper binds to androidPackageName again on every call. No AndroidJavaClass is
			// kept between calls.
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<string> ("getVersionName");
		}

		private static int _getVersionCode ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<int> ("getVersionCode");
		}

		private static string _getApplicationPackageName ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<string> ("getApplicationPackageName");
		}

		private static string _getBuildTime ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<string> ("getBuildTime");
		}

		private static int _getUsedMemorySize ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			// The Java long is cast to int unchecked, so values above int.MaxValue wrap. For
			// example, 3,000,000,000 becomes -1,294,967,296. The system memory, storage and
			// battery helpers narrow in the same way.
			return (int) clazz.CallStatic<long> ("getUsedMemorySize");
		}

		private static int _getSystemMemorySize ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return (int) clazz.CallStatic<long> ("getSystemMemorySize");
		}

		private static int _getFreeStorageSize ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return (int) clazz.CallStatic<long> ("getFreeStorageSize");
		}

		private static int _getBatteryPercentage ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return (int) clazz.CallStatic<long> ("getBatteryPercentage");
		}

		private static long _getElapsedRealTimeSeconds ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			// Stays a long, unlike the size helpers, so no narrowing happens here.
			return clazz.CallStatic<long> ("getElapsedRealTimeSeconds");
		}

		private static void _setClipBoard (string text)
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			clazz.CallStatic ("setClipBoard", text);
		}

		private static void _setSleepModeDisabled (bool flag)
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			clazz.CallStatic ("setSleepModeDisabled", flag);
		}
		
		private static bool _isNetworkConnected ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<bool> ("isNetworkConnected");
		}

		private static bool _isAppInstalled (string packageName)
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<bool> ("isAppInstalled", packageName);
		}

		private static bool _isMannerMode ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<bool> ("isMannerMode");
		}
		
		private static bool _isSubAccount ()
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			return clazz.CallStatic<bool> ("isSubAccount");
		}
		
		private static void _isRooted (string objectName, string methodName)
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			clazz.CallStatic ("isRooted", objectName, methodName);
		}
		
		private static void _showAlert (string title, string message, string button, string objectName, string methodName)
		{
			AndroidJavaClass clazz = new AndroidJavaClass (androidPackageName);
			clazz.CallStatic ("showAlert", title, message, button, objectName, methodName);
		}
		#endregion
	}
}
