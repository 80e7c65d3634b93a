// Stand-in for msgpack's MsgPack.ObjectPacker. Pack hands objects on to the MessagePack package's
// contractless resolver, so a class travels as a map of its public fields and properties by name.
// Unpack reads the wire format with the package into a plain object graph and builds the asked type
// from it as the library does: objects are made without running a constructor (so field
// initializers don't run either) and the map's entries are set on the members of the same name;
// timestamps are read as device (local) time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
    public class ObjectPacker
    {
        static readonly MessagePackSerializerOptions options = ContractlessStandardResolver.Options;
        static readonly ConcurrentDictionary<Type, Dictionary<string, MemberInfo>> members = new ConcurrentDictionary<Type, Dictionary<string, MemberInfo>>();

        public byte[] Pack(object o)
        {
            return o == null ? MessagePackSerializer.Serialize<object>((object)null, options) : MessagePackSerializer.Serialize(o.GetType(), o, options);
        }

        public T Unpack<T>(byte[] buf)
        {
            return (T)Build(MessagePackSerializer.Deserialize<object>(buf, options), typeof(T));
        }

        static object Build(object value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null) return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            type = underlying ?? type;
            if (value is DateTime time) value = time.ToLocalTime();
            if (type == typeof(object)) return value;
            if (type.IsEnum) return value is string name ? Enum.Parse(type, name) : Enum.ToObject(type, value);
            if (value is object[] items && type != typeof(object[]))
            {
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(type.GetElementType(), items.Length);
                    for (var i = 0; i < items.Length; i++) array.SetValue(Build(items[i], type.GetElementType()), i);
                    return array;
                }
                var elementType = ArgumentsOf(type, typeof(IEnumerable<>))[0];
                var list = (IList)Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(elementType) : type);
                foreach (var item in items) list.Add(Build(item, elementType));
                return list;
            }
            if (value is IDictionary<object, object> map)
            {
                if (typeof(IEnumerable).IsAssignableFrom(type))
                {
                    var kv = ArgumentsOf(type, typeof(IDictionary<,>));
                    var dictionary = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(kv) : type);
                    foreach (var entry in map) dictionary.Add(Build(entry.Key, kv[0]), Build(entry.Value, kv[1]));
                    return dictionary;
                }
                var o = RuntimeHelpers.GetUninitializedObject(type);
                var byName = members.GetOrAdd(type, MembersOf);
                foreach (var entry in map)
                {
                    if (!(entry.Key is string key) || !byName.TryGetValue(key, out var member)) continue;
                    if (member is FieldInfo field) field.SetValue(o, Build(entry.Value, field.FieldType));
                    else ((PropertyInfo)member).SetValue(o, Build(entry.Value, ((PropertyInfo)member).PropertyType));
                }
                return o;
            }
            if (type.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static Type[] ArgumentsOf(Type type, Type generic)
        {
            return (type.IsGenericType && type.GetGenericTypeDefinition() == generic ? type : type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic)).GetGenericArguments();
        }

        // Public instance fields and settable properties by name; a member declared in a subclass hides its base's.
        static Dictionary<string, MemberInfo> MembersOf(Type type)
        {
            var byName = new Dictionary<string, MemberInfo>();
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) byName.TryAdd(field.Name, field);
                foreach (var property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (property.CanWrite && property.GetIndexParameters().Length == 0) byName.TryAdd(property.Name, property);
            }
            return byName;
        }
    }
}
