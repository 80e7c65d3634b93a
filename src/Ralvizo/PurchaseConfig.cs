/*
 * Points the purchase library's defaults at the URL GlobalDefine.GetApiUrl gives for an empty
 * path.
 */
namespace Ralvizo
{
    public class PurchaseConfig : Lorroren.Purchase.PurchaseConfigDefault
    {
        /// <summary>
        /// 課金 API はゲームサーバに置かれている
        /// </summary>
        public PurchaseConfig() : base(GlobalDefine.GetApiUrl(string.Empty))
        {
        }
    }
}
