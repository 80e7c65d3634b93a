/*
 * Static wrappers over the purchase server endpoints. Each call resolves IPurchaseConfig from
 * DefaultContainer on every invocation, takes the endpoint URL from it and posts through
 * TelvonexMsgPackDataAPI. The response envelope is then unwrapped: its payload goes to onSuccess
 * and the first entry of its errors goes to onLogicalError. Every method returns the Connection
 * from the post. The age-limitation calls for limits and status log logical errors instead of
 * handing them to the caller.
 */
using System;

using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Http;


namespace Lorroren.Purchase.Server
{


	public static class PurchaseAPI
	{
		/// <summary>
		/// onCancel may be omitted because the wrapper checks it for null. onSuccess and
		/// onLogicalError are called without a check, so they must be non-null whenever their path
		/// runs.
		/// </summary>
		public static Connection GetProductList(Action<PurchaseShopRes> onSuccess, Action<TelvonexResError> onLogicalError, Action onCancel = null)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			// Only errors[0] is forwarded and any further errors are dropped. An envelope with an
			// empty errors array would throw IndexOutOfRangeException here.
			return TelvonexMsgPackDataAPI.Post<PurchaseShopRes>(url: purchaseConfig.GetProductListUrl(),
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: (res) => { onLogicalError(res.errors[0]); },
				onCancel: () => {
					if (onCancel != null)
					{
						onCancel();
					}
				});
		}


		/// <summary>
		/// Unlike GetProductList, onCancel has no default value, but null is still accepted because
		/// the lambda checks it.
		/// </summary>
		public static Connection GetPayload(Action<PurchasePayloadRes> onSuccess, Action<TelvonexResError> onLogicalError, Action onCancel)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			return TelvonexMsgPackDataAPI.Post<PurchasePayloadRes>(url: purchaseConfig.GetPayloadUrl(),
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: (res) => { onLogicalError(res.errors[0]); },
				onCancel: () => {
					if (onCancel != null)
					{
						onCancel();
					}
				}
			);
		}

		/// <summary>
		/// The request body is posted with the two-type-argument Post. The caller receives
		/// PurchaseProvideRes, whose code and errorMessageId describe the outcome.
		/// </summary>
		public static Connection ProvideProduct(PurchaseProvideReq req, Action<PurchaseProvideRes> onSuccess, Action<TelvonexResError> onLogicalError, Action onCancel)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			return TelvonexMsgPackDataAPI.Post<PurchaseProvideReq, PurchaseProvideRes>(url: purchaseConfig.GetProvideUrl(),
				req: req,
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: (res) => { onLogicalError(res.errors[0]); },
				onCancel: () =>
				{
					if (onCancel != null)
					{
						onCancel();
					}
				}
			);
		}


		/// <summary>
		/// Both callbacks take no arguments, so the PurchaseClientLogRes body and any error detail
		/// are discarded. No cancel handler is passed.
		/// </summary>
		public static Connection ClientLog(PurchaseClientLogReq req, Action onSuccess, Action onLogicalError)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			return TelvonexMsgPackDataAPI.Post<PurchaseClientLogReq, PurchaseClientLogRes>(url: purchaseConfig.GetClientLogUrl(),
				req: req,
				onSuccess: (res) => { onSuccess(); },
				onLogicalError: (res) => { onLogicalError(); },
				onCancel: null
				);
		}


		/// <summary>
		/// Null is passed for the logical-error and cancel handlers, so only a successful response
		/// reaches the caller. The paging fields of req choose which slice of the gain log comes
		/// back.
		/// </summary>
		public static Connection GainLog(PurchaseLogReq req, Action<PurchaseGainLogRes> onSuccess)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();

			return TelvonexMsgPackDataAPI.Post<PurchaseLogReq, PurchaseGainLogRes>(
				url: purchaseConfig.GetGainLogUrl(),
				req: req,
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: null,
				onCancel: null
			);
		}


		/// <summary>
		/// Same shape as GainLog, but it uses the spent-log URL and response type.
		/// </summary>
		public static Connection SpentLog(PurchaseLogReq req, Action<PurchaseSpentLogRes> onSuccess)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();

			return TelvonexMsgPackDataAPI.Post<PurchaseLogReq, PurchaseSpentLogRes>(
				url: purchaseConfig.GetSpentLogUrl(),
				req: req,
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: null,
				onCancel: null
			);
		}
	}



	public static class PurchaseAgeLimitationAPI
	{
		/// <summary>
		/// The payload is an array of limitation rows. A logical error is formatted into the log
		/// rather than forwarded, so the caller's onSuccess simply never runs in that case.
		/// </summary>
		public static Connection GetLimitations(Action<PurchaseAgeLimitationsRes[]> onSuccess)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			return TelvonexMsgPackDataAPI.Post<PurchaseAgeLimitationsRes[]>(url: purchaseConfig.GetAgeLimitationsUrl(),
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: (error) => { PurchaseLogger.LogErrorFormat("[Purchase] {0}", error); },
				onCancel: null
			);
		}
		public static Connection GetStatus(Action<PurchaseAgeLimitationStatusRes> onSuccess)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			return TelvonexMsgPackDataAPI.Post<PurchaseAgeLimitationStatusRes>(url: purchaseConfig.GetAgeLimitationStatusUrl(),
				onSuccess: (res) => { onSuccess(res.payload); },
				onLogicalError: (error) => { PurchaseLogger.LogErrorFormat("[Purchase] {0}", error); },
				onCancel: null
			);
		}
		/// <summary>
		/// onSuccess gets no arguments, so the succeeded and errorMessageId fields of
		/// PurchaseAgeLimitationAnswerRes are not passed on.
		/// </summary>
		public static Connection Answer(PurchaseAgeLimitationAnswerReq req, Action onSuccess, Action<TelvonexResError> onLogicalError)
		{
			IPurchaseConfig purchaseConfig = DefaultContainer.Resolve<IPurchaseConfig>();
			return TelvonexMsgPackDataAPI.Post<PurchaseAgeLimitationAnswerReq, PurchaseAgeLimitationAnswerRes>(url: purchaseConfig.GetAgeLimitationsAnswerUrl(),
				req: req,
				onSuccess: (res) => { onSuccess(); },
				onLogicalError: (res) => { onLogicalError(res.errors[0]); },
				onCancel: null
			);
		}
	}
}
