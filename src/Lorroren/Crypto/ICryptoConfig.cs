/*
 * Supplies a HashAlgorithm for a given secret key, plus hash key, hash salt and crypto key
 * strings.
 */
using System.Security.Cryptography;

namespace Lorroren.Crypto {
    public interface ICryptoConfig {
        HashAlgorithm GetHashAlgorithm(byte[] secretKey);
        string HashKey { get; }
        string HashSalt { get; }
        string CryptoKey { get; }
    }
}
