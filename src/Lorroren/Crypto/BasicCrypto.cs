using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Lorroren.Common;

namespace Lorroren.Crypto {
    /// <summary>
    /// Symmetric encryption of HTTP bodies and stored values: AES (CBC, PKCS7) with a 256-bit key
    /// derived from the key string by SHA-256. The output is a random 16-byte IV followed by the
    /// cipher text. Without a key argument, ICryptoConfig.CryptoKey from DefaultContainer is used.
    /// </summary>
    public static class BasicCrypto {
        private const int IvLength = 16;

        public static byte[] Encrypt(string key, string plainText) {
            return Encrypt(key, Encoding.UTF8.GetBytes(plainText));
        }

        public static byte[] Encrypt(string key, byte[] plain) {
            using (var aes = createAes(key)) {
                aes.GenerateIV();
                using (var output = new MemoryStream()) {
                    output.Write(aes.IV, 0, IvLength);
                    using (var encryptor = aes.CreateEncryptor())
                    using (var stream = new CryptoStream(output, encryptor, CryptoStreamMode.Write)) {
                        stream.Write(plain, 0, plain.Length);
                        stream.FlushFinalBlock();
                        return output.ToArray();
                    }
                }
            }
        }

        public static byte[] Decrypt(byte[] encrypted) {
            return Decrypt(DefaultContainer.Resolve<ICryptoConfig>().CryptoKey, encrypted);
        }

        public static byte[] Decrypt(string key, byte[] encrypted) {
            if (encrypted.Length < IvLength) {
                throw new CryptographicException("BasicCrypto: data shorter than the IV");
            }
            using (var aes = createAes(key)) {
                var iv = new byte[IvLength];
                Buffer.BlockCopy(encrypted, 0, iv, 0, IvLength);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor()) {
                    return decryptor.TransformFinalBlock(encrypted, IvLength, encrypted.Length - IvLength);
                }
            }
        }

        private static Aes createAes(string key) {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var sha = SHA256.Create()) {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }
    }
}
