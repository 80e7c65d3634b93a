/*
 * Supplies default SQLite open flags and a database key that is read once from getCryptoKey and
 * decrypted when present; subclasses can override either.
 */
using System;
using System.Text;
using UnityEngine;
using Lorroren.Common;
using Lorroren.Crypto;
using SQLite4Unity3d;

namespace Lorroren.SQLite
{
    public class SQLiteConfigDefault : ISQLiteConfig
    {
        public virtual SQLiteOpenFlags OpenFlagsForRead
        {
            // FullMutex serializes use of a connection across threads; reads open the file
            // read-only.
            get { return SQLiteOpenFlags.ReadOnly | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache; }
        }
        public virtual SQLiteOpenFlags OpenFlagsForReadWrite
        {
            // Create lets an open for writing make the file when it is missing.
            get { return SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache; }
        }
        private string cryptoKey = null;
        public virtual string CryptoKey
        {
            get
            {
                // The key is worked out on first access and then cached. If getCryptoKey returns
                // null, nothing is cached and the key is fetched again on the next access.
                if (cryptoKey == null)
                {
                    cryptoKey = this.getCryptoKey();
                    // Empty values are returned unchanged; only non-empty ones are decoded, and
                    // the decrypted bytes are read as UTF-8 text.
                    if (!string.IsNullOrEmpty(cryptoKey))
                    {
                        // BASE64 → binary
                        byte[] encryptedKey = Convert.FromBase64String(cryptoKey);
                        // decrypt
                        cryptoKey = Encoding.UTF8.GetString(BasicCrypto.Decrypt(encryptedKey));
                    }
                }
                return cryptoKey;
            }
        }

        /// <summary>
        /// Subclasses override this to return the stored Base64 form of the key.
        /// </summary>
        protected virtual string getCryptoKey()
        {
            return string.Empty;
        }
    }
}
