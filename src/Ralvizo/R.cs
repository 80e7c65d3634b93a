/*
 * Builds resource paths through nested static classes that mirror the resource kind, read as
 * R.UI.Texture.Icons.Character.Thumb.Normal.by(name). The unit icon path joins the folder held by
 * the ViewElementEintity scene singleton, the image name and ".png".
 */
namespace Ralvizo
{
    /// <summary>
    /// Resource paths by kind.
    /// </summary>
    public static class R
    {
        public static class UI
        {
            public static class Texture
            {
                public static class Icons
                {
                    public static class Character
                    {
                        public static class Thumb
                        {
                            public static class Normal
                            {
                                /// <summary>
                                /// Path of the unit icon with the given image name.
                                /// </summary>
                                public static string by(string image)
                                {
                                    // The folder is read from the singleton on every call, so that
                                    // component must be in the scene.
                                    return RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + image + ".png";
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
