using System.Text;
using Lorroren.Common;

namespace Lorroren.Crypto {
    /// <summary>
    /// Keyed hashing with the algorithm, key and salt of ICryptoConfig from DefaultContainer.
    /// </summary>
    public static class Hash {
        /// <summary>
        /// Lower-case hex digest of value + HashSalt, cut to at most length characters.
        /// </summary>
        public static string HashString(string value, int length) {
            var config = DefaultContainer.Resolve<ICryptoConfig>();
            using (var algorithm = config.GetHashAlgorithm(Encoding.UTF8.GetBytes(config.HashKey))) {
                var digest = algorithm.ComputeHash(Encoding.UTF8.GetBytes(value + config.HashSalt));
                var hex = new StringBuilder(digest.Length * 2);
                foreach (var b in digest) {
                    hex.Append(b.ToString("x2"));
                }
                return hex.Length > length ? hex.ToString(0, length) : hex.ToString();
            }
        }
    }
}
