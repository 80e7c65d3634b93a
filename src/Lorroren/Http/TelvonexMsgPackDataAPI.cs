/*
 * Sends encrypted, MsgPack-encoded POST requests through one shared BasicAPI and sorts each
 * decoded response into a success or a logical-error callback. The static constructor installs
 * DefaultProtocol and forwards BasicAPI's deserialize errors to this class's event. The Protocol
 * property lets callers swap that protocol for all later requests. Each Post overload gives
 * BasicAPI a wrapper callback that checks the TelvonexResContainer with HasError and passes either
 * the whole container or its parts to the matching handler. DefaultProtocol wraps request data in
 * a TelvonexReqContainer, packs it and encrypts it, and decodes responses by decrypting and then
 * unpacking.
 */
#region

using System;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Crypto;
using MsgPack;
using UnityEngine;

#endregion

namespace Lorroren.Http
{
    public class TelvonexMsgPackDataAPI
    {
        #region Fields

        /// <summary>
        /// All Post overloads and the Protocol property go through this one static instance, so a
        /// protocol change affects every later request from any caller.
        /// </summary>
        private static BasicAPI basicAPI = new BasicAPI();

	    #endregion

		#region Constructors

        static TelvonexMsgPackDataAPI()
        {
            basicAPI = new BasicAPI();
            basicAPI.Protocol = new DefaultProtocol();
            // The lambda reads the event each time an error occurs, so handlers added after this
            // constructor has run still receive errors.
            basicAPI.OnDeserializeError += exception => OnDeserializeError(exception);
        }

        #endregion

        #region Events

        /// <summary>
        /// Starting with an empty delegate means that raising the event with no subscribers does
        /// nothing instead of throwing.
        /// </summary>
        public static event Action<LorrorenHttpException> OnDeserializeError = delegate { };

		#endregion

        #region Properties

        /// <summary>
        /// Setting this changes how every later request is serialized and given headers, and how
        /// every later response is decoded.
        /// </summary>
        public static IConnectionProtocol Protocol
        {
            get
            {
                return basicAPI.Protocol;
            }

            set
            {
                basicAPI.Protocol = value;
            }
        }

        #endregion

        #region Methods

        //Post用メソッド1
        //SendDataに自由な型を入れ、レスポンスを TelvonexResContainer<ResData> で受け取る
        public static Connection Post<Req,Res>(
            string url,
            Req req,
            Action<TelvonexResContainer<Res>> onSuccess,
            Action<TelvonexResContainer<Res>> onLogicalError = null,
            Action onCancel = null)  where Req : TelvonexReqBase
        {
            // The response is always decoded as a TelvonexResContainer and the wrapper then routes
            // it. When HasError is true and no onLogicalError is given, the response is dropped
            // and onSuccess is not called.
            return basicAPI.Post<Req, TelvonexResContainer<Res>>(
                url,
                req,
                container =>
                {
                    if (!container.HasError())
                    {
                        if (onSuccess != null)
                        {
                            onSuccess(container);
                        }
                    }
                    else if (onLogicalError != null)
                    {
                        onLogicalError(container);
                    }
                },
                onCancel: onCancel);
        }

        //Post用メソッド2
        //SendDataは何も入れず、レスポンスを TelvonexResContainer<ResData>　で受け取る
        public static Connection Post<Res>(
            string url,
            Action<TelvonexResContainer<Res>> onSuccess,
            Action<TelvonexResContainer<Res>> onLogicalError = null,
            Action onCancel = null)
        {
            // The cast gives the lambda a concrete delegate type, so the BasicAPI.Post overload
            // without a request can be chosen and Res can be inferred.
            return basicAPI.Post(
                url,
                (Action<TelvonexResContainer<Res>>)(container =>
                    {
                        if (!container.HasError())
                        {
                            if (onSuccess != null)
                            {
                                onSuccess(container);
                            }
                        }
                        else if (onLogicalError != null)
                        {
                            onLogicalError(container);
                        }
                    }),
                onCancel: onCancel);
        }

