// Stand-in for Unity's prefabs: builds a view's object tree from a component type, and clones trees for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Views
    {
        /// <summary>An inactive object holding the named component, with a child object for every empty serialized
        /// field of a Component or GameObject type (arrays and lists get sizes[fieldName] children). The fields
        /// named in shared hold one object for the whole view, made where such a field is first met.</summary>
        public static GameObject Build(string componentType, IDictionary<string, int> sizes, IEnumerable<string> shared = null)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(componentType)).First(t => t != null);
            var root = new GameObject(type.Name);
            root.m_Active = false;
            var made = (shared ?? new string[0]).ToDictionary(name => name, name => (object)null);
            Wire(root.AddComponent(type), sizes, made);
            return root;
        }

        static void Wire(Component c, IDictionary<string, int> sizes, Dictionary<string, object> shared)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var value = f.GetValue(c);
                var element = ElementType(f.FieldType);
                if (IsObjectType(f.FieldType) && value == null && shared.TryGetValue(f.Name, out var one) && one != null)
                {
                    f.SetValue(c, one);
                }
                else if (IsObjectType(f.FieldType) && value == null)
                {
                    var child = NewChild(c, f.Name, f.FieldType, sizes, shared);
                    if (shared.ContainsKey(f.Name)) shared[f.Name] = child;
                    f.SetValue(c, child);
                }
                else if (element != null && IsObjectType(element) && (value == null || ((ICollection)value).Count == 0))
                {
                    sizes.TryGetValue(f.Name, out int n);
                    var items = Enumerable.Range(0, n).Select(i => NewChild(c, f.Name + i, element, sizes, shared)).ToList();
                    f.SetValue(c, MakeCollection(f.FieldType, element, items));
                }
            }
        }

        static object NewChild(Component owner, string name, Type type, IDictionary<string, int> sizes, Dictionary<string, object> shared)
        {
            var go = new GameObject(name);
            go.transform.parent = owner.transform;
            if (type == typeof(GameObject)) return go;
            var c = go.AddComponent(type);
            Wire(c, sizes, shared);
            return c;
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var root = CloneTree(original, null, map);
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component src)) continue;
                foreach (var f in SerializedFields(src.GetType())) f.SetValue(pair.Value, Map(f.GetValue(src), f.FieldType, map));
            }
            root.SetActive(original.activeSelf);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            // The clone keeps the source name, while Unity's Instantiate appends "(Clone)" to the
            // root's name.
            var go = new GameObject(src.name);
            go.m_Active = parent != null && src.m_Active;
            go.transform.parent = parent;
            map[src] = go;
            foreach (var c in src.components)
            {
                map[c] = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Map(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null || value is string || type.IsValueType) return value;
            if (value is Object) return map.TryGetValue(value, out var mapped) ? mapped : value;
            var element = ElementType(type);
            // A field holding a plain class that is not a list or array keeps the same instance in
            // both trees, while Unity's Instantiate gives the clone its own copy of a serializable
            // class.
            if (element == null) return value;
            var items = ((IEnumerable)value).Cast<object>().Select(v => Map(v, element, map)).ToList();
            return MakeCollection(type, element, items);
        }

        static object MakeCollection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items) list.Add(item);
            return list;
        }

        static bool IsObjectType(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly) yield return f;
                }
            }
        }
    }
}
