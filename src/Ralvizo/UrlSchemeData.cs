namespace Ralvizo
{
    /// <summary>
    /// URLスキームで受け取った遷移先 (PageSwitcher が保持し、SceneRoot が遷移させる)
    /// </summary>
    [System.Serializable]
    public class UrlSchemeData
    {
        /// <summary>招待されたルームID</summary>
        public string roomId;

        /// <summary>true の間、遷移できるシーンになったら自動で遷移する</summary>
        public bool IsAutoTransition;
    }
}
