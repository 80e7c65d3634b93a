/*
 * Supplies the Lorroren crypto settings: a constant hash key and salt, an HMAC-SHA1 factory keyed
 * by the caller's bytes, and a crypto key derived from a seed and cached in a field.
 */
using UnityEngine;
using System.Security.Cryptography;
using Lorroren.Crypto;

namespace Ralvizo
{
    public class CryptoConfig : ICryptoConfig
    {
        private string cryptoKey;

        public HashAlgorithm GetHashAlgorithm(byte[] secretKey)
        {
            // A new HMAC instance is made on each call, so the caller owns it.
            return new HMACSHA1(secretKey);
        }

        public string HashKey
        {
            get
            {
                return "YOUR_HASH_KEY";
            }
        }

        public string HashSalt
        {
            get
            {
                return "YOUR_HASH_SALT";
            }
        }

        public string CryptoKey
        {
            get
            {
                // The first read hashes the seed to length 16 and stores it, and later reads
                // return the stored value.
                if (string.IsNullOrEmpty(cryptoKey))
                {
                    cryptoKey = Lorroren.Crypto.Hash.HashString("YOUR_CRYPTO_SEED", 16);
                }
                return cryptoKey;
            }
        }
    }
}
