namespace Ralvizo
{
    /// <summary>
    /// Names of the loaders kept by LoadResourceManager.
    /// </summary>
    public static class ResourcesConst
    {
        public const string UnitIconTexture = "UnitIconTexture";
    }
}
