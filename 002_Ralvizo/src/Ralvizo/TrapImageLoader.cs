using System.Collections;
using System.Collections.Generic;
using Lorroren.ResourceManager;

namespace Ralvizo
{
    /// <summary>
    /// Downloads trap icon files by path. Every instance shares one count of loads in flight, so a
    /// new loader can be made just to ask whether all requested icons have arrived.
    /// </summary>
    public class TrapImageLoader
    {
        private static readonly HashSet<string> requestedPaths = new HashSet<string>();
        private static int loadingCount;

        /// <summary>
        /// Starts the download of one icon file; a path already requested is not loaded again.
        /// </summary>
        public void LoadTrapIcon(string trapImagePath)
        {
            if (!requestedPaths.Add(trapImagePath))
            {
                return;
            }
            loadingCount++;
            RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.StartCoroutine(load(trapImagePath));
        }

        public bool IsCompletedLoad()
        {
            return loadingCount == 0;
        }

        private static IEnumerator load(string trapImagePath)
        {
            using (TextureLoader loader = new TextureLoader(new List<string> { trapImagePath }))
            {
                yield return RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.StartCoroutine(loader);
            }
            loadingCount--;
        }
    }
}
