/*
 * A purchase manager that initializes, lists products, starts payments and provides coins, and a
 * registered listener told of payment start, payment finish and coin results; the PaymentResult
 * given to OnPaymentFinished is the type ProvideCoin takes.
 */
using Lorroren.Purchase.Native;
using System;

namespace Lorroren.Purchase {
    public interface IPurchaseEventListener {
        void OnPaymentStarted(string productId);
        void OnPaymentFinished(PaymentResult payment);
        void OnProvideCoinFinished(PurchaseResult result);
    }

    public interface IPurchaseManager {
        void Initialize(Action<SetupRes> callback);
        void RegisterListener(IPurchaseEventListener listener);
        void GetProductList(string[] productIds, Action<ProductListRes> callback);
        void StartPayment(string productId);
        void ProvideCoin(PaymentResult payment);
    }
}
