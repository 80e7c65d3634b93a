using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// Paths of the textures already held, so a page loads only the missing ones.
    /// </summary>
    public class TextureContainer
    {
        private static TextureContainer instance;

        public static TextureContainer Instance
        {
            get { return instance ?? (instance = new TextureContainer()); }
        }

        private readonly HashSet<string> paths = new HashSet<string>();

        public bool Contains(string path)
        {
            return paths.Contains(path);
        }
    }
}
