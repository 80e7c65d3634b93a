/*
 * Request and response message types for the purchase endpoints used by PurchaseAPI and
 * PurchaseAgeLimitationAPI. Request types derive from ReqBase. Response types derive from ResBase
 * and are tagged with a MsgpackTypemap key that matches the endpoint path. The gain-log and
 * spent-log responses share a Log/Stat/Total layout and are both requested with PurchaseLogReq.
 * PurchasePayloadRes sits in the global namespace between the two Lorroren.Purchase.Server blocks.
 */
using System;
using System.Text;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.Purchase.Native;

namespace Lorroren.Purchase.Server
{
	public class PurchaseProvideReq : ReqBase
	{
		public string signedData;
		public string signature;
		public string nonce;

		public PurchaseProvideReq(string signedData, string signature, string nonce)
		{
			this.signedData = signedData;
			this.signature = signature;
			this.nonce = nonce;
		}

		/// <summary>
		/// Only the lengths of signedData and signature are printed, not their content, with 0 for
		/// null. Length counts characters, so a 1200-character signature prints as
		/// "signature=(1200bytes)". The nonce is printed in full.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[PurchaseInfo] {{signedData=({0}bytes), signature=({1}bytes), nonce={2}}}", (signedData == null ? 0 : signedData.Length), (signature == null ? 0 : signature.Length), nonce);
		}
	}

	[MsgpackTypemap("purchase/addCoin")]
	public class PurchaseProvideRes : ResBase
	{
		public PurchaseResultCode code;
		public string errorMessageId;

		public override string ToString()
		{
			return string.Format("[PurchaseProvideRes] {{code={0}, errorMessageId={1}}}", code, errorMessageId);
		}
	}
}

/// <summary>
/// Declared outside any namespace, so code in every namespace can name it without a using
/// directive.
/// </summary>
[MsgpackTypemap("purchase/payload")]
public class PurchasePayloadRes : ResBase
{
	public string nonce;

	public override string ToString()
	{
		return string.Format("[PurchasePayloadRes] nonce={0}", nonce);
	}
}

namespace Lorroren.Purchase.Server
{
	[MsgpackTypemap("purchase/productList")]
	public class PurchaseShopRes : ResBase
	{
		/// <summary>
		/// A separate wire type from Lorroren.Purchase.Product. It has no priceString, so that
		/// field has to be filled from somewhere else.
		/// </summary>
		public class Product
		{
			public int marketId;
			public string productId;
			public string title;
			public string description;
			public int paidCoin;
			public int premiumCoin;
			public double price;

			public override string ToString()
			{
				// For paidCoin 100, premiumCoin 10, price 120, productId "p1" and title "Pack",
				// this prints "Product={100(10)@120, p1, Pack}".
				return string.Format("Product={{{0}({1})@{2}, {3}, {4}}}", paidCoin, premiumCoin, price, productId, title);
			}
		}

		public Product[] list;

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// A null list prints a count of 0 and no product lines. Otherwise one line follows for
			// each product.
			sb.AppendFormat("[ProductListRes] products: {0}", (list == null ? 0 : list.Length));

			if (list != null)
			{
				foreach (Product product in list)
				{
					sb.AppendFormat("\n{0}", product);
				}
			}

