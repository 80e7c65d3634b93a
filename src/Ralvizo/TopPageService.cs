/*
 * Holds only the endpoint path for the delta-data check; the class has no methods.
 */
using Lorroren.Http;

namespace Ralvizo
{
    public partial class TopPageService
    {
    }

    #region API HTTPリクエスト
    // ステージマスタ（バージョン確認用）取得リクエスト
    public partial class TopPageService
    {
        private static readonly string GET_STAGE_MST_DATA = "/api/delta_data/checkdeltadata";
    }
    #endregion
}
