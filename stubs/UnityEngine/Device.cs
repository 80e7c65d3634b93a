// Stand-in for Unity's device and engine-info classes (no Unity here): a fixed 1280x720 screen, no
// input ever, system information from the machine where .NET knows it, and an empty GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        /// <summary>
        /// Always 320 in this stub; Unity reports the display's dpi and gives 0 when it cannot
        /// tell.
        /// </summary>
        public static float dpi { get { return 320f; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public sealed class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// A fixed name here; Unity gives the model of the device it runs on.
        /// </summary>
        public static string deviceModel { get { return "StandIn"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// Gives the process architecture name, such as X64 or Arm64, rather than the processor's
        /// name that Unity reports.
        /// </summary>
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static int supportedRenderTargetCount { get { return 0; } }
        public static int supportsStencil { get { return 0; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static bool supportsVibration { get { return false; } }
    }

    public sealed class Profiler
    {
        /// <summary>
        /// Counts only the .NET managed heap, capped at uint.MaxValue; Unity's Profiler reports
        /// memory held by its own native allocators.
        /// </summary>
        public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); }
        public static uint GetTotalReservedMemory() { return (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes); }
        public static uint GetTotalUnusedReservedMemory() { return GetTotalReservedMemory() - Math.Min(GetTotalReservedMemory(), GetTotalAllocatedMemory()); }
    }

    public sealed class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
    }

    public sealed class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    // There is no Java here: calls on a class that a stand-in registered (RegisterStandIn) reach it;
    // other calls are logged and return the default value.
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Func<string, object[], object>> standIns = new Dictionary<string, Func<string, object[], object>>();
        readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            lock (standIns) if (!standIns.ContainsKey(className)) Debug.Log("AndroidJavaObject: new " + className);
        }

        /// <summary>Not a Unity API: a stand-in of a Java class answers calls (method or field name, arguments) on it.</summary>
        public static void RegisterStandIn(string className, Func<string, object[], object> answer) { lock (standIns) standIns[className] = answer; }

        T Logged<T>(string what, string methodName, object[] args = null)
        {
            Func<string, object[], object> answer;
            lock (standIns) standIns.TryGetValue(className, out answer);
            if (answer == null) { Debug.Log("AndroidJava " + what + " " + className + "." + methodName + " (no Java here)"); return default(T); }
            var result = answer(methodName, args ?? new object[0]);
            return result is T t ? t : result == null ? default(T) : (T)Convert.ChangeType(result, typeof(T));
        }
        public void Call(string methodName, params object[] args) { Logged<object>("Call", methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Logged<T>("Call", methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Logged<object>("CallStatic", methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Logged<T>("CallStatic", methodName, args); }
        public T Get<T>(string fieldName) { return Logged<T>("Get", fieldName); }
        public T GetStatic<T>(string fieldName) { return Logged<T>("GetStatic", fieldName); }
        /// <summary>
        /// Does nothing here; Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
