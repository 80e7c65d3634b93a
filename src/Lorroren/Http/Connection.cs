/*
 * Wraps one HTTP request made through Unity's WWW class. A subclass supplies createWWW, and Start
 * hands a WwwOperation to the connection scheduler. That operation's progress, finish, error and
 * cancel callbacks come back here to record the outcome, fire the public events and then Close. As
 * an IEnumerator, the connection lets a coroutine yield on it until it succeeds or is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using UnityEngine;

using Lorroren.Common;
using Lorroren.Coroutines;


namespace Lorroren.Http
{
	public abstract class Connection : IEnumerator
	{
		/// <summary>
		/// Static hooks start as no-op delegates, so invoking them needs no null check.
		/// </summary>
		public static Action<IDisposable> OnDisposableCreated = (d) => {};
		public static Action<IDisposable> OnDisposableDisposed = (d) => {};
		public static Action<IDisposable> OnDisposableDrained = (d) => {};


		protected abstract WWW createWWW();


		public event Action<WWW> OnFinish;
		public event Action<LorrorenHttpException> OnError;
		public event Action OnCancel;
		public event Action<WWW> OnProgress;


		/// <summary>
		/// Start sets this and Close clears it; the Tag and Timeout setters forward to it only
		/// while it exists.
		/// </summary>
		private WwwOperation operation;
		protected WWW www;


		public object Tag
		{
			get
			{
				return tag;
			}

			set
			{
				tag = value;
				if (operation != null)
					operation.Tag = value;
			}
		}
		private object tag;

		public float Timeout
		{
			get
			{
				return timeout;
			}

			set
			{
				timeout = value;
				if (operation != null)
					operation.Timeout = value;
			}
		}
		private float timeout;

		public string Url
		{
			get;
			private set;
		}

		public Dictionary<string, string> Headers
		{
			get;
			set;
		}
	
		/// Response headers retrieved by WWW instance
		public Dictionary<string, string> ResponseHeaders
		{
			get
			{
				if (responseHeaders == null)
					responseHeaders = new Dictionary<string, string>();
				return responseHeaders;
			}
		}
		private Dictionary<string, string> responseHeaders = null;

		/// Response error retrieved from WWW instance
		public string ResponseError
		{
			get
			{
				return responseError;
			}
		}
		private string responseError = string.Empty;

		/// Response status code retrieved from WWW instance
		public System.Net.HttpStatusCode ErrorStatusCode
		{
			get;
			private set;
		}


		/// This property always return true.
		/// For setter see [DetachWWW()] method.
		[Obsolete("Call DetachWWW() instead to obtain ownership of WWW instance")]
		public bool AutoClose
		{
			get
			{
				return true;
			}

			set
			{
			}
		}


		/// Obtain WWW instance.
		/// Note that method returns null after first call.
		public WWW DetachWWW()
		{
			if (www != null && !detached)
			{
				detached = true;
				return www;
			}
			return null;
		}
		private bool detached = false;

	
		/// Get result of connection.
		public bool Succeeded
		{
			get;
			private set;
		}

		/// Get result of connection.
		public bool Cancelled
		{
			get;
			private set;
		}

		/// Get last exception.
		/// Can be null if petition not failed.
		public Exception LastError
		{
			get;
			private set;
		}


		public Connection SetEventHandlers(Action<WWW> onFinish, Action<LorrorenHttpException> onError = null, Action onCancel = null, Action<WWW> onProgress = null)
		{
			if (onFinish != null)
				OnFinish += onFinish;
			if (onError != null)
				OnError += onError;
			if (onProgress != null)
				OnProgress += onProgress;
			if (onCancel != null)
				OnCancel += onCancel;
			return this;
		}


		/// <summary>
		/// Does nothing while an operation exists. createWWWInternal is passed as the factory, so
		/// the WWW the operation builds is also stored here.
		/// </summary>
		public Connection Start()
		{
			if (operation == null)
			{
				operation = new WwwOperation(Url, createWWWInternal, Timeout, onFinish, onError, onCancel, onProgress);
				operation.Tag = tag;

                OperationScheduler<ConnectionOperationScheduler>.Enqueue(operation);
			}
			return this;
		}


		/// <summary>
		/// Runs after every finish, error and cancel callback, so a WWW not detached inside a
		/// handler is disposed as soon as that handler returns.
		/// </summary>
		public void Close()
		{
			if (operation != null)
			{
				if (!Cancelled)
					operation.Cancel();
				operation = null;
			}
			if (!detached && www != null)
			{
				www.Dispose();
				www = null;
			}
		}


		protected Connection(string url, Dictionary<string, string> headers = null)
		{
			Url = url;
			Headers = headers ?? new Dictionary<string, string>();

			// The default timeout comes from IConnectionConfig; operation is still null here, so
			// the setter only stores the value.
			IConnectionConfig config = DefaultContainer.Resolve<IConnectionConfig>();
			Timeout = config.GetRequestTimeout();
		}


		public Connection AddHeader(string field, string value)
		{
			Headers[field] = value;
			return this;
		}


		private WWW createWWWInternal()
		{
			www = createWWW();
			return www;
		}


		/// <summary>
		/// With no started operation, the cancel path runs directly and fires OnCancel and Close.
		/// Otherwise the operation's cancel reports back through onCancel.
		/// </summary>
		public void Cancel()
		{
			if (operation != null)
			{
				operation.Cancel();
			}
			else
			{
				onCancel();
				Cancelled = true;
			}
		}


		public override string ToString()
		{
			return string.Format("{0} {1}",
				GetType().Name,
				Url);
		}


		void onProgress(WWW www)
		{
			if (OnProgress != null)
				OnProgress.Invoke(www);
		}


		/// <summary>
		/// Headers are copied before OnFinish runs, so ResponseHeaders is already filled inside
		/// handlers.
		/// </summary>
		void onFinish(WWW www)
		{
			Succeeded = true;
			responseHeaders = www.responseHeaders;

			if (OnFinish != null)
				OnFinish.Invoke(www);

			Close();
		}


		/// <summary>
		/// Headers, the WWW error text and the status code are captured before OnError handlers
		/// run.
		/// </summary>
		void onError(LorrorenHttpException exception)
		{
			responseHeaders = www.responseHeaders;
			responseError = www.error;
			ErrorStatusCode = exception.StatusCode;
			LastError = exception;

			if (OnError != null)
				OnError.Invoke(exception);

			Close();
		}


		void onCancel()
		{
			Cancelled = true;

			if (OnCancel != null)
				OnCancel.Invoke();

			Close();
		}


		/// <summary>
		/// Null before the operation creates the WWW and after Close disposes it.
		/// </summary>
		public object Current
		{
			get
			{
				return www;
			}
		}


		/// <summary>
		/// A yielding coroutine keeps waiting while neither Succeeded nor Cancelled is set.
		/// </summary>
		public bool MoveNext()
		{
			return !Cancelled && !Succeeded;
		}


		public void Reset()
		{
		}
	}
}
