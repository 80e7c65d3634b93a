namespace Ralvizo
{
    /// <summary>
    /// ガイドステップ (初心者誘導) の有効/無効 (PlayerPrefs "DebugGuideStepStatus" の値).
    /// </summary>
    public static class GuideStepConst
    {
        public const int GUIDE_STEP_STATUS_ON = 1;
        public const int GUIDE_STEP_STATUS_OFF = 0;
    }
}
