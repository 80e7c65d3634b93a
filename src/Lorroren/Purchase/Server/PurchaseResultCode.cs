/*
 * Server purchase result codes 0 to 7; Complete is 0, so an unset value reads as Complete.
 */
namespace Lorroren.Purchase.Server {
    public enum PurchaseResultCode {
        Complete = 0,
        NoOperation = 1,
        AlreadyDone = 2,
        NeedRetry = 3,
        ServerNoResponse = 4,
        InvalidNonce = 5,
        ValidationFailed = 6,
        Incomplete = 7
    }
}
