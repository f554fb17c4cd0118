// Stand-in for Unity's engine (UnityEngine): JSON of public and [SerializeField] fields, through System.Text.Json.
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, _Options); }

        // As Unity: fields only (public, or [SerializeField]), no properties.
        private static void FieldsOnly(JsonTypeInfo info)
        {
            // Lists, arrays and dictionaries keep System.Text.Json's own handling, so a Dictionary
            // field is filled here even though Unity's serializer skips dictionaries.
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly
                        && !info.Properties.Any(p => p.Name == f.Name))
                    {
                        JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        property.Get = f.GetValue;
                        property.Set = f.SetValue;
                        info.Properties.Add(property);
                    }
                }
            }
        }
    }
}
