/*
 * Fixed connection settings for the Lorroren HTTP layer: each override of the default config
 * returns a constant for the shared crypt key, request timeout, retry limit and concurrency cap.
 */
namespace Ralvizo
{
    public class ConnectionConfig : Lorroren.Http.ConnectionDefaultConfig
    {

        #region Lorroren.Http.IConnectionConfig

        /// <summary>
        ///  通信暗号化に使う共通鍵を取得
        /// </summary>
        /// <returns>通信暗号化に使う共通鍵</returns>
        public override string GetCryptKey()
        {
            // The same 16-character string is returned on every call.
            return "ABCDEFGHIJKLMNOP";
        }

        /// <summary>
        /// リクエストのタイムアウトを取得します
        /// </summary>
        /// <returns></returns>
        public override float GetRequestTimeout()
        {
            // The timeout is a float, so fractional values are allowed here.
            return 15f;
        }

        /// <summary>
        /// 最大リトライ回数を取得する
        /// </summary>
        /// <returns></returns>
        public override int GetConnectMaxRetry()
        {
            // Up to three retries are allowed, as the summary describes.
            return 3;
        }

        /// <summary>
        /// 最大接続数を取得する
        /// </summary>
        /// <returns></returns>
        public override int GetMaxConcurrentConnection()
        {
            return 5;
        }

        #endregion

    }
}
