/*
 * Plain data classes for replies from the native store layer: setup, product lists, consumes, and
 * Android and iOS transactions. A non-empty error string marks a failure, and each ToString checks
 * for it before printing any other data, so the resulting log lines show the failure first.
 */
using System.Collections.Generic;
using System.Text;

namespace Lorroren.Purchase.Native {
  public class ConsumeRes {
    public string error;

    public override string ToString() {
      // A null or empty error prints empty braces.
      if (!string.IsNullOrEmpty(error)) {
        return string.Format("[Purchase] ConsumeRes={{error={0}}}", error);
      } else {
        return "[Purchase] ConsumeRes={}";
      }
    }
  }

  public class ProductListRes {
    public string error;
    public List<NativeProduct> products = new List<NativeProduct>();

    public override string ToString() {
      // An error hides any products. A null list, which PurchaseManagerStub sends, prints "{}",
      // while an empty list prints "[" and "]" on separate lines.
      if (!string.IsNullOrEmpty(error)) {
        return string.Format("[Purchase] ProductListResponse={{error={0}}}", error);
      } else if (products != null) {
        var str = new StringBuilder("[Purchase] ProductListResponse=[\n");
        foreach (var product in this.products) {
          str.Append("  ");
          str.Append(product);
          str.Append(",\n");
        }

        str.Append("]");

        return str.ToString();
      } else {
        return "[Purchase] ProductListResponse={}";
      }
    }
  }

  public class SetupRes {
    public bool succeeded;
    public string error;

    public override string ToString() {
      return string.Format("[Purchase] SetupRes={{succeeded={0}, error={1}}}", succeeded, error);
    }
  }

  public class TransactionIosRes {
    public string error;
    public string productId;
    public TransactionIos transaction;

    public override string ToString() {
      if (!string.IsNullOrEmpty(error)) {
        return string.Format("[Purchase] TransactionIosRes={{productId={0}, error={1}}}", productId, error);
      } else if (transaction != null) {
        return string.Format("[Purchase] TransactionIosRes={{{0}}}", transaction);
      } else {
        return "[Purchase] TransactionIosRes={}";
      }
    }

    /// <summary>
    /// A top-level error wins, then the transaction's own error, else null; for example, error ""
    /// with transaction.error "x" returns "x".
    /// </summary>
    public string Error {
      get {
        if (!string.IsNullOrEmpty(error)) {
          return error;
        } else if (transaction != null && !string.IsNullOrEmpty(transaction.error)) {
          return transaction.error;
        } else {
          return null;
        }
      }
    }
  }

  public class TransactionAndroidRes {
    public string error;
    public int responseCode;
    public List<TransactionAndroid> purchaseInfos = new List<TransactionAndroid>();

    /// <summary>
    /// This is the same list as purchaseInfos, not a copy, so changes through either name are seen
    /// by both.
    /// </summary>
    public List<TransactionAndroid> transactions {
      get { return this.purchaseInfos; }
    }

    public override string ToString() {
      if (!string.IsNullOrEmpty(error)) {
        return string.Format("[Purchase] TransactionAndroidRes={{error={0}, responseCode={1}}}", error, responseCode);
      } else if (transactions != null) {
        var str = new StringBuilder("[Purchase] TransactionAndroidRes=[\n");
        foreach (var transaction in transactions) {
          str.Append("  ");
          str.Append(transaction);
          str.Append(",\n");
        }

        str.Append("]");

        return str.ToString();
      } else {
        return "[Purchase] TransactionAndroidRes={}";
      }
    }
  }

  public class NativeProduct {
    public string productId;
    public float price;
    /// <summary>
    /// The display form of the price. ToString prints it under the "price" label instead of the
    /// numeric price.
    /// </summary>
    public string priceString;
    public string title;
    public string description;

    public override string ToString() {
      return string.Format("[Purchase] Product={{productId={0}, price={1}, title={2}, description={3}}}", productId, priceString, title, description);
    }
  }

  public class TransactionAndroid {
    public string itemType;
    public string productId;
    public string jsonPurchaseInfo;
    public string signature;
    public string payload;
    public string error;

    public override string ToString() {
      // The error field is not printed, so a failing transaction logs like a normal one.
      return string.Format("[Purchase] PaymentInfo={{itemType={0}, productId={1}, jsonPurchaseInfo={2}, signature={3}, payload={4}}}", itemType, productId, jsonPurchaseInfo, signature, payload);
    }
  }

  public class TransactionIos {
    public TransactionStatus status;
    public int eventTime;
    public string productId;
    public string transactionId;
    public int transactionDate;
    public string receipt;
    public string error;

    public override string ToString() {
      // eventTime, transactionDate and receipt are left out of the log text.
      return string.Format("[Purchase] TransactionIos={{status={0}, productId={1}, transactionId={2}, error={3}}}", status, productId, transactionId, error);
    }
  }
}
