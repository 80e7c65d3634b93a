/*
 * Drives one WWW request through repeated scheduler updates. The first foreground-thread update
 * builds the WWW through the supplied factory. Later updates report progress and watch an idle
 * timeout, and completion sets resultStatus and then calls the finish or error callback. Errors
 * become a LorrorenHttpException chosen by timeout, reachability and status code. Each callback is
 * guarded so that a throwing handler is only logged, and when a handler is set, the matching
 * scheduler signal follows it.
 */
using System;
using System.Threading;

using UnityEngine;

using Lorroren.Coroutines;

using ValbeTec;


namespace Lorroren.Http
{
	/// Тяжелый объект, подходящий только для использования внутри Connection.
	public class WwwOperation : BasicOperation, IConnectionOperation
	{
		public enum ErrorReason
		{
			NetworkError,
			Timeout,
		}


		public object Tag
		{
			get;
			set;
		}

		public float Timeout
		{
			get;
			set;
		}

		public string Url
		{
			get;
			private set;
		}

		public WWW Www { get { return www; } }


		/// <summary>
		/// Dropping www makes the next update build a fresh one through the factory.
		/// </summary>
		public override void Reset()
		{
			base.Reset ();
			www = null;
		}


		/// <summary>
		/// Cancelling here only runs the cancel handlers and then reports true.
		/// </summary>
		protected override bool cancel()
		{
			invokeCancel();
			return true;
		}


		protected override void update()
		{
			if (www == null)
			{
				// Returns without creating the WWW on a background thread, which leaves creation
				// to a later update on a foreground thread.
				if (Thread.CurrentThread.IsBackground)
					return;

				WwwLogger.LogFormat("[www] start {0}", Url);

				www = wwwFactory();
				startTime = Time.time;
			}

			bool timedout = false;
			if (!www.isDone)
			{
				// The timeout measures time without progress, because any increase restarts the
				// clock. With Timeout 10 and progress stuck at 0.4 from time 5, the update at time
				// 15 or later sets timedout.
				if (progress < www.progress)
				{
					startTime = Time.time;
					progress = www.progress;
				}

				if (Time.time - startTime >= Timeout)
					timedout = true;
				else
				{
					invokeProgress(www);
					return;
				}
			}

			// Reached when the WWW is done or the idle timeout has expired. A WWW error takes
			// precedence over the timeout when both apply.
			WwwLogger.LogFormat("[www] end {0}", Url);

			// на случай если с последнего Update успели выщелкнуть и onFinish и onError
			if (resultStatus.HasValue)
				return;

			// ответ получен с ошибкой
			if (www.error != null)
			{
				resultStatus = OperationResultStatus.Failed;
				processConnectionError(ErrorReason.NetworkError, www);
			}
			// отвалились по таймауту
			else if (timedout)
			{
				resultStatus = OperationResultStatus.Failed;
				processConnectionError(ErrorReason.Timeout, www);
			}
			// получили ответ без ошибок
			else
			{
				resultStatus = OperationResultStatus.Succeeded;
				invokeFinish(www);
			}
		}


		/// <summary>
		/// Error is stored before the handlers run. For example, a request with no status code
		/// gives NetworkError when the network is reachable and Offline when it is not. A 404 gives
		/// ClientError and a 503 gives ServerError.
		/// </summary>
		void processConnectionError(ErrorReason reason, WWW www)
		{
			LorrorenHttpException exception;

			if (reason == ErrorReason.Timeout)
			{
				exception = new LorrorenHttpException(LorrorenHttpException.Reason.Timeout, "Request timeout", www);
			}
			else if (!www.HasErrorStatusCode())
			{
				if (Util.Reachability.Reachable)
					exception = new LorrorenHttpException(LorrorenHttpException.Reason.NetworkError, www);
				else
					exception = new LorrorenHttpException(LorrorenHttpException.Reason.Offline, "Network is offline", www);
			}
			else
			{
				int statusCode = www.ErrorStatusCode();
				if (statusCode < 500)
					exception = new LorrorenHttpException(LorrorenHttpException.Reason.ClientError, www);
				else
					exception = new LorrorenHttpException(LorrorenHttpException.Reason.ServerError, www);
			}

			Error = exception;
			invokeError(exception);
		}


		void invokeProgress(WWW www)
		{
			if (onProgress == null)
				return;

			try
			{
				onProgress(www);
			}
			catch (Exception ex)
			{
				WwwLogger.LogErrorFormat("Exception on Connection.OnProgress handler: {0}", Url);
				WwwLogger.LogException(ex);
			}
		}


		/// <summary>
		/// A handler exception is logged rather than rethrown, so OnWwwFinish is still dispatched;
		/// with no handler set, the method returns before that dispatch.
		/// </summary>
		void invokeFinish(WWW www)
		{
			if (onFinish == null)
				return;

			try
			{
				onFinish(www);
			}
			catch (Exception ex)
			{
				WwwLogger.LogErrorFormat("Exception on Connection.OnFinish handler: {0}", Url);
				WwwLogger.LogException(ex);
			}

			ConnectionOperationScheduler.OnWwwFinish.Dispatch(this);
		}


		/// <summary>
		/// The warning is logged even without a handler, but OnConnectionError is dispatched only
		/// when one is set.
		/// </summary>
		void invokeError(LorrorenHttpException exception)
		{
			WwwLogger.LogWarningFormat("[www] error {0}", exception);

			if (onError == null)
				return;

			try
			{
				onError(exception);
			}
			catch (Exception ex)
			{
				WwwLogger.LogErrorFormat("Exception on Connection.OnError: {0}", Url);
				WwwLogger.LogException(ex);
			}

			ConnectionOperationScheduler.OnConnectionError.Dispatch(this, exception);
		}


		/// <summary>
		/// Uses the same guard as invokeFinish and ends by dispatching OnWwwCancel.
		/// </summary>
		void invokeCancel()
		{
			WwwLogger.LogWarningFormat("[www] cancelled {0}", Url);

			if (onCancel == null)
				return;

			try
			{
				onCancel();
			}
			catch (Exception ex)
			{
				WwwLogger.LogErrorFormat("Exception on Connection.OnCancel: {0}", Url);
				WwwLogger.LogException(ex);
			}

			ConnectionOperationScheduler.OnWwwCancel.Dispatch(this);
		}


		/// <summary>
		/// When Connection.Start builds the operation, wwwFactory is createWWWInternal. startTime
		/// and progress hold the idle-timeout baseline.
		/// </summary>
		Func<WWW> wwwFactory;
		WWW www;
		Action<WWW> onFinish;
		Action<LorrorenHttpException> onError;
		Action onCancel;
		Action<WWW> onProgress;
		float startTime;
		float progress;


		public WwwOperation(string url,
			Func<WWW> wwwFactory,
			float timeout,
			Action<WWW> onFinish = null,
			Action<LorrorenHttpException> onError = null,
			Action onCancel = null,
			Action<WWW> onProgress = null)
		{
			Url = url;
			this.wwwFactory = wwwFactory;
			Timeout = timeout;
			this.onFinish = onFinish;
			this.onError = onError;
			this.onProgress = onProgress;
			this.onCancel = onCancel;
		}


		public override string ToString()
		{
			return string.Format("{0} {1}",
				GetType().Name,
				Url);
		}
	}
}
