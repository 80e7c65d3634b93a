/*
 * Runs purchases through the Android native layer. Initialize performs native setup and, on
 * success, starts a loop that queries the inventory every ten seconds and reports each owned
 * transaction as a finished, retried payment. StartPayment fetches a nonce from the server before
 * starting the native purchase. ProvideCoin sends the purchase data to the server and consumes the
 * purchase on the device only once the server reports it complete or already done. All outcomes go
 * to the listener from RegisterListener, which must be set before any of these calls.
 */
using System;

using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Http;
using Lorroren.Purchase.Native;
using Lorroren.Purchase.Native.Android;
using Lorroren.Purchase.Server;
using UnityEngine;

namespace Lorroren.Purchase {
  public class PurchaseManagerAndroid : IPurchaseManager {
    /// <summary>
    /// Seconds to wait between inventory queries.
    /// </summary>
    private const float OVSERVE_PERIOD = 10f;

    IPurchaseEventListener listener;

    public void Initialize(Action<SetupRes> callback) {
      NativePurchaseManager.startSetup(res => {
        // A failed setup returns without starting the inventory polling.
        if (!res.succeeded) {
          callback(res);
        } else {
          this.observeInventory();
          callback(res);
        }
      });
    }

    public void RegisterListener(IPurchaseEventListener listener) {
      this.listener = listener;
    }

    private void observeInventory() {
      NativePurchaseManager.QueryInventory(retryPayments);
      // Reschedules itself after each wait, so once started the polling does not stop.
      LorrorenCoroutine.Process(new WaitForSeconds(OVSERVE_PERIOD), observeInventory);
    }

    public void GetProductList(string[] productIds, Action<ProductListRes> callback) {
      NativePurchaseManager.GetProductList(productIds, callback);
    }

    public void StartPayment(string productId) {
      this.listener.OnPaymentStarted(productId);
      PurchaseAPI.GetPayload(serverRes => {
        // The server nonce is passed along with the native purchase request.
        NativePurchaseManager.PurchaseProduct(productId, serverRes.nonce, res => {
          if (!string.IsNullOrEmpty(res.error)) {
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogError(res.ToString());
            var result = new PaymentResult { productId = productId, error = res.error };
            this.listener.OnPaymentFinished(result);
          } else {
            // Only the transaction whose productId matches is reported; if none matches, the
            // listener hears nothing about this payment.
            var payment = res.transactions.Find(t => t.productId == productId);
            if (payment != null) {
              var result = new PaymentResult { status = PaymentStatus.Finished, productId = productId, transaction = payment };

              this.listener.OnPaymentFinished(result);
            }
          }
        });
      }, res => {
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogError(res.ToString());
        var result = new PaymentResult { productId = productId, error = res.reason };
        this.listener.OnPaymentFinished(result);
      }, () => {
        var result = new PaymentResult { productId = productId, error = "retry cancelled" };
        this.listener.OnPaymentFinished(result);
      });
    }

    public void ProvideCoin(PaymentResult payment) {
      ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] ProvideCoin start: {0}", payment);

      SingletonGameObjectComponent<NativeConsumeReceiver>.GetInstance();
      var transaction = payment.GetTransaction<TransactionAndroid>();
      ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] provide: {0}", transaction);
      var req = new PurchaseProvideReq(transaction.jsonPurchaseInfo,
                                       transaction.signature,
                                       transaction.payload);
      var result = new PurchaseResult { productId = payment.productId };
      PurchaseAPI.ProvideProduct(req, res => {
        switch (res.code) {
          case PurchaseResultCode.Complete:
          case PurchaseResultCode.AlreadyDone:
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] provide result: {0}", res);
            // Consuming only after the server accepts keeps an unprovided purchase in the
            // inventory. The status becomes Purchased whatever consumeRes holds.
            NativePurchaseManager.Consume(transaction, consumeRes => {
              result.status = PurchaseResultStatus.Purchased;
              listener.OnProvideCoinFinished(result);
            });
            break;

          default:
            // Any other result code, a server error or a cancel reports Failed and leaves the
            // purchase unconsumed.
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogWarningFormat("[Purchase] provide fail: {0}", res);
            result.status = PurchaseResultStatus.Failed;
            listener.OnProvideCoinFinished(result);
            break;
        }
      }, res => {
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] provide result: {0}", res);
        result.status = PurchaseResultStatus.Failed;
        listener.OnProvideCoinFinished(result);
      }, () => {
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] cancelled, due to server network error");
        result.status = PurchaseResultStatus.Failed;
        listener.OnProvideCoinFinished(result);
      });
    }

    private void retryPayments(TransactionAndroidRes paymentRes) {
      // Every transaction still in the inventory is reported again on each poll, flagged with
      // isRetry.
      foreach (var transaction in paymentRes.transactions) {
        this.listener.OnPaymentFinished(new PaymentResult {
          status = PaymentStatus.Finished,
          productId = transaction.productId,
          transaction = transaction,
          isRetry = true
        });
      }
    }
  }
}
