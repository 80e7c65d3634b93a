/*
 * Overrides the Lorroren login default config with constants. These are a consumer key and secret,
 * a register token and its secret, and an IsRisemara flag.
 */
using UnityEngine;
using System.Security.Cryptography;
using Lorroren.Crypto;
using Lorroren.Login;

namespace Ralvizo
{
    public class LoginConfig : LoginDefaultConfig
    {
        public override string GetConsumerKey()
        {
            return "YOUR_CONSUMER_KEY";
        }

        /// <summary>
        /// Returned together with GetConsumerKey as a fixed pair.
        /// </summary>
        public override string GetConsumerSecret()
        {
            return "YOUR_CONSUMER_SECRET";
        }

        /// <summary>
        /// レジストトークンを取得する
        /// </summary>
        public override string GetToken()
        {
            // A fixed register token, paired with the secret from GetTokenSecret.
            return "YOUR_REGISTER_TOKEN";
        }

        /// <summary>
        /// レジストトークンシークレットを取得する
        /// </summary>
        public override string GetTokenSecret()
        {
            return "YOUR_REGISTER_TOKEN_SECRET";
        }

        /// <summary>
        /// リセマラ用のショートトークンクエストを受注するかどうかを取得する
        /// true: 受ける
        /// false: 受けない
        /// </summary>
        public override bool IsRisemara()
        {
            // A constant true, so by the summary the short-token quest is always accepted.
            return true;
        }

    }
}
