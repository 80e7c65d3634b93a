/*
 * A thin HTTP layer that turns typed requests into GET or POST connections and raw WWW results
 * back into typed responses. Protocol provides body serialization, request headers per URL, and
 * deserialization, so it must be set before any call. GET responses are decoded inline in the
 * finish handler. POST responses go through decodeResponse, which chooses a strategy by the
 * interfaces Protocol implements: text and binary decoding run on the thread pool and hand the
 * result back to the main thread. On the POST path, decode failures are raised through
 * OnDeserializeError, not the per-call onError.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace Lorroren.Http
{
	public class BasicAPI
	{

		/// <summary>
		/// Starts with an empty delegate, so raising the event needs no null check.
		/// </summary>
		public event Action<LorrorenHttpException> OnDeserializeError = delegate {};
		public IConnectionProtocol Protocol { get; set; }

		public Connection Get<Res>(string url, Action<Res> onFinish, Action<LorrorenHttpException> onError = null, Action onCancel = null) 
		{
			return this.getInternal(url, onFinish, onError, onCancel);
		}

		public Connection Post<Res>(string url, Action<Res> onSuccess = null, Action<LorrorenHttpException> onError = null, Action onCancel = null)
		{
			byte[] postData = null;
			
			try 
			{
				// If serialization throws, onCancel runs and the exception is rethrown, so no
				// connection is created.
				postData = Protocol.SerializeRequest();
			}
			catch(Exception e)
			{
				ValbeTec.StaticUnityLoggerT<HttpLogger>.LogException(e);
				if(onCancel != null)
				{
					onCancel();
				}
				
				throw e;
			}
			
			return this.postInternal(url, postData, onSuccess, onError, onCancel);
		}

		public Connection Post<Req,Res>(string url, Req req, Action<Res> onSuccess = null, Action<LorrorenHttpException> onError = null, Action onCancel = null)
		{
			byte[] postData = null;
			
			try
			{
				postData = Protocol.SerializeRequest<Req>(req);
			}
			catch(Exception e)
			{
				ValbeTec.StaticUnityLoggerT<HttpLogger>.LogException(e);
				if(onCancel != null)
				{
					onCancel();
				}

				throw e;
			}
			
			return this.postInternal(url, postData, onSuccess, onError, onCancel);
		}

		/* Imple methods. */
		private Connection getInternal<Res>(string url, Action<Res> onFinish, Action<LorrorenHttpException> onError, Action onCancel)
		{
			// Declared before the lambda so the closure can close the connection. It is assigned
			// from Start's return value, and the finish handler uses it.
			Connection conn = null;

			Action<UnityEngine.WWW> rawOnFinish = (UnityEngine.WWW www) =>
			{
				Res res;
				try
				{
					res = Protocol.DeserializeResponse<Res>(www);
				}
				catch (Exception e)
				{
					// A GET decode failure is wrapped as DecodeError and thrown out of the finish
					// handler; the connection is not closed here and onFinish is not called.
					throw new LorrorenHttpException(LorrorenHttpException.Reason.DecodeError, url, e);
				}
				
				// The connection is closed before user code sees the result.
				conn.Close();
				if(onFinish != null)
				{
					onFinish(res);
				}
			};
			
			conn = GetConnection.Create(url, Protocol.GetRequestHeaders(url))
								.SetEventHandlers(rawOnFinish, onError, onCancel)
								.Start();
			
			return conn;
		}
		
		private Connection postInternal<Res>(string url, byte[] postData, Action<Res> onSuccess, Action<LorrorenHttpException> onError, Action onCancel)
		{
			Connection conn = null;
			
			Action<UnityEngine.WWW> rawOnFinish = (www) =>
			{
				this.decodeResponse<Res>(www, (res) =>
				{
					conn.Close();
					if(onSuccess != null)
					{
						onSuccess(res);
					}
				});
			};
			
			conn = PostConnection.Create(url, postData, Protocol.GetRequestHeaders(url))
								.SetEventHandlers(rawOnFinish, onError, onCancel)
								.Start();
			
			return conn;
		}

		/// <summary>
		/// Subclasses can override this. The checks run in order, so a Protocol that implements
		/// both interfaces takes the text path.
		/// </summary>
		protected virtual void decodeResponse<Res>(UnityEngine.WWW www, Action<Res> callback)
		{
			if(Protocol is ITextResponseDeserializer)
			{
				this.decodeTextResponseAsync<Res>(www, callback);
			}
			else if(Protocol is IBinaryResponseDeserializer)
			{
				this.decodeBinaryResponseAsync<Res>(www, callback);
			}
			else
			{
				this.decodeResponseSync<Res>(www, callback);
			}
		}

		private void decodeTextResponseAsync<Res>(UnityEngine.WWW www, Action<Res> callback)
		{
			// Text, URL and headers are read on the calling thread; the worker uses only these
			// captured copies.
			string response = www.text;
			string url = www.url;
			Dictionary<string,string> headers = www.responseHeaders;
			ThreadPool.QueueUserWorkItem(new WaitCallback((o) => 
			{
				ITextResponseDeserializer deserializer;
				try
				{
				    deserializer = Protocol as ITextResponseDeserializer;
					Res res = deserializer.DeserializeResponse<Res>(response, url, headers);

					// The deserialization ran on a pool thread; the callback, and with it
					// conn.Close and onSuccess, is marshalled back to the main thread.
					Coroutines.LorrorenCoroutine.RunInMainThread(() => 
					{
						callback(res);
					});
				}
				catch(Exception e)
				{
					// The failure is also reported on the main thread. The callback is not
					// invoked, so onSuccess does not run.
					Coroutines.LorrorenCoroutine.RunInMainThread(() => 
					{
						ValbeTec.StaticUnityLoggerT<HttpLogger>.LogError(e);
						LorrorenHttpException ex = new LorrorenHttpException(LorrorenHttpException.Reason.DecodeError, www.url, e);
						this.OnDeserializeError(ex);
					}); 
				}
			}));
		}
		
		private void decodeBinaryResponseAsync<Res>(UnityEngine.WWW www, Action<Res> callback)
		{
			// Same flow as the text path, using the raw response bytes.
			byte[] response = www.bytes;
			string url = www.url;
			Dictionary<string,string> headers = www.responseHeaders;
			ThreadPool.QueueUserWorkItem(new WaitCallback((o) => 
			{
				IBinaryResponseDeserializer deserializer;
				try
				{
				    deserializer = Protocol as IBinaryResponseDeserializer;
					Res res = deserializer.DeserializeResponse<Res>(response, url, headers);
					
					Coroutines.LorrorenCoroutine.RunInMainThread(() => 
					{
						callback(res);
					});
				}
				catch(Exception e)
				{
					Coroutines.LorrorenCoroutine.RunInMainThread(() => {
						ValbeTec.StaticUnityLoggerT<HttpLogger>.LogError(e);
						LorrorenHttpException ex = new LorrorenHttpException(LorrorenHttpException.Reason.DecodeError, www.url, e);
						this.OnDeserializeError(ex);
					});
				}
			}));
		}
		
		/// <summary>
		/// Decodes on the current thread and calls the callback directly; any exception, including
		/// one from the callback, is reported as DecodeError.
		/// </summary>
		private void decodeResponseSync<Res>(UnityEngine.WWW www, Action<Res> callback)
		{
			try
			{
				Res res = Protocol.DeserializeResponse<Res>(www);
				callback(res);
			}
			catch(Exception e)
			{
				ValbeTec.StaticUnityLoggerT<HttpLogger>.LogError(e);
				LorrorenHttpException ex = new LorrorenHttpException(LorrorenHttpException.Reason.DecodeError, www.url, e);
				this.OnDeserializeError(ex);
			}
		}		
		
	}
}
