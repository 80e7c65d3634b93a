/*
 * Plain data holders for the purchase flow: the outcome of store initialization, a store product
 * with its coin amounts and price, the result of one payment, a final purchase result, and
 * age-limitation rows and status. Each type only carries fields, and most override ToString for
 * log output.
 */
namespace Lorroren.Purchase
{
	public class InitializeResult
	{
		public bool succeeded;
		public string error;

		public override string ToString()
		{
			return string.Format("[Purchase] InitializeResult={{succeeded={0}, error={1}}}", succeeded, error);
		}
	}

	public class Product
	{
		public int marketId;
		public string productId;
		public string priceString;

		public string title;
		public string description;
		public int paidCoin;
		public int premiumCoin;
		public double price;

		public override string ToString()
		{
			return string.Format("[Product] {{paidCoin={0}, premiumCoin={1}, price={2}, productId={3}, title={4}}}", paidCoin, premiumCoin, price, productId, title);
		}
	}

	public class PaymentResult
	{
		public string productId;
		public string error;
		public PaymentStatus status;
		public object transaction;
		public bool isRetry;

		public bool HasError
		{
			// An empty string counts as no error, the same as null.
			get { return !string.IsNullOrEmpty(error); }
		}

		/// <summary>
		/// The as-cast yields null both when no transaction is stored and when the stored object is
		/// not a T, so callers cannot tell these two cases apart.
		/// </summary>
		public T GetTransaction<T>() where T : class
		{
			return transaction as T;
		}

		public override string ToString()
		{
			return string.Format("[Payment] PaymentResult={{status={0}, productId={1}, error={2}, transaction={3}}}", status, productId, error, transaction);
		}

		/// <summary>
		/// Equality looks only at productId, so two results for the same product compare equal even
		/// when their status, error or transaction differ; two results whose productId is null also
		/// compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(obj, this)) return true;
			if (!(obj is PaymentResult)) return false;
			return productId == (obj as PaymentResult).productId;
		}

		/// <summary>
		/// A null productId hashes as the empty string, so a null id and an empty id share a hash
		/// code but are not Equal, which the hashing contract allows.
		/// </summary>
		public override int GetHashCode()
		{
			string productId = this.productId ?? string.Empty;
			return productId.GetHashCode();
		}
	}

	public class PurchaseResult
	{
		public PurchaseResultStatus status;
		public string productId;
		public string title;

		public override string ToString()
		{
			return string.Format("[PurchaseInfo] {0} - {1}", status, title);
		}
	}

	public class PurchaseAgeLimitation
	{
		public int PurchaseAgeLimitationMstId;
		public int PurchaseAgeLimitationMstLawId;
		public int AgeMin;
		public int AgeMax;
		public bool UnderParentalControl;
		public float PurchaseLimit;
	}
	public class PurchaseAgeLimitationStatus
	{
		public int PurchaseAgeLimitationMstId;
		public bool NeedsInquiry;
		public bool DidInquiryToday;
		public bool UnderParentalControl;
		public float PurchaseTotal;
		public float PurchaseLimit;
	}
}
