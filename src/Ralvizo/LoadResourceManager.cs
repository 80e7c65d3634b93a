using System.Collections.Generic;
using Lorroren.ResourceManager;

namespace Ralvizo
{
    /// <summary>
    /// Keeps one TextureLoader per name (ResourcesConst) and builds the unit icon paths, which are
    /// the icon folder plus the image name plus ".png".
    /// </summary>
    public class LoadResourceManager
    {
        private static LoadResourceManager instance;

        public static LoadResourceManager Instance
        {
            get { return instance ?? (instance = new LoadResourceManager()); }
        }

        private readonly Dictionary<string, TextureLoader> textureLoaders = new Dictionary<string, TextureLoader>();

        public TextureLoader GetTextureLoader(string name)
        {
            TextureLoader loader;
            if (!textureLoaders.TryGetValue(name, out loader))
            {
                loader = new TextureLoader();
                textureLoaders.Add(name, loader);
            }
            return loader;
        }

        public string AssetUnitIconFileNameConvertOfThumbnail(string image)
        {
            return image + ".png";
        }

        public List<string> GetAssetListUnitIconImagePath(string assetFile)
        {
            return new List<string> { RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + assetFile };
        }
    }
}
