// Stand-in for Unity's UnityEngine.Application (no Unity here): paths live under a folder that
// the setting RALVIZO_DATA_DIR names (a temp folder by default); the platform is Android; level
// loads go through StandInHost.LevelLoader; OpenURL and Quit are logged.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public sealed class Application
    {
        static string root;

        public static string dataRoot
        {
            get
            {
                if (root == null)
                {
                    root = Environment.GetEnvironmentVariable("RALVIZO_DATA_DIR");
                    if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "ralvizo");
                }
                return root;
            }
            set { root = value; }
        }

        static string Dir(string name)
        {
            string path = Path.Combine(dataRoot, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string streamingAssetsPath { get { return Dir("StreamingAssets"); } }
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        public static string dataPath { get { return Dir("data"); } }

        /// <summary>
        /// Always Android in this stub, and isEditor, isPlaying, version, bundleIdentifier and
        /// internetReachability below are fixed values too, where Unity reports the running player.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0.0"; } }
        public static string bundleIdentifier { get { return "com.example.ralvizo"; } }
        public static int targetFrameRate { get; set; } = -1;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return StandInHost.loadedLevel; } }

        /// <summary>
        /// OpenURL only logs here, where Unity opens the address; Quit logs and sets
        /// StandInHost.QuitRequested instead of closing the player.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); StandInHost.QuitRequested = true; }

        public static void LoadLevel(string name) { StandInHost.LoadLevel(name, false); }
        public static void LoadLevelAdditive(string name) { StandInHost.LoadLevel(name, true); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return StandInHost.LoadLevel(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return StandInHost.LoadLevel(levelName, true); }
    }
}
