// Stand-in for SyslogNet.Client: the message, the serializer interface with its byte[] helper and
// the sender interface the project's SyslogUdpSender implements.
using System;
using System.Collections.Generic;
using System.IO;

namespace SyslogNet.Client
{
    /// <summary>
    /// Empty here, while SyslogNet's SyslogMessage carries facility, severity, host, app name and
    /// message text.
    /// </summary>
    public class SyslogMessage
    {
    }
}

namespace SyslogNet.Client.Serialization
{
    public interface ISyslogMessageSerializer
    {
        void Serialize(SyslogMessage message, Stream stream);
    }

    public static class SyslogMessageSerializerExtensions
    {
        public static byte[] Serialize(this ISyslogMessageSerializer serializer, SyslogMessage message)
        {
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(message, stream);
                return stream.ToArray();
            }
        }
    }
}

namespace SyslogNet.Client.Transport
{
    public interface ISyslogMessageSender : IDisposable
    {
        void Reconnect();
        void Send(SyslogMessage message, Serialization.ISyslogMessageSerializer serializer);
        void Send(IEnumerable<SyslogMessage> messages, Serialization.ISyslogMessageSerializer serializer);
    }
}
