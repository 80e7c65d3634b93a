using System.Collections;
using System.IO;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Loads assets that ship inside the app (Resources) from a coroutine.
    /// </summary>
    public static class RsResourceManager
    {
        /// <summary>
        /// Loads the asset at a Resources path; a file extension in the path is ignored, as
        /// Resources paths carry none. The load finishes before the coroutine ends.
        /// </summary>
        public static IEnumerator LoadAssetFromResourcesAsync<T>(string path) where T : Object
        {
            string resourcePath = Path.ChangeExtension(path, null);
            T asset = Resources.Load<T>(resourcePath);
            if (asset == null)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("RsResourceManager: not found " + resourcePath);
            }
            yield return asset;
        }
    }
}
