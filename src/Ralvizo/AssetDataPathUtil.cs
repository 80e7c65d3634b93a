namespace Ralvizo
{
    /// <summary>
    /// Builds the paths of downloaded asset files.
    /// </summary>
    public static class AssetDataPathUtil
    {
        /// <summary>
        /// Unit icon texture file, as the other icon loaders name it: icon folder + id + ".png".
        /// </summary>
        public static string GenerateIconTexturePath(string iconId)
        {
            return RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + iconId + ".png";
        }
    }
}