        //Post用メソッド3
        //SendDataに自由な型を入れ、レスポンスを ResData のみで受け取る
	    public static Connection Post<Req, Res>(
		    string url,
		    Req req,
		    Action<Res> onSuccess,
		    Action<TelvonexResError, Res> onLogicalError = null,
		    Action onCancel = null) where Req : TelvonexReqBase
	    {
		    return basicAPI.Post<Req, TelvonexResContainer<Res>>(
			    url,
			    req,
			    container =>
			    {
				    if (!container.HasError())
				    {
					    if (onSuccess != null)
					    {
						    // Only the payload reaches onSuccess; the container's error part is
						    // not passed on.
						    onSuccess(container.data);
					    }
				    }
				    else if (onLogicalError != null)
				    {
					    // The data is passed together with the error, so handlers can read
					    // whatever payload the error response carried.
					    onLogicalError(container.error, container.data);
				    }
			    },
			    onCancel: onCancel);
	    }

        //Post用メソッド4
        //SendDataは何も入力せず、レスポンスを ResData　のみで受け取る
        public static Connection Post<Res>(
            string url,
            Action<Res> onSuccess,
            Action<TelvonexResError, Res> onLogicalError = null,
            Action onCancel = null)
        {
            return basicAPI.Post(
                url,
                (Action<TelvonexResContainer<Res>>)(container =>
                {
                    if (!container.HasError())
                    {
                        if (onSuccess != null)
                        {
                            onSuccess(container.data);
                        }
                    }
                    else if (onLogicalError != null)
                    {
                        onLogicalError(container.error, container.data);
                    }
                }),
                onCancel: onCancel);
        }

        #endregion

        #region Types

        /// <summary>
        /// Implements both the request-side protocol and the binary response decoder, so one
        /// instance handles both directions. Most of its methods are virtual so a subclass can
        /// change them.
        /// </summary>
        protected class DefaultProtocol : IConnectionProtocol, IBinaryResponseDeserializer
        {
            #region Constructors

            public DefaultProtocol()
            {
            }

            #endregion

            #region Methods

            //リクエストをデータをmsgpackでくるむ
            public virtual byte[] SerializeRequest<Req>(Req reqData)
            {
                // Every payload is wrapped in TelvonexReqContainer before packing, so the server
                // always sees the same envelope.
                var req = new TelvonexReqContainer<Req>(reqData);
                var reqBytes = new ObjectPacker().Pack(req);

                // The key is resolved from DefaultContainer on every call, so a changed
                // IConnectionConfig takes effect on the next request.
                var body = BasicCrypto.Encrypt(DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey(), reqBytes);
                return body;
            }

            //リクエストをデータをmsgpackでくるむ
            public virtual byte[] SerializeRequest()
            {
                // When there is no payload, a container holding a null string is still packed, so
                // the request keeps the same envelope as the typed overload.
                var req = new TelvonexReqContainer<string>(null);
                var reqBytes = new ObjectPacker().Pack(req);

                var body = BasicCrypto.Encrypt(DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey(), reqBytes);
                return body;
            }

            // WWWからResを返すところまでやる
            public virtual Res DeserializeResponse<Res>(WWW resData)
            {
                // Only the body, URL and response headers of the WWW are taken; the byte-array
                // overload does the decoding.
                return DeserializeResponse<Res>(
                    resData.bytes,
                    resData.url,
                    resData.responseHeaders);
            }

            // WWWからResを返すところまでやる
            public Res DeserializeResponse<Res>(
                byte[] response,
                string url,
                Dictionary<string, string> responseHeader)
            {
                // The steps run in the reverse order of SerializeRequest: the response is
                // decrypted with the same configured key and then unpacked into Res.
                var bytes = BasicCrypto.Decrypt(DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey(), response);
                var packer = new ObjectPacker();
                return packer.Unpack<Res>(bytes);
            }

            // POSTのHeaderの設定
            public virtual Dictionary<string, string> GetRequestHeaders(string url)
            {
                // A new dictionary is built on each call, so callers can add headers without
                // affecting other requests.
                var headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/x-msgpack");
                return headers;
            }

            #endregion
        }

        #endregion
    }
}
