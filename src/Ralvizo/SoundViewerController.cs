namespace Ralvizo
{
    /// <summary>
    /// デバッグ用サウンドビューアーのページ. プルダウンとボタン (BaseSoundViewerPullDownContent,
    /// SoundViewer*ButtonView) が現在のページとしてこのコントローラーを参照する.
    /// </summary>
    public class SoundViewerController : PageRoot
    {
    }
}
