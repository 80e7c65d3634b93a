namespace Ralvizo
{
    /// <summary>
    /// ゲームサーバ API のリクエスト (Telvonex の形式で送られる)
    /// </summary>
    public interface AppReqBase : Lorroren.Http.TelvonexReqBase
    {
    }
}
