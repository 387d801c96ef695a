using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Utils;

namespace FSerialize
{
    /// <summary>
    /// Serializes the public fields of models (and, on the game's own types, properties that have a
    /// setter of any access) to JSON text. The string forms are that text; the byte[] forms are the
    /// same text compressed with StringCompressor, so a payload compressed from a cached string
    /// decodes to the same value. A value whose runtime type differs from its declared type (an
    /// mdl_Item_Ball held as mdl_Item), the root object among them, carries its type name, so it comes
    /// back as that type.
    /// </summary>
    public static class FastSerialize
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        public static byte[] Serialize(object obj)
        {
            return StringCompressor.CompressString(SerializeToStr(obj));
        }

        public static string SerializeToStr(object obj)
        {
            return JsonConvert.SerializeObject(obj, typeof(object), _settings);
        }

        public static T DeserializeFomStr<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data, _settings);
        }

        public static T DeSerialize<T>(byte[] data)
        {
            return DeserializeFomStr<T>(StringCompressor.DecompressString(data));
        }

        public static List<T> DeSerializeList<T>(byte[] data)
        {
            return DeSerialize<List<T>>(data);
        }

        public static List<T> DeSerializeList<T>(string data)
        {
            return DeserializeFomStr<List<T>>(data);
        }

        public static Dictionary<K, V> DeSerializeDict<K, V>(byte[] data)
        {
            return DeSerialize<Dictionary<K, V>>(data);
        }

        public static Dictionary<K, V> DeSerializeDict<K, V>(string data)
        {
            return DeserializeFomStr<Dictionary<K, V>>(data);
        }

        /// <summary>
        /// Fills an existing object from a byte[] payload (FSerializeModel.DeSerialize).
        /// </summary>
        internal static void Populate(byte[] data, object target)
        {
            JsonConvert.PopulateObject(StringCompressor.DecompressString(data), target, _settings);
        }

        private class FieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> result = new List<JsonProperty>();
                HashSet<string> names = new HashSet<string>();
                bool ownType = type.Assembly == typeof(FastSerialize).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && names.Add(f.Name))
                        result.Add(Member(f, memberSerialization, !f.IsInitOnly));
                }
                if (ownType)
                {
                    foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && p.GetSetMethod(true) != null && names.Add(p.Name))
                            result.Add(Member(p, memberSerialization, true));
                    }
                }
                return result;
            }

            private JsonProperty Member(MemberInfo member, MemberSerialization memberSerialization, bool writable)
            {
                JsonProperty property = CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = writable;
                return property;
            }
        }
    }
}
