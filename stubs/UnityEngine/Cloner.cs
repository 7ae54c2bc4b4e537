// Stand-in for the Unity engine's Instantiate: a deep copy of the object tree (objects, their
// transforms, components and their serialized fields). References to objects inside the copied tree
// point at the copies; others are kept. Arrays, lists and [Serializable] classes are copied; the
// fields of the engine's own components are copied whole (but for what they mark [NonSerialized]),
// those of scripts as the engine serializes them (public or [SerializeField], not [NonSerialized]).
// The copies' Awake/OnEnable run at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot is null)
            {
                var asset = original.CloneAsset();
                asset.m_Destroyed = false;
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>();
            bool inScene = parent is null ? !SceneRegistry.LoadingAsset : parent.gameObject.m_InScene;
            GameObject copy = CopyTree(sourceRoot, map, inScene);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            copy.name = sourceRoot.name + "(Clone)";

            Transform t = copy.transform;
            if (parent != null)
            {
                t.SetParentSilently(parent);
                if (worldStays) { t.position = sourceRoot.transform.position; t.rotation = sourceRoot.transform.rotation; }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (inScene && copy.activeInHierarchy) GameObject.Propagate(copy, true);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool inScene)
        {
            var go = new GameObject(src.name, inScene) { layer = src.layer, tag = src.tag, isStatic = src.isStatic };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var cc = go.CreateComponent(c.GetType());
                cc.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledSilently(b.enabled);
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cc = CopyTree(child.gameObject, map, inScene);
                cc.transform.SetParentSilently(go.transform);
            }
            return go;
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                bool engineType = type.Assembly == s_Engine;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (!engineType && !Serialized(f))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                        return copy;
                    }
            }
            Type type = value.GetType();
            if (type.IsValueType || depth > 7) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (SerializableClass(type))
            {
                object copy = Activator.CreateInstance(type, true);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // Any other reference value, such as a Dictionary, a HashSet or a class without
            // [Serializable], comes back as the same instance, so the copy shares it with the
            // original. In Unity such a field is not serialized and keeps the value its field
            // initializer gives the new object.
            return value;
        }

        /// <summary>A [Serializable] class that the engine makes and copies field by field (one with a constructor without arguments).</summary>
        internal static bool SerializableClass(Type type) =>
            type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>A class by its full or plain name, in any loaded assembly (for prefab files and AddComponent(string)).</summary>
        internal static Type FindType(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var cached)) return cached;
                Type found = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                    if (found != null) break;
                }
                s_Types[name] = found;
                return found;
            }
        }
    }
}
