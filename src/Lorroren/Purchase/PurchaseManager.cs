using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Http;
using Lorroren.Purchase.Native;
using Lorroren.Purchase.Server;

namespace Lorroren.Purchase {
  public class PurchaseManager {
    private static PurchaseManager instance;
    private static HashSet<IPurchaseEventListener> purchaseEventListeners;
    private static bool initialized;

    private IPurchaseManager concreteManager;
    private PurchaseEventListener listenerProxy;
    private Product[] knownProducts = new Product[]{};
    private HashSet<PaymentResult> paidPayments = new HashSet<PaymentResult>();

    protected PurchaseManager() {
#if UNITY_EDITOR || UNITY_ANDROID
      concreteManager = new PurchaseManagerAndroid();
#elif UNITY_IOS
      concreteManager = new PurchaseManagerIos();
#else
      concreteManager = new PurchaseManagerStub();
#endif

      this.listenerProxy = new PurchaseEventListener(this);
      this.concreteManager.RegisterListener(this.listenerProxy);
    }

    static PurchaseManager() {
      PurchaseManager.purchaseEventListeners = new HashSet<IPurchaseEventListener>();
      PurchaseManager.instance = new PurchaseManager();
    }

    public static void Initialize(Action<InitializeResult> callback) {
      if (initialized) {
        callback(new InitializeResult{succeeded = true});
        return;
      }

      instance.concreteManager.Initialize(res => {
        if (res.succeeded) {
          ValbeTec.StaticUnityLoggerT<PurchaseLogger>.Log("[Purchase] Initialized purchaseManager");
          initialized = true;
        } else {
          ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogErrorFormat("[Purchase] Failed to initialized purchaseManager: {0}", res.error);
        }

        callback(new InitializeResult{succeeded = res.succeeded, error = res.error});
      });
    }

    public static bool FeatureAvailable {
      get { return initialized; }
    }

    public static void AddPurchaseEventListener(IPurchaseEventListener listener) {
      PurchaseManager.purchaseEventListeners.Add(listener);
    }
    public static void RemovePurchaseEventListener(IPurchaseEventListener listener) {
      PurchaseManager.purchaseEventListeners.Remove(listener);
    }

    public static void GetProductList(Action<Product[]> onSuccess, Action<TelvonexResError> onError, Action onCancel = null) {
      PurchaseAPI.GetProductList(serverRes => {
        if (serverRes.list.Length == 0) {
          ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogWarning("[Purchase] got empty product list from server");
        } else {
          ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] got products from server: {0}", serverRes);
        }

        var productIds = serverRes.list.Select(serverProduct => serverProduct.productId).ToArray();
        instance.concreteManager.GetProductList(productIds, res => {
          instance.knownProducts = mergeProducts(serverRes.list, res.products);
          onSuccess(instance.knownProducts);
        });
      }, onError, onCancel);
    }

    public static void StartPayment(string productId) {
      instance.concreteManager.StartPayment(productId);
    }

    public static void StartProvidingCoin(PaymentResult payment) {
      instance.concreteManager.ProvideCoin(payment);
    }

    public static void GetPaidPayments(Action<ICollection<PaymentResult>> callback) {
      callback(instance.paidPayments);
    }

    [Conditional("UNITY_IOS")]
    public static void ClearUnfinishedTransactions() {
    }

    private static Product[] mergeProducts(IEnumerable<PurchaseShopRes.Product> serverProducts,
                                           IEnumerable<NativeProduct> nativeProducts) {
      var products = serverProducts.Select(serverProduct => {
        var product = new Product {
          marketId = serverProduct.marketId,
          productId = serverProduct.productId,
          price = serverProduct.price,
          title = serverProduct.title,
          description = serverProduct.description,
          paidCoin = serverProduct.paidCoin,
          premiumCoin = serverProduct.premiumCoin
        };
        if (nativeProducts != null) {
          var nativeProduct = nativeProducts.FirstOrDefault(p => p.productId == product.productId);
          if (nativeProduct != null) {
            product.price = nativeProduct.price;
            product.priceString = nativeProduct.priceString;
          }
        }

        if (string.IsNullOrEmpty(product.priceString)) {
          product.priceString = "¥ " + product.price;
        }

        return product;
      });

      return products.ToArray();
    }

    internal void onPaymentStarted(string productId) {
      foreach (var listener in PurchaseManager.purchaseEventListeners) {
        listener.OnPaymentStarted(productId);
      }
    }

    internal void onPaymentFinished(PaymentResult result) {
      ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] onPaymentFinished: {0}", result);

      if (result.status == PaymentStatus.Finished) {
        if (paidPayments.Contains(result)) {
          return;
        }

        paidPayments.Add(result);
      }

      foreach (var listener in PurchaseManager.purchaseEventListeners) {
        listener.OnPaymentFinished(result);
      }
    }

    internal void onProvideCoinFinished(PurchaseResult result) {
      var payment = paidPayments.FirstOrDefault(p => p.productId == result.productId);
      if (payment != null) {
        paidPayments.Remove(payment);
      }

      var product = knownProducts.FirstOrDefault(p => result.productId == p.productId);
      if (product != null) {
        result.title = product.title;
      }

      foreach (var listener in PurchaseManager.purchaseEventListeners) {
        listener.OnProvideCoinFinished(result);
      }
    }
  }

  class PurchaseEventListener : IPurchaseEventListener {
    private PurchaseManager purchaseManager;

    public PurchaseEventListener(PurchaseManager purchaseManager) {
      this.purchaseManager = purchaseManager;
    }

    public void OnPaymentStarted(string productId) {
      this.purchaseManager.onPaymentStarted(productId);
    }

    public void OnPaymentFinished(PaymentResult payment) {
      this.purchaseManager.onPaymentFinished(payment);
    }

    public void OnProvideCoinFinished(PurchaseResult result) {
      this.purchaseManager.onProvideCoinFinished(result);
    }
  }
}
