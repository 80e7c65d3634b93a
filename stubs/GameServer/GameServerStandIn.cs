// Stand-in for the game's HTTP server (API host and resource host), on 127.0.0.1. It speaks the
// client's protocol (BasicCrypto over msgpack in the Telvonex envelopes) and answers only from data
// it is given: handlers a test registers, else <DataDir>/<path>.json (the response envelope
// {"payload": ..., "errors": [...]} as JSON; {"$date": "<ISO 8601>"} stands for a DateTime, which
// msgpack carries as a timestamp), else 404. A GET returns the file <DataDir>/<path>, else 404.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Lorroren.Common;
using Lorroren.Crypto;
using Lorroren.Http;
using MessagePack;
using MessagePack.Resolvers;

namespace Ralvizo.GameServer
{
    /// <summary>A decoded client request; Envelope is the TelvonexReqContainer map (uuid, sessionId, payload).</summary>
    public class GameRequest
    {
        public string Method { get; internal set; }
        public string Path { get; internal set; }
        public NameValueCollection Headers { get; internal set; }
        public IDictionary<object, object> Envelope { get; internal set; }

        public string Uuid { get { return Get("uuid") as string; } }
        public string SessionId { get { return Get("sessionId") as string; } }
        public object Payload { get { return Get("payload"); } }

        /// <summary>The payload read into a type of the client's, e.g. PayloadAs&lt;LoginRequest&gt;().</summary>
        public T PayloadAs<T>()
        {
            return MessagePackSerializer.Deserialize<T>(MessagePackSerializer.Serialize<object>(Payload, GameServerStandIn.Options), GameServerStandIn.Options);
        }

        object Get(string key)
        {
            object v;
            return Envelope != null && Envelope.TryGetValue(key, out v) ? v : null;
        }
    }

    public class GameServerStandIn : IDisposable
    {
        internal static readonly MessagePackSerializerOptions Options = ContractlessStandardResolver.Options;

        /// <summary>The host names the game's code uses for its API and resource servers.</summary>
        public static readonly string[] GameHosts =
        {
            GlobalDefine.GameServerDomain, GlobalDefine.ResourceServerDomain,
            GlobalDefine.ReviewGameServerDomain, GlobalDefine.ReviewResourceServerDomain,
        };

        readonly ConcurrentDictionary<string, Func<GameRequest, object>> handlers = new ConcurrentDictionary<string, Func<GameRequest, object>>();
        HttpListener listener;

        public GameServerStandIn(string dataDir = null)
        {
            DataDir = dataDir;
        }

        public string DataDir { get; set; }
        public int Port { get; private set; }

        /// <summary>Listens on 127.0.0.1, on the given port or on a free one.</summary>
        public GameServerStandIn Start(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" }.Start();
            return this;
        }

        public void Stop()
        {
            if (listener != null && listener.IsListening)
            {
                listener.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>StandInHost.HostMap value sending the given host names (default GameHosts) here.</summary>
        public string HostMapFor(params string[] hostNames)
        {
            return string.Join(",", (hostNames.Length == 0 ? GameHosts : hostNames).Select(h => h + "=127.0.0.1:" + Port));
        }

        /// <summary>
        /// Answers POSTs to path with what handler returns: a payload object, a TelvonexResError[]
        /// (errors, no payload) or a TelvonexResContainer&lt;T&gt; (both).
        /// </summary>
        public GameServerStandIn Answer(string path, Func<GameRequest, object> handler)
        {
            handlers[Normalize(path)] = handler;
            return this;
        }

        public GameServerStandIn Answer(string path, object payload)
        {
            return Answer(path, _ => payload);
        }

        public GameServerStandIn AnswerErrors(string path, params TelvonexResError[] errors)
        {
            return Answer(path, _ => errors);
        }

        static string Normalize(string path)
        {
            return "/" + path.TrimStart('/');
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static string Key()
        {
            try
            {
                return DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey();
            }
            catch (InvalidOperationException)
            {
                return new ConnectionConfig().GetCryptKey();
            }
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath;
            int status = 404;
            byte[] body = null;
            try
            {
                if (request.HttpMethod == "POST")
                {
                    body = Post(request, path);
                }
                else if (DataDir != null && File.Exists(Local(path)))
                {
                    body = File.ReadAllBytes(Local(path));
                }
                status = body != null ? 200 : 404;
            }
            catch (Exception e)
            {
                Console.WriteLine("[server] {0} {1}: {2}", request.HttpMethod, path, e);
                status = 500;
                body = null;
            }
            Console.WriteLine("[server] {0} {1} -> {2}", request.HttpMethod, path, status);
            try
            {
                context.Response.StatusCode = status;
                if (body != null)
                {
                    context.Response.ContentType = request.HttpMethod == "POST" ? "application/x-msgpack" : "application/octet-stream";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("[server] {0} {1}: response not sent: {2}", request.HttpMethod, path, e.Message);
            }
        }

        string Local(string path)
        {
            return System.IO.Path.Combine(DataDir, Uri.UnescapeDataString(path).TrimStart('/'));
        }

        /// <summary>The encrypted envelope for a POST, or null when nothing answers the path.</summary>
        byte[] Post(HttpListenerRequest request, string path)
        {
            byte[] raw;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                raw = buffer.ToArray();
            }
            string key = Key();
            var req = new GameRequest { Method = request.HttpMethod, Path = path, Headers = request.Headers };
            if (raw.Length > 0)
            {
                req.Envelope = MessagePackSerializer.Deserialize<object>(BasicCrypto.Decrypt(key, raw), Options) as IDictionary<object, object>;
            }

            object envelope;
            Func<GameRequest, object> handler;
            string file = DataDir == null ? null : Local(path) + ".json";
            if (handlers.TryGetValue(path, out handler))
            {
                envelope = Envelope(handler(req));
            }
            else if (file != null && File.Exists(file))
            {
                using (var json = JsonDocument.Parse(File.ReadAllBytes(file)))
                {
                    envelope = FromJson(json.RootElement);
                }
            }
            else
            {
                return null;
            }
            return BasicCrypto.Encrypt(key, MessagePackSerializer.Serialize<object>(envelope, Options));
        }

        static object Envelope(object answer)
        {
            object payload = answer;
            object errors = new TelvonexResError[0];
            var type = answer == null ? null : answer.GetType();
            if (answer is TelvonexResError[])
            {
                payload = null;
                errors = answer;
            }
            else if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(TelvonexResContainer<>))
            {
                payload = type.GetField("payload").GetValue(answer);
                errors = type.GetField("errors").GetValue(answer);
            }
            return new Dictionary<string, object> { { "payload", payload }, { "errors", errors } };
        }

        /// <summary>JSON to msgpack-ready values: maps by name, integers stay integers.</summary>
        static object FromJson(JsonElement e)
        {
            JsonElement date;
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    if (e.TryGetProperty("$date", out date) && e.EnumerateObject().Count() == 1)
                    {
                        return DateTime.Parse(date.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                    }
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => FromJson(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(FromJson).ToArray();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    ulong u;
                    if (e.TryGetInt64(out l)) return l;
                    if (e.TryGetUInt64(out u)) return u;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
