/*
 * Crypt key, float request timeout, retry limit, and concurrent-connection limits for general and
 * local connections.
 */
namespace Lorroren.Http {
    public interface IConnectionConfig {
        string GetCryptKey();
        float GetRequestTimeout();
        int GetConnectMaxRetry();
        int GetMaxConcurrentConnection();
        int GetMaxConcurrentLocalConnection();
    }
}
