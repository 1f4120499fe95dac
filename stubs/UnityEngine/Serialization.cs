// Stand-in for the Unity engine's serialization: the one field rule behind editor defaults,
// Instantiate and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Only position and scale are carried over in this stub; Unity's Instantiate also copies each
    /// transform's local rotation.
    /// </summary>
    internal static class Serialization
    {
        private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(ValueType) };

        /// <summary>Instance fields that are public or [SerializeField], not readonly, of a serializable type.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && Serializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color);

        private static bool Element(Type t) => Plain(t) || typeof(Object).IsAssignableFrom(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsArray);

        private static bool Serializable(Type t) => Element(t) || (t.IsArray && Element(t.GetElementType())) || (IsList(t) && Element(t.GetGenericArguments()[0]));

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static Type ItemType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        /// <summary>As objects made in the editor: serialized arrays, lists and strings start empty.</summary>
        internal static void FillEmpty(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(target, "");
                else if (f.FieldType.IsArray || IsList(f.FieldType)) f.SetValue(target, Sequence(f.FieldType, Array.Empty<object>(), item => item));
            }
        }

        /// <summary>
        /// A new object of each type, then the serialized fields copied; references into the
        /// original's hierarchy point to the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject root)
            {
                foreach (GameObject g in Engine.Hierarchy(root))
                {
                    GameObject copy = new GameObject(g == root ? g.name + "(Clone)" : g.name) { tag = g.tag, activeSelf = g.activeSelf };
                    map[g] = copy;
                    map[g.transform] = copy.transform;
                    foreach (Component c in g.components.Where(c => !(c is Transform)))
                    {
                        map[c] = copy.AddComponent(c.GetType(), false);
                    }
                }
                foreach (GameObject g in Engine.Hierarchy(root))
                {
                    Transform copy = ((GameObject)map[g]).transform;
                    if (g != root) copy.SetParent((Transform)map[g.transform.parent], false);
                    copy.localPosition = g.transform.localPosition;
                    copy.localScale = g.transform.localScale;
                }
            }
            else
            {
                // A component is cloned here as a bare new instance with no GameObject, whereas
                // Unity's Instantiate of a component clones its whole GameObject and returns the
                // matching component on the copy.
                map[original] = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original].name = original.name;
            }
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (!(pair.Key is GameObject) && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            return map[original];
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
            }
        }

        private static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null || Plain(type)) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (type.IsArray || IsList(type)) return Sequence(type, (IList)value, item => Copy(item, ItemType(type), map));
            object nested = Activator.CreateInstance(type);
            CopyFields(value, nested, map);
            return nested;
        }

        /// <summary>A new array or list of the given type, holding each item converted.</summary>
        private static IList Sequence(Type type, IList items, Func<object, object> convert)
        {
            IList made = type.IsArray ? Array.CreateInstance(ItemType(type), items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
            {
                if (type.IsArray) made[i] = convert(items[i]); else made.Add(convert(items[i]));
            }
            return made;
        }

        internal static JsonNode ToNode(object value, Type type)
        {
            if (type == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type.IsPrimitive) return JsonSerializer.SerializeToNode(value, type);
            if (typeof(Object).IsAssignableFrom(type)) return new JsonObject { ["instanceID"] = value == null ? 0 : value.GetHashCode() };
            if (type.IsArray || IsList(type))
            {
                JsonArray array = new JsonArray();
                foreach (object item in (IList)value ?? Array.Empty<object>()) array.Add(ToNode(item, ItemType(type)));
                return array;
            }
            JsonObject node = new JsonObject();
            value ??= Activator.CreateInstance(type);
            foreach (FieldInfo f in Fields(type))
            {
                node[f.Name] = ToNode(f.GetValue(value), f.FieldType);
            }
            return node;
        }

        internal static object FromNode(JsonNode node, Type type)
        {
            if (node == null || typeof(Object).IsAssignableFrom(type)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive || type == typeof(string)) return node.Deserialize(type);
            if (type.IsArray || IsList(type)) return Sequence(type, node.AsArray().ToList(), item => FromNode((JsonNode)item, ItemType(type)));
            object made = Activator.CreateInstance(type);
            foreach (FieldInfo f in Fields(type))
            {
                if (node.AsObject().TryGetPropertyValue(f.Name, out JsonNode child)) f.SetValue(made, FromNode(child, f.FieldType));
            }
            return made;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => Serialization.ToNode(obj, obj.GetType()).ToJsonString();

        /// <summary>
        /// Here a top-level array gives an array and a UnityEngine.Object type gives null, whereas
        /// Unity's FromJson throws ArgumentException for both, since it only builds plain classes
        /// and structs from a JSON object.
        /// </summary>
        public static T FromJson<T>(string json) => (T)Serialization.FromNode(JsonNode.Parse(json), typeof(T));
    }
}
