/*
 * A purchase log switch and client log directory, plus URLs for the product list, payload,
 * provide, client, gain and spent logs, and three age-limitation endpoints.
 */
namespace Lorroren.Purchase {
    public interface IPurchaseConfig {
        bool IsPurchaseLogEnabled();
        string GetClientLogDirectory();
        string GetProductListUrl();
        string GetPayloadUrl();
        string GetProvideUrl();
        string GetClientLogUrl();
        string GetGainLogUrl();
        string GetSpentLogUrl();
        string GetAgeLimitationsUrl();
        string GetAgeLimitationStatusUrl();
        string GetAgeLimitationsAnswerUrl();
    }
}
