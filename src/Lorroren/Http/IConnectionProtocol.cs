/*
 * Serializes requests with or without data, turns a Unity WWW result into a typed response, and
 * builds request headers for a url.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lorroren.Http {
    public interface IConnectionProtocol {
        byte[] SerializeRequest<Req>(Req reqData);
        byte[] SerializeRequest();
        Res DeserializeResponse<Res>(WWW resData);
        Dictionary<string, string> GetRequestHeaders(string url);
    }
}
