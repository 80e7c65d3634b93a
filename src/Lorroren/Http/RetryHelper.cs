/*
 * Turns connection failures reported by the scheduler into either suspension for a later retry or
 * abandonment. Retryable operations are held in a static list until ResumeSuspendedConnections
 * re-enqueues them or CancelSuspendedConnections cancels them. Others raise OnAbandonConnection
 * and are then reset and cancelled. Listeners of OnFilterConnection can override the default
 * decision. OnFirstError fires only when the list goes from empty to one entry. Install must run
 * before any errors are handled; Uninstall detaches the handler and cancels whatever is still
 * suspended.
 */
using System;
using System.Collections.Generic;
using Lorroren.Signals;
using Lorroren.Coroutines;
using ValbeTec;

namespace Lorroren.Http
{
	public static class RetryHelper
	{
		/// <summary>
		/// Dispatched with the error reason and a message string.
		/// </summary>
		public static Signal<LorrorenHttpException.Reason,string> OnFirstError = new Signal<LorrorenHttpException.Reason,string>();
		public static Signal<FilterConnectionArg> OnFilterConnection = new Signal<FilterConnectionArg>();
		public static Signal<AbandonConnectionArg> OnAbandonConnection = new Signal<AbandonConnectionArg>();

		public class FilterConnectionArg
		{
			public FilterConnectionArg(LorrorenHttpException.Reason reason, IConnectionOperation ope, bool needsSuspend)
			{
				this.Reason = reason;
				this.ConnectionOperation = ope;
				this.NeedsSuspend = needsSuspend;
			}
			public LorrorenHttpException.Reason Reason { get; private set; }
			public IConnectionOperation ConnectionOperation { get; private set; }
			/// <summary>
			/// Settable, so OnFilterConnection listeners can flip the default decision; its value
			/// after dispatch is the one used.
			/// </summary>
			public bool NeedsSuspend { get; set; }
		}

		public class AbandonConnectionArg
		{
			public AbandonConnectionArg(LorrorenHttpException.Reason reason, IConnectionOperation ope)
			{
				this.Reason = reason;
				this.ConnectionOperation = ope;
			}
			
			public LorrorenHttpException.Reason Reason { get; private set; }
			public IConnectionOperation ConnectionOperation { get; private set; }

			public override string ToString ()
			{
				return string.Format ("[abandon] reason = {0}\n{1}", Reason.ToString(), ConnectionOperation);
			}
		}

		/// <summary>
		/// Shared static state across all connections; the methods here use no locking.
		/// </summary>
		private static List<IConnectionOperation> suspendedConnections = new List<IConnectionOperation>();

		public static void Install()
		{
			ConnectionOperationScheduler.OnConnectionError.AddListener(connectionErrorHandler);
		}

		public static void Uninstall()
		{
			ConnectionOperationScheduler.OnConnectionError.RemoveListener(connectionErrorHandler);
			CancelSuspendedConnections();
		}
		
		public static void ResumeSuspendedConnections()
		{
			// The list is copied and cleared before re-enqueueing, so an operation that fails
			// again is added to an empty list rather than the one being iterated.
			List<IConnectionOperation> copy = new List<IConnectionOperation>(suspendedConnections);
			suspendedConnections.Clear();

			copy.ForEach(ope => {
				ope.Reset();
				OperationScheduler<ConnectionOperationScheduler>.Enqueue(ope);
			});
		}
		
		public static void CancelSuspendedConnections()
		{
			// Reset comes before Cancel, the same order used for abandoned operations.
			suspendedConnections.ForEach(c => {
				c.Reset();
				c.Cancel ();
			});
			
			suspendedConnections.Clear();
		}

		public static bool HasSuspendedConnection
		{
			get { return 0 < suspendedConnections.Count; }
		}
		
		/// <summary>
		/// Returns the live list, not a copy; changes made through it alter the retry state.
		/// </summary>
		public static List<IConnectionOperation> SuspendedConnections
		{
			get { return suspendedConnections; }
		}

		private static void connectionErrorHandler(IConnectionOperation connectionOperation, LorrorenHttpException exception)
		{
			if(connectionOperation == null)
			{
				return;
			}

			// An operation that is already suspended is ignored, so it is never added twice.
			if(suspendedConnections.Contains(connectionOperation))
			{
				return;
			}

			bool needsSuspend = false;
			switch(exception.ErrorReason)
			{
			    case LorrorenHttpException.Reason.Offline:
			    case LorrorenHttpException.Reason.Timeout:
			    case LorrorenHttpException.Reason.NetworkError:
				    needsSuspend = true;
				    break;
			    case LorrorenHttpException.Reason.DecodeError:
			    case LorrorenHttpException.Reason.ClientError:
			    case LorrorenHttpException.Reason.ServerError:
					// For these reasons only a 404 is abandoned; a ServerError with status 500,
					// for example, is suspended.
					needsSuspend = (exception.StatusCode != System.Net.HttpStatusCode.NotFound);
				    break;
			    case LorrorenHttpException.Reason.Unknown:
			    case LorrorenHttpException.Reason.CallbackException:
			    default:
				    needsSuspend = false;
				    break;
			}

			var arg = new FilterConnectionArg(exception.ErrorReason, connectionOperation, needsSuspend);
			OnFilterConnection.Dispatch(arg);
			if(!arg.NeedsSuspend)
			{
				StaticUnityLoggerT<HttpLogger>.LogFormat("[HTTP Retry] abandon error \"{0}\"", exception.ErrorReason);
				AbandonConnectionArg abandonConnectionArg = new AbandonConnectionArg(exception.ErrorReason, connectionOperation);
				OnAbandonConnection.Dispatch(abandonConnectionArg);
				connectionOperation.Reset();
				connectionOperation.Cancel();
			}
			else
			{
				StaticUnityLoggerT<HttpLogger>.LogFormat("[HTTP Retry] an error arrived \"{0}\"", exception.ErrorReason);
				suspendedConnections.Add(connectionOperation);

				// True only on the transition from empty. Three timeouts before a resume therefore
				// dispatch OnFirstError once.
				if(suspendedConnections.Count == 1)
				{
					StaticUnityLoggerT<HttpLogger>.LogFormat("[HTTP Retry] signal OnFirstError");
					// The raw error text is preferred; exception.Message is the fallback when it
					// is null or empty.
					var message = string.IsNullOrEmpty(exception.RawErrorMessage) ? exception.Message : exception.RawErrorMessage;
					OnFirstError.Dispatch(exception.ErrorReason, message);
				}
			}
		}
	}
}
