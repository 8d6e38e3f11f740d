// Stand-in for UnityEngine assets: Resources.Load (JSON prefabs, text files, blank art), asset classes, Object.Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        /// <summary>The text, as in Unity.</summary>
        public override string ToString() => text;
    }

    public sealed class Texture2D : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second in this stub, whatever the file, unlike Unity, where
        /// length is the clip's real duration.
        /// </summary>
        public float length => 1f;
    }

    public struct CombineInstance
    {
    }

    /// <summary>
    /// Loads from EngineLoop.ResourcesRoot: GameObject = "path.prefab" (JSON, an inactive template to Instantiate),
    /// TextAsset = "path" or "path.json", art and audio = a blank object named after the path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        internal static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                return LoadPrefab(path);
            }
            if (type == typeof(TextAsset))
            {
                return LoadText(path);
            }
            // Any other type gives a new blank object named after the last path part even when no
            // such asset exists in this stub, unlike Unity, where a missing asset loads as null;
            // for example "ui/icons/coin" gives an object named "coin".
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = path.Substring(path.LastIndexOf('/') + 1);
            return art;
        }

        internal static void ClearCache() => s_Templates.Clear();

        private static TextAsset LoadText(string path)
        {
            foreach (string ext in new[] { "", ".json" })
            {
                string file = Path.Combine(EngineLoop.ResourcesRoot, path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(path) };
                }
            }
            return null;
        }

        private static GameObject LoadPrefab(string path)
        {
            if (s_Templates.TryGetValue(path, out GameObject cached) && cached != null)
            {
                return cached;
            }
            string file = Path.Combine(EngineLoop.ResourcesRoot, path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                GameObject go = new PrefabReader(path).Read(doc.RootElement);
                s_Templates[path] = go;
                return go;
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                Debug.LogError("Bad prefab " + file + ": " + e.Message);
                return null;
            }
        }
    }

    /// <summary>Builds a template hierarchy from the JSON view format.</summary>
    internal sealed class PrefabReader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private readonly string m_Path;
        private readonly List<(Component c, JsonElement e)> m_Members = new List<(Component, JsonElement)>();
        private GameObject m_Root;

        internal PrefabReader(string path)
        {
            m_Path = path;
        }

        internal GameObject Read(JsonElement e)
        {
            m_Root = Node(e, null);
            foreach (var (c, ce) in m_Members)
            {
                foreach (JsonProperty p in ce.EnumerateObject().Where(p => p.Name != "type"))
                {
                    SetMember(c, p.Name, p.Value);
                }
            }
            return m_Root;
        }

        private GameObject Node(JsonElement e, GameObject parent)
        {
            var go = new GameObject(Str(e, "name") ?? "GameObject", true);
            if (parent != null)
            {
                go.m_Template = false;
                go.transform.m_Parent = parent.transform;
                parent.transform.m_Children.Add(go.transform);
            }
            go.m_ActiveSelf = !e.TryGetProperty("active", out JsonElement a) || a.GetBoolean();
            if (e.TryGetProperty("localPosition", out JsonElement lp))
            {
                go.transform.localPosition = (Vector3)Convert(lp, typeof(Vector3));
            }
            if (e.TryGetProperty("localScale", out JsonElement ls))
            {
                go.transform.localScale = (Vector3)Convert(ls, typeof(Vector3));
            }
            if (e.TryGetProperty("components", out JsonElement comps))
            {
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string typeName = Str(ce, "type");
                    Type t = FindType(typeName);
                    if (t == null)
                    {
                        Debug.LogError($"Prefab {m_Path}: unknown component type '{typeName}' on '{go.name}'");
                        continue;
                    }
                    m_Members.Add((go.AddComponentSilently(t), ce));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement ch in children.EnumerateArray())
                {
                    Node(ch, go);
                }
            }
            return go;
        }

        private static string Str(JsonElement e, string key) =>
            e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        private static Type FindType(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type cached))
                {
                    return cached;
                }
                Type found = null;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(x => x != null).ToArray();
                    }
                    found = types.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                    if (found != null)
                    {
                        break;
                    }
                }
                if (found != null)
                {
                    s_Types[name] = found;
                }
                return found;
            }
        }

        private void SetMember(Component c, string name, JsonElement value)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                PropertyInfo p = f == null ? t.GetProperty(name, flags) : null;
                if (f == null && p?.SetMethod == null)
                {
                    continue;
                }
                try
                {
                    if (f != null)
                    {
                        f.SetValue(c, Convert(value, f.FieldType));
                    }
                    else
                    {
                        p.SetValue(c, Convert(value, p.PropertyType));
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError($"Prefab {m_Path}: cannot set {c.GetType().Name}.{name} on '{c.name}': {(e.InnerException ?? e).Message}");
                }
                return;
            }
            Debug.LogError($"Prefab {m_Path}: {c.GetType().Name} has no member '{name}' (node '{c.name}')");
        }

        private object Convert(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out JsonElement r))
            {
                string path = r.GetString();
                Transform node = path.Length == 0 ? m_Root.transform : m_Root.transform.Find(path);
                if (node == null)
                {
                    throw new FormatException("no node '" + path + "'");
                }
                if (typeof(Transform).IsAssignableFrom(t))
                {
                    return node;
                }
                if (typeof(Component).IsAssignableFrom(t))
                {
                    return node.gameObject.GetComponent(t) ?? throw new FormatException("no " + t.Name + " on '" + path + "'");
                }
                return node.gameObject;
            }
            if (t == typeof(string))
            {
                return v.GetString();
            }
            if (t.IsPrimitive)
            {
                object n = v.ValueKind == JsonValueKind.Number ? v.GetDouble() : v.GetBoolean();
                return System.Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).Concat(new float[3]).ToArray();
                var p = new Vector3(n[0], n[1], n[2]);
                return t == typeof(Vector2) ? (Vector2)p : p;
            }
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                return Resources.Load(v.GetString(), t);
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                object[] items = v.EnumerateArray().Select(x => Convert(x, et)).ToArray();
                Array arr = Array.CreateInstance(et, items.Length);
                Array.Copy(items, arr, items.Length);
                return arr;
            }
            throw new FormatException("values of type " + t.Name + " are not read");
        }
    }

    /// <summary>
    /// Object.Instantiate: clones a GameObject tree with its components. Fields are copied; references into the
    /// cloned tree point to the clones; arrays and List&lt;T&gt; are copied; readonly fields, delegates and other
    /// collections keep the clone's own (initial) value, as Unity does not copy them.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, null, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            Transform ct = clone.transform;
            if (parent == null || worldPositionStays)
            {
                ct.localPosition = srcGo.transform.position;
            }
            if (parent != null)
            {
                // The clone is still an out-of-scene template here, so SetParent wakes it.
                ct.SetParent(parent, worldPositionStays);
            }
            else
            {
                clone.m_Template = false;
                EngineLoop.AddRoot(clone);
                if (clone.activeInHierarchy)
                {
                    Lifecycle.Activate(clone);
                }
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true)
            {
                tag = src.tag,
                m_ActiveSelf = src.m_ActiveSelf,
            };
            if (parent != null)
            {
                go.m_Template = false;
                go.transform.m_Parent = parent.transform;
                parent.transform.m_Children.Add(go.transform);
            }
            map[src] = go;
            foreach (Component c in src.m_Components.Where(c => !c.m_Destroyed))
            {
                map[c] = c is Transform ? go.transform : go.AddComponentSilently(c.GetType());
            }
            foreach (Transform child in src.transform.m_Children)
            {
                CloneTree(child.gameObject, go, map);
            }
            return go;
        }

        private static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
                {
                    var list = new List<FieldInfo>();
                    for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
                    {
                        // Private fields are copied too unless marked NonSerialized, unlike Unity,
                        // which copies only serialized fields (public ones or those with
                        // SerializeField) and leaves the rest at the clone's own initial value.
                        list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !Skipped(f.FieldType)));
                    }
                    s_Fields[type] = fields = list.ToArray();
                }
                return fields;
            }
        }

        private static bool Skipped(Type t) =>
            typeof(Delegate).IsAssignableFrom(t)
            || (typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)));

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out Object c) ? c : o;
                case Array arr:
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                    return copy;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in list)
                    {
                        l.Add(Remap(x, map));
                    }
                    return l;
                default:
                    // Instances of plain classes are shared by reference between original and
                    // clone in this stub, unlike Unity, which gives the clone its own copy of a
                    // serializable class field.
                    return v;
            }
        }
    }
}
