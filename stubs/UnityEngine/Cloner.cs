// Stand-in for Unity's serialization as used by Instantiate and new components (serialized fields, defaults, deep copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        private static bool IsCore(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
            || t == typeof(Object) || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);

        /// <summary>Public or [SerializeField] instance fields of a serializable type, most-derived first.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays of arrays and lists of lists pass this check, because the element type is
            // tested recursively. Unity's serializer does not serialize such nested collections
            // directly, so fields of these types are copied here but not in Unity.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPointer || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            // Any value type counts as serializable here. Unity only serializes custom structs
            // that carry [Serializable], so an unmarked struct field is copied by this stub but
            // not by Unity.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Fills null strings, lists, arrays and [Serializable] class fields, as Unity's serializer does.</summary>
        internal static void InitDefaults(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else v = Create(t);
                    f.SetValue(obj, v);
                }
                if (!(v is string) && !(v is IList)) InitDefaults(v, depth + 1);
            }
        }

        /// <summary>A deep copy of a serialized value; engine objects are mapped when inside the cloned hierarchy.</summary>
        private static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) r.Add(Copy(x, map, depth + 1));
                return r;
            }
            var n = Create(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }

        /// <summary>Clones a GameObject hierarchy (or a component's), or an asset-like object; see Object.Instantiate.</summary>
        internal static Object Instantiate(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                Object copy;
                if (original is ScriptableObject)
                {
                    copy = (Object)Create(original.GetType());
                    CopyFields(original, copy, null);
                }
                else copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            var root = CloneObject(source, null, map, pairs);
            foreach (var p in pairs)
                foreach (var c in p.Key.components)
                {
                    if (c is Transform) continue;
                    var n = (Component)Create(c.GetType());
                    n.go = p.Value;
                    if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                    p.Value.components.Add(n);
                    map[c] = n;
                }
            foreach (var p in pairs)
                foreach (var c in p.Key.components)
                {
                    var n = map[c];
                    CopyFields(c, n, map);
                    if (!(c is Transform)) { InitDefaults(n, 0); Engine.Register((Component)n); }
                }
            root.name = source.name + "(Clone)";
            var rt = root.tr;
            Vector3 worldPos = source.tr.position, worldScale = source.tr.lossyScale;
            Quaternion worldRot = source.tr.rotation;
            if (parent is null)
            {
                Engine.Register(root, Engine.CurrentScene());
                rt.m_LocalPosition = hasPose ? pos : worldPos;
                rt.m_LocalRotation = hasPose ? rot : worldRot;
                if (!hasPose) rt.m_LocalScale = worldScale;
            }
            else
            {
                Engine.Register(root, null);
                rt.parentT = parent;
                parent.children.Add(rt);
                if (hasPose) { rt.position = pos; rt.rotation = rot; }
                else if (worldStays) { rt.position = worldPos; rt.rotation = worldRot; rt.localScale = Transform.Divide(worldScale, parent.lossyScale); }
            }
            foreach (var p in pairs) if (p.Value != root) Engine.objects.Add(p.Value);
            Engine.Activate(root);
            return map[original];
        }

        private static GameObject CloneObject(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var g = new GameObject(s.name, s.tr is RectTransform) { layer = s.layer, tag = s.tag, activeSelfFlag = s.activeSelfFlag };
            var t = g.tr;
            t.m_LocalPosition = s.tr.m_LocalPosition;
            t.m_LocalRotation = s.tr.m_LocalRotation;
            t.m_LocalScale = s.tr.m_LocalScale;
            if (!(parent is null)) { t.parentT = parent; parent.children.Add(t); }
            map[s] = g;
            map[s.tr] = t;
            pairs.Add(new KeyValuePair<GameObject, GameObject>(s, g));
            foreach (var child in s.tr.children) CloneObject(child.go, t, map, pairs);
            return g;
        }
    }
}
