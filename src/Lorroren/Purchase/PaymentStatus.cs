/*
 * Payment outcomes with implicit values; Error is 0, so an unset value reads as Error.
 */
namespace Lorroren.Purchase {
    public enum PaymentStatus {
        Error,
        Finished,
        Cancelled,
        Deferred
    }
}
