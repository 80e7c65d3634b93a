using System.Collections.Generic;
using System.IO;

namespace ValbeTec.Service.Fluentd
{
    /// <summary>
    /// Writes one entry, with the gateway's fixed params, to the datagram being built.
    /// </summary>
    public interface IFluentdLogBuilder
    {
        void Append(StreamWriter writer, IDictionary<string, string> fixedParams, ILogEntry logEntry);
    }
}
