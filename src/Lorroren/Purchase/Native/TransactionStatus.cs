/*
 * Native transaction states numbered 10 to 17 with no gaps, Start first and Error last.
 */
namespace Lorroren.Purchase.Native {
    public enum TransactionStatus {
        Start = 10,
        Purchasing = 11,
        Purchased = 12,
        Cancelled = 13,
        Deferred = 14,
        Restored = 15,
        ManualRetry = 16,
        Error = 17
    }
}
