/*
 * Text counterpart of the binary deserializer: a string response, url and headers in, a typed Res
 * out.
 */
using System.Collections.Generic;

namespace Lorroren.Http {
    public interface ITextResponseDeserializer {
        Res DeserializeResponse<Res>(string response, string url,
            Dictionary<string, string> responseHeader);
    }
}
