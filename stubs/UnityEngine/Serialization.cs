// Stand-in for the Unity engine: its serializer's rules (which fields are serialized, editor defaults,
// copies made by Instantiate) and JsonUtility on top of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reflection serializer behind JsonUtility and field copying: Fields picks and caches a type's
    /// serialized fields, Write and Read turn them into JSON and back, and Read runs FillDefaults
    /// on each object it builds, so null strings, arrays, lists and [Serializable] classes get
    /// empty values; CopyFields copies field values, swapping any Object found in the map.
    /// </summary>
    internal static class Serialization
    {
        static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Instance fields Unity serializes: public or [SerializeField], not [NonSerialized], base classes first.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                }
                fields = fieldCache[type] = list.ToArray();
            }
            return fields;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>As the editor leaves them: strings empty, arrays and lists empty, [Serializable] classes made.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            // This stub stops filling nested classes after eight levels (depths 0 to 7), while
            // Unity's serializer stops at its depth limit of ten.
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(obj, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(obj, Activator.CreateInstance(t));
                }
                else if (IsSerializableClass(t))
                {
                    object value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(CopyValue(item, map));
                    }
                    return copy;
            }
            if (IsSerializableClass(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static void Write(StringBuilder sb, object value, Type type)
        {
            if (value == null)
            {
                sb.Append(type == typeof(string) ? "\"\"" : "null");
            }
            else if (type == typeof(string))
            {
                sb.Append(JsonSerializer.Serialize((string)value));
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is IList list)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    sb.Append(i > 0 ? "," : "");
                    Write(sb, list[i], element);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (FieldInfo f in Fields(type))
                {
                    sb.Append(first ? "" : ",").Append(JsonSerializer.Serialize(f.Name)).Append(':');
                    Write(sb, f.GetValue(value), f.FieldType);
                    first = false;
                }
                sb.Append('}');
            }
        }

        internal static object Read(JsonElement e, Type type, object existing)
        {
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : "";
            }
            if (type == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.True;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, e.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (e.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        items.Add(Read(item, element, null));
                    }
                }
                if (!type.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            object obj = existing ?? Activator.CreateInstance(type, true);
            if (e.ValueKind == JsonValueKind.Object)
            {
                foreach (FieldInfo f in Fields(type))
                {
                    if (e.TryGetProperty(f.Name, out JsonElement member))
                    {
                        f.SetValue(obj, Read(member, f.FieldType, null));
                    }
                }
            }
            FillDefaults(obj);
            return obj;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Serialization.Write(sb, obj, obj.GetType());
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                // An array or a number at the root gives an object of T filled with defaults here,
                // while Unity's FromJson throws ArgumentException because the JSON must be an
                // object.
                return (T)Serialization.Read(doc.RootElement, typeof(T), null);
            }
        }
    }
}
