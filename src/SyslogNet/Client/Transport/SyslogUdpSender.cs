/*
 * Sends syslog messages over UDP: the UdpClient is created with the host and port as its default
 * destination, and each message is serialized by the caller's serializer and sent as one datagram.
 * Dispose closes the client.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using SyslogNet.Client.Serialization;

namespace SyslogNet.Client.Transport
{
    class SyslogTransportException : Exception
    {
        public SyslogTransportException(string message) : base(message)
        {
        }
    }

    public class SyslogUdpSender : IDisposable, ISyslogMessageSender
    {
        readonly UdpClient udpClient;

        public SyslogUdpSender(string hostname, int port)
        {
            this.udpClient = new UdpClient(hostname, port);
        }

        public void Send(SyslogMessage message, ISyslogMessageSerializer serializer)
        {
            var serializedData = serializer.Serialize(message);

            udpClient.Send(serializedData, serializedData.Length);
        }

        public void Send(IEnumerable<SyslogMessage> messages, ISyslogMessageSerializer serializer)
        {
            // Messages go out in sequence order; an exception from one stops the rest, and an
            // empty sequence sends nothing.
            foreach (var message in messages)
                this.Send(message, serializer);
        }

        public void Reconnect()
        {
        }

        public void Dispose()
        {
            this.udpClient.Close();
        }
    }
}
