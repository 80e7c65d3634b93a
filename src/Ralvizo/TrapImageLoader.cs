using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Ralvizo
{
    /// <summary>
    /// Loads trap icons, given by path (icon folder + trap id + ".png"), into TrapIconLoader's cache,
    /// where GetTrapSprite reads them. Every instance shares one count of loads in flight, so a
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
            int trapId = int.Parse(Path.GetFileNameWithoutExtension(trapImagePath));
            yield return RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.StartCoroutine(RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.LoadTrapSpriteFromServer(trapId));
            loadingCount--;
        }
    }
}
