// Stand-in for the Photon client library (ExitGames.Client.Photon) under PUN classic: there is no
// network here, so the peer only keeps its settings and reports a local, loss-free link.
using System;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);

    // A dictionary whose indexer gives null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// Empty in this stub, while Photon's OperationResponse carries the operation code, return
    /// code, debug message and parameters of a server reply.
    /// </summary>
    public class OperationResponse
    {
    }

    public class TrafficStats
    {
        public int ControlCommandCount { get; internal set; }
        public int FragmentCommandCount { get; internal set; }
        public int ReliableCommandCount { get; internal set; }
        public int UnreliableCommandCount { get; internal set; }
    }

    public class NetworkSimulationSet
    {
        public int IncomingLag { get; set; }
        public int IncomingJitter { get; set; }
        public int IncomingLossPercentage { get; set; }
        public int OutgoingLag { get; set; }
        public int OutgoingJitter { get; set; }
        public int OutgoingLossPercentage { get; set; }
    }

    public class PhotonPeer
    {
        internal static readonly Dictionary<Type, KeyValuePair<byte, SerializeMethod>> serializers = new Dictionary<Type, KeyValuePair<byte, SerializeMethod>>();
        internal static readonly Dictionary<byte, DeserializeMethod> deserializers = new Dictionary<byte, DeserializeMethod>();
        static readonly int start = Environment.TickCount;

        readonly NetworkSimulationSet networkSimulationSettings = new NetworkSimulationSet();
        readonly TrafficStats trafficStatsIncoming = new TrafficStats();
        readonly TrafficStats trafficStatsOutgoing = new TrafficStats();

        // A type and a code can each be registered once.
        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            if (serializers.ContainsKey(customType) || deserializers.ContainsKey(code)) return false;
            serializers[customType] = new KeyValuePair<byte, SerializeMethod>(code, serializeMethod);
            deserializers[code] = constructor;
            return true;
        }

        /// <summary>
        /// Always 0 here, while Photon measures round-trip time and its variance on the live
        /// connection and counts the reliable commands it had to resend.
        /// </summary>
        public int RoundTripTime { get { return 0; } }
        public int RoundTripTimeVariance { get { return 0; } }
        public int ResentReliableCommands { get { return 0; } }
        /// <summary>
        /// Milliseconds counted from when PhotonPeer's static fields were initialised, not Photon's
        /// server clock, which the library keeps in step with the server.
        /// </summary>
        public int ServerTimeInMilliSeconds { get { return Environment.TickCount - start; } }
        /// <summary>
        /// Only stored here: unlike Photon, turning it on adds no lag, jitter or loss, whatever
        /// NetworkSimulationSettings holds.
        /// </summary>
        public bool IsSimulationEnabled { get; set; }
        public NetworkSimulationSet NetworkSimulationSettings { get { return networkSimulationSettings; } }
        public bool TrafficStatsEnabled { get; set; }
        public TrafficStats TrafficStatsIncoming { get { return trafficStatsIncoming; } }
        public TrafficStats TrafficStatsOutgoing { get { return trafficStatsOutgoing; } }
    }

    // Big-endian numbers; Serialize(object) writes a type code first: 's' string (short length and
    // UTF-8), 'i' int, 'k' short, 'f' float, 'o' bool, 'c' a registered custom type (code, short
    // length, bytes), '*' null.
    public class Protocol
    {
        public static void Serialize(int value, byte[] target, ref int targetOffset)
        {
            for (int shift = 24; shift >= 0; shift -= 8) target[targetOffset++] = (byte)(value >> shift);
        }

        public static void Serialize(short value, byte[] target, ref int targetOffset)
        {
            target[targetOffset++] = (byte)(value >> 8);
            target[targetOffset++] = (byte)value;
        }

        public static void Serialize(float value, byte[] target, ref int targetOffset)
        {
            Serialize(BitConverter.SingleToInt32Bits(value), target, ref targetOffset);
        }

        public static void Deserialize(out int value, byte[] source, ref int offset)
        {
            value = source[offset] << 24 | source[offset + 1] << 16 | source[offset + 2] << 8 | source[offset + 3];
            offset += 4;
        }

        public static void Deserialize(out short value, byte[] source, ref int offset)
        {
            value = (short)(source[offset] << 8 | source[offset + 1]);
            offset += 2;
        }

        public static void Deserialize(out float value, byte[] source, ref int offset)
        {
            int bits;
            Deserialize(out bits, source, ref offset);
            value = BitConverter.Int32BitsToSingle(bits);
        }

        /// <summary>
        /// Writes only null, int, short, float, bool, string and registered custom types and throws
        /// ArgumentException for anything else, such as a byte, long, double, array or Hashtable,
        /// all of which Photon's own protocol serializes.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            int i = 1;
            byte[] buf, data;
            if (obj == null) return new[] { (byte)'*' };
            if (obj is int) { buf = new byte[5]; buf[0] = (byte)'i'; Serialize((int)obj, buf, ref i); return buf; }
            if (obj is short) { buf = new byte[3]; buf[0] = (byte)'k'; Serialize((short)obj, buf, ref i); return buf; }
            if (obj is float) { buf = new byte[5]; buf[0] = (byte)'f'; Serialize((float)obj, buf, ref i); return buf; }
            if (obj is bool) return new[] { (byte)'o', (byte)((bool)obj ? 1 : 0) };
            if (obj is string)
            {
                data = Encoding.UTF8.GetBytes((string)obj);
                buf = new byte[3 + data.Length];
                buf[0] = (byte)'s';
            }
            else
            {
                KeyValuePair<byte, SerializeMethod> entry;
                if (!PhotonPeer.serializers.TryGetValue(obj.GetType(), out entry)) throw new ArgumentException("cannot serialize " + obj.GetType());
                data = entry.Value(obj);
                buf = new byte[4 + data.Length];
                buf[0] = (byte)'c';
                buf[i++] = entry.Key;
            }
            Serialize((short)data.Length, buf, ref i);
            Array.Copy(data, 0, buf, i, data.Length);
            return buf;
        }

        public static object Deserialize(byte[] serializedData)
        {
            int i = 1;
            int n;
            short len;
            float f;
            switch ((char)serializedData[0])
            {
                case '*': return null;
                case 'i': Deserialize(out n, serializedData, ref i); return n;
                case 'k': Deserialize(out len, serializedData, ref i); return len;
                case 'f': Deserialize(out f, serializedData, ref i); return f;
                case 'o': return serializedData[1] != 0;
                case 's': Deserialize(out len, serializedData, ref i); return Encoding.UTF8.GetString(serializedData, i, (ushort)len);
                case 'c':
                    var code = serializedData[i++];
                    Deserialize(out len, serializedData, ref i);
                    var part = new byte[(ushort)len];
                    Array.Copy(serializedData, i, part, 0, part.Length);
                    return PhotonPeer.deserializers[code](part);
                default: throw new ArgumentException("unknown type code " + serializedData[0]);
            }
        }
    }
}
