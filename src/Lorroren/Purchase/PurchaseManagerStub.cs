/*
 * Used when neither Android nor iOS is targeted. Setup always succeeds, product lists come back
 * with null products, and each payment is reported finished one frame after it starts. No store is
 * contacted and no coins are provided.
 */
using System;

using Lorroren.Coroutines;
using Lorroren.Purchase.Native;

namespace Lorroren.Purchase {
  public class PurchaseManagerStub : IPurchaseManager {
    private IPurchaseEventListener listener;

    public void Initialize(Action<SetupRes> callback) {
      callback(new SetupRes{succeeded = true});
    }

    public void RegisterListener(IPurchaseEventListener listener) {
      this.listener = listener;
    }

    public void GetProductList(string[] productIds, Action<ProductListRes> callback) {
      // With null products, mergeProducts keeps the server's prices.
      callback(new ProductListRes{products = null});
    }

    public void StartPayment(string productId) {
      this.listener.OnPaymentStarted(productId);
      LorrorenCoroutine.OnNextFrame(() => {
        try {
          this.listener.OnPaymentFinished(new PaymentResult{productId = productId, status = PaymentStatus.Finished});
        } catch (Exception e) {
          // An exception thrown by a listener is logged and does not escape the next-frame
          // callback.
          ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogException(e);
        }
      });
    }

    public void ProvideCoin(PaymentResult payment) {
    }
  }
}
