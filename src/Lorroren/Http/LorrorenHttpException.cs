using System;
using System.Net;

using UnityEngine;


namespace Lorroren.Http
{
	/// <summary>
	/// Failure of a connection or of decoding its response. ErrorReason tells which; StatusCode
	/// and RawErrorMessage come from the WWW when there is one.
	/// </summary>
	public class LorrorenHttpException : Exception
	{
		public enum Reason
		{
			Unknown,
			Offline,
			Timeout,
			NetworkError,
			DecodeError,
			ClientError,
			ServerError,
			CallbackException,
		}


		public Reason ErrorReason
		{
			get;
			private set;
		}

		/// 0 when the response carried no HTTP error status.
		public HttpStatusCode StatusCode
		{
			get;
			private set;
		}

		/// The error text of the WWW, or null.
		public string RawErrorMessage
		{
			get;
			private set;
		}


		public LorrorenHttpException(Reason reason, WWW www)
			: this(reason, www.error, www)
		{
		}

		public LorrorenHttpException(Reason reason, string message, WWW www)
			: base(message)
		{
			ErrorReason = reason;
			RawErrorMessage = www.error;
			if (www.HasErrorStatusCode())
				StatusCode = (HttpStatusCode)www.ErrorStatusCode();
		}

		public LorrorenHttpException(Reason reason, string url, Exception innerException)
			: base(string.Format("{0} {1}", reason, url), innerException)
		{
			ErrorReason = reason;
		}
	}
}
