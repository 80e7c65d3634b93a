/*
 * Supplies JSON handling and a static entry point for HTTP calls. DefaultJsonProtocol turns
 * request objects into UTF-8 JSON bytes with LitJson, maps response text back to typed objects and
 * sends a JSON Content-Type header. JsonDataAPI owns one BasicAPI, gives it this protocol in its
 * static constructor, relays that API's deserialize errors to its own event, and forwards Get and
 * Post calls unchanged.
 */
using Lorroren.Common;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Lorroren.Http
{
    public class DefaultJsonProtocol : IConnectionProtocol, ITextResponseDeserializer
    {
        public DefaultJsonProtocol()
        {

        }
        public byte[] SerializeRequest<Req>(Req reqData)
        {
            var json = LitJson.JsonMapper.ToJson(reqData);
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        public byte[] SerializeRequest()
        {
            // Serializes null so a request without data still gets its body from the same JSON
            // path.
            var json = LitJson.JsonMapper.ToJson(null);
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        public Res DeserializeResponse<Res>(WWW www)
        {
            return DeserializeResponse<Res>(www.text, www.url, www.responseHeaders);
        }

        public Res DeserializeResponse<Res>(string response, string url, Dictionary<string,string> responseHeader)
        {
            // Empty text and the literal "null" both skip parsing and return default(Res), e.g.
            // null for a class type or 0 for int.
            if (!string.IsNullOrEmpty(response) && response != "null")
            {
                return LitJson.JsonMapper.ToObject<Res>(response);
            }
            else
            {
                return default(Res);
            }

        }

        public Dictionary<string, string> GetRequestHeaders(string url)
        {
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json; charset=utf-8");
            return headers;
        }
    }

    public static class JsonDataAPI
    {
        /// <summary>
        /// Starts with an empty handler so raising the event never meets a null delegate.
        /// </summary>
        public static event Action<LorrorenHttpException> OnDeserializeError = a => { };
        static BasicAPI basicAPI = new BasicAPI();
        static JsonDataAPI()
        {
            basicAPI = new BasicAPI();
            basicAPI.Protocol = new DefaultJsonProtocol();
            // The lambda reads OnDeserializeError when it fires, so handlers added after this
            // static constructor still receive errors.
            basicAPI.OnDeserializeError += ((LorrorenHttpException exception) => { OnDeserializeError(exception); });
        }
        public static IConnectionProtocol Protocol
        {
            get
            {
                return basicAPI.Protocol;
            }
            set
            {
                // All Get and Post calls share this one BasicAPI, so a protocol set here applies
                // to every later request.
                basicAPI.Protocol = value;
            }
        }
    

    public static Connection Get<Res>(string url, System.Action<Res> onFinish, Action<LorrorenHttpException> onError, Action onCancel = null)
        {
            return basicAPI.Get<Res>(url, onFinish, onError, onCancel);
        }

        public static Connection Post<Req, Res>(string url, Req reqData, System.Action<Res> onFinish, Action<LorrorenHttpException> onError, Action onCancel = null) where Req : ReqBase
        {
            return basicAPI.Post(url, reqData, onFinish, onError, onCancel);
        }
        
        public static Connection Post<Res>(string url, System.Action<Res> onFinish, Action<LorrorenHttpException> onError, Action onCancel) 
        {
            return basicAPI.Post(url, onFinish, onError, onCancel);
        }
    }
}
