/*
 * Purchase outcomes with implicit values 0 to 3; an unset value reads as Purchased.
 */
namespace Lorroren.Purchase {
    public enum PurchaseResultStatus {
        Purchased,
        Cancelled,
        Deferred,
        Failed
    }
}