			return sb.ToString();
		}
	}


	public class PurchaseClientLogReq : ReqBase
	{
		public string error;
		public long eventTime;
		public string productId;
		public TransactionStatus status;
		public string transactionId;
		public int transactionTime;
		public string receipt;

		/// <summary>
		/// productId is first taken from source and then overwritten by the transaction's productId
		/// when a transaction exists. With no transaction, eventTime, status, transactionId,
		/// transactionTime and receipt keep their default values. The transaction's transactionDate
		/// is stored in the int field transactionTime.
		/// </summary>
		public PurchaseClientLogReq(TransactionIosRes source)
		{
			this.error = source.Error;
			this.productId = source.productId;
			if (source.transaction != null)
			{
				TransactionIos transaction = source.transaction;
				this.eventTime = transaction.eventTime;
				this.productId = transaction.productId;
				this.status = transaction.status;
				this.transactionId = transaction.transactionId;
				this.transactionTime = transaction.transactionDate;
				this.receipt = transaction.receipt;
			}
		}

		public PurchaseClientLogReq(TransactionAndroidRes source)
		{
		}
	}
	public class PurchaseClientLogRes : ResBase
	{

	}



	/// <summary>
	/// The defaults start from lastLogId 0 and ask for at most 200 entries. GainLog and SpentLog
	/// both send this type.
	/// </summary>
	public class PurchaseLogReq : ReqBase
	{
		public long lastLogId = 0;
		public int limit = 200;
	}


	[MsgpackTypemap("purchase/purchaseGainLog")]
	public class PurchaseGainLogRes : ResBase
	{
		public class Log
		{
			public long coinGainLogId;          // uint64
			public float price;                 // 日本円での購入金額
			public int afterCoin;               // 記録後のコイン残高（有料・無料の合計値）
			public int deltaPaidCoin;           // 変動した有料コイン数
			public int deltaFreeCoin;           // 変動した無料コイン数
			public string note;                 // 補足情報
			public DateTime purchasedTime;      // 購入された日時

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendFormat(
					"[Log] coinGainLogId={0}, price={1}, deltaPaid={2}, deltaFree={3}, after={4}, note={5}, time={6}",
					coinGainLogId, price, deltaPaidCoin, deltaFreeCoin, afterCoin, note, purchasedTime
				);

				return sb.ToString();
			}
		}


		public class Stat
		{
			public int count;
			public bool hasNext;

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendFormat(
					"[Stat] count={0}, hasNext={1}",
					count, hasNext.ToString()
				);

				return sb.ToString();
			}
		}


		public class Total
		{
			public int paidCoin;      // 購入分の総数
			public int freeCoin;      // 景品の総数

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendFormat(
					"[Total] paid={0}, free={1}",
					paidCoin, freeCoin
				);

				return sb.ToString();
			}
		}

		/// <summary>
		/// All three fields start as null. string.Format renders a null total or stat as empty
		/// text, so ToString still works on a partly filled response.
		/// </summary>
		public Log[] log = null;
		public Stat stat = null;
		public Total total = null;

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// For total paid 500, free 20 and stat count 2, hasNext False, this yields a header,
			// then "  [Total] paid=500, free=20" and "  [Stat] count=2, hasNext=False", followed
			// by one indented line for each log entry.
			sb.AppendFormat("[PurchaseLogRes]\n  {0}\n  {1}", total, stat);

			if (log != null)
			{
				foreach (Log l in log)
				{
					sb.AppendFormat("\n  {0}", l.ToString());
				}
			}

			return sb.ToString();
		}
	}




	/// <summary>
	/// Mirrors PurchaseGainLogRes. Only the id and time field names, the header text and the
	/// typemap key differ.
	/// </summary>
	[MsgpackTypemap("purchase/purchaseSpentLog")]
	public class PurchaseSpentLogRes : ResBase
	{
		public class Log
		{
			public long coinSpentLogId;     // uint64
			public float price;             // 日本円での購入金額
			public int afterCoin;           // 記録後のコイン残高（有料・無料の合計値）
			public int deltaPaidCoin;       // 変動した有料コイン数
			public int deltaFreeCoin;       // 変動した無料コイン数
			public string note;             // 補足情報
			public DateTime spentTime;      // 購入された日時

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendFormat(
					"[Log] coinSpentLogId={0}, price={1}, deltaPaid={2}, deltaFree={3}, after={4}, note={5}, time={6}",
					coinSpentLogId, price, deltaPaidCoin, deltaFreeCoin, afterCoin, note, spentTime
				);

				return sb.ToString();
			}
		}


		public class Stat
		{
			public int count;
			public bool hasNext;

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendFormat(
					"[Stat] count={0}, hasNext={1}",
					count, hasNext.ToString()
				);

				return sb.ToString();
			}
		}


		public class Total
		{
			public int paidCoin;      // 使用した有料コインの総数
			public int freeCoin;      // 使用した無料コインの総数

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendFormat(
					"[Total] paid={0}, free={1}",
					paidCoin, freeCoin
				);

				return sb.ToString();
			}
		}

		public Log[] log = null;
		public Stat stat = null;
		public Total total = null;

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// A null log array leaves only the header, total and stat lines.
			sb.AppendFormat("[PurchaseSpentLogRes]\n  {0}\n  {1}", total, stat);

			if (log != null)
			{
				foreach (Log l in log)
				{
					sb.AppendFormat("\n  {0}", l.ToString());
				}
			}

			return sb.ToString();
		}
	}


	/// <summary>
	/// Carries only the master id of the limitation row being answered.
	/// PurchaseAgeLimitationAPI.Answer sends it.
	/// </summary>
	public class PurchaseAgeLimitationAnswerReq : ReqBase
	{
		public int purchaseAgeLimitationMstId;

		public PurchaseAgeLimitationAnswerReq(int purchaseAgeLimitationMstId)
		{
			this.purchaseAgeLimitationMstId = purchaseAgeLimitationMstId;
		}

		public override string ToString()
		{
			return string.Format("[PurchaseAgeLimitationAnswerReq] {{mstId={0}}}", purchaseAgeLimitationMstId);
		}
	}

	[MsgpackTypemap("purchase/ageLimitationAnswer")]
	public class PurchaseAgeLimitationAnswerRes : ResBase
	{
		public bool succeeded;
		public int errorMessageId;

		public override string ToString()
		{
			return string.Format("[PurchaseAgeRLimitationAnswer] {{succeeded={0}, errorMessageId={1}}}", succeeded, errorMessageId);
		}
	}

	/// <summary>
	/// Holds the same values as Lorroren.Purchase.PurchaseAgeLimitationStatus, with camelCase field
	/// names.
	/// </summary>
	[MsgpackTypemap("purchase/ageLimitationStatus")]
	public class PurchaseAgeLimitationStatusRes : ResBase
	{
		public int purchaseAgeLimitationMstId;
		public bool needsInquiry;
		public bool didInquiryToday;
		public bool underParentalControl;
		public float purchaseTotal;
		public float purchaseLimit;
		public override string ToString()
		{
			return string.Format("[PurchaseAgeLimitationStatus] {{mstId={0}, needsInquiry={1}, didInquiryToday={2}, parental={3}, purchaseTotal={4}, purchaseLimit={5}}}", purchaseAgeLimitationMstId, needsInquiry, didInquiryToday, underParentalControl, purchaseTotal, purchaseLimit);
		}
	}

	/// <summary>
	/// The only typemap here with a second argument of true. This is also the type that
	/// PurchaseAgeLimitationAPI.GetLimitations requests as an array.
	/// </summary>
	[MsgpackTypemap("purchase/ageLimitations", true)]
	public class PurchaseAgeLimitationsRes : ResBase
	{
		public int purchaseAgeLimitationMstId;
		public int purchaseAgeLimitationMstLawId;
		public int ageMin;
		public int ageMax;
		public bool underParentalControl;
		public float purchaseLimit;

		public override string ToString()
		{
			return string.Format("[PurchaseAgeLimitations] {{mstId={0}, lawId={1}, ageMin={2}, ageMax={3}, parental={4}, limit={5}}}", purchaseAgeLimitationMstId, purchaseAgeLimitationMstLawId, ageMin, ageMax, underParentalControl, purchaseLimit);
		}
	}
}
