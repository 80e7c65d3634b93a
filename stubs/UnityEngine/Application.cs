// Stand-in for Unity's UnityEngine.Application (no Unity here): paths live under a folder that
// the setting RALVIZO_DATA_DIR names, a temp folder by default.
using System;
using System.IO;

namespace UnityEngine
{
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
    }
}
