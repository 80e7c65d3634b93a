// Stand-in for msgpack's MsgPack.ObjectPacker: hands objects on to the MessagePack package's
// contractless resolver, so a class travels as a map of its public fields and properties by name.
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
    public class ObjectPacker
    {
        static readonly MessagePackSerializerOptions options = ContractlessStandardResolver.Options;

        public byte[] Pack(object o)
        {
            return o == null ? MessagePackSerializer.Serialize<object>((object)null, options) : MessagePackSerializer.Serialize(o.GetType(), o, options);
        }

        public T Unpack<T>(byte[] buf)
        {
            return MessagePackSerializer.Deserialize<T>(buf, options);
        }
    }
}
