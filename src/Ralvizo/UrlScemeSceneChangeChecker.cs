/*
 * Both checks read the same scene name from PageSwitcher; one matches any battle scene by prefix,
 * the other only the home scene by exact equality.
 */
namespace Ralvizo
{
    /// <summary>
    /// URLスキームでの遷移をいま行えるかの判定
    /// </summary>
    public static class UrlScemeSceneChangeChecker
    {
        /// <summary>
        /// バトル中に届いた遷移は破棄する
        /// </summary>
        public static bool ClearURLSchemeScene()
        {
            var sceneName = PageSwitcher.Instance.GetSceneNameForUrlScheme();
            // Prefix match, so every scene under the battle base directory counts.
            return sceneName.StartsWith(BattlePageCommon.BASE_DIR_BATTLE_MAIN);
        }

        /// <summary>
        /// 遷移中でなく、ホーム (MyPageScene) にいる時だけ遷移する
        /// </summary>
        public static bool isEnableURLSchemeSceneChange()
        {
            var sceneName = PageSwitcher.Instance.GetSceneNameForUrlScheme();
            return sceneName == BattlePageCommon.MYPAGE_SCENE;
        }
    }
}
