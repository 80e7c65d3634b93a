/*
 * Turns raw response bytes, together with the url and response headers, into a caller-chosen type
 * Res.
 */
using System.Collections.Generic;

namespace Lorroren.Http {
    public interface IBinaryResponseDeserializer {
        Res DeserializeResponse<Res>(byte[] response, string url,
            Dictionary<string, string> responseHeader);
    }
}
