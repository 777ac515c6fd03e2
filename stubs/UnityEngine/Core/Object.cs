// Stand-in for Unity's Object: name, destroyed-equals-null, Destroy, DontDestroyOnLoad, FindObjectOfType and
// Instantiate (a deep copy of the serialized fields, references into the copy remapped). Leaves out instance ids, hide flags,
// scene unloading (so DontDestroyOnLoad has nothing to do) and cloning of anything but GameObjects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object x ? this == x : o is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>The object counts as destroyed at once (OnDisable runs); it leaves its parent at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Unity marks the object destroyed only at the end of the frame, so until then it
            // still compares unequal to null there, but here the change is immediate. A Transform
            // reaches the last branch and is only flagged destroyed, while Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else if (!(obj is null)) obj.destroyed = true;
        }

        /// <summary>Nothing to do: the stand-in never unloads a scene's objects.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>The first component of type T on an active scene object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.all)
                if (!go.destroyed && !go.InAsset && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Copier.Clone(original);
    }

    /// <summary>Instantiate's deep copy: the hierarchy, then serialized fields with references remapped.</summary>
    static class Copier
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyTree(src.transform, map, pairs);
            root.name = src.name + "(Clone)";
            root.isAsset = true; // no lifecycle until the copy is complete
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.isAsset = false;
            root.Refresh();
            return map[original];
        }

        static GameObject CopyTree(Transform t, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject s = t.gameObject;
            var go = new GameObject(s.name) { layer = s.layer };
            go.activeSelfField = s.activeSelf;
            map[s] = go;
            foreach (Component c in s.components)
            {
                Component copy = c is RectTransform ? go.MakeRectTransform() : c is Transform ? go.transform : go.AddComponentRaw(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in t.children)
                CopyTree(child, map, pairs).transform.SetParentRaw(go.transform, -1);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (Copy(f.GetValue(from), f.FieldType, map, out object v)) f.SetValue(to, v);
            }
        }

        /// <summary>Serialized fields: public or [SerializeField], not static/readonly/[NonSerialized], no delegates or dictionaries.</summary>
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !Skipped(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list;
        }

        static bool Skipped(Type t)
        {
            Type e = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : t;
            return typeof(Delegate).IsAssignableFrom(e) || typeof(IDictionary).IsAssignableFrom(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>False when Unity would not serialize the value (the new instance keeps its own).</summary>
        static bool Copy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            // Every value-type field is copied whole, including structs without [Serializable] and
            // the unserialized fields inside them, which Unity's cloning would not carry over.
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out Object mapped)) result = mapped;
                return true;
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                var src = (Array)value;
                var arr = Array.CreateInstance(et, src?.Length ?? 0);
                for (int i = 0; i < arr.Length; i++)
                    if (Copy(src.GetValue(i), et, map, out object v)) arr.SetValue(v, i);
                result = arr;
                return true;
            }
            if (IsList(type))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (value != null)
                    foreach (object item in (IList)value)
                        list.Add(Copy(item, et, map, out object v) ? v : null);
                result = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsInterface)
            {
                // A null field stays null here, whereas Unity's serializer gives a null field of a
                // serializable class a new default instance in the copy.
                if (value == null) { result = null; return true; }
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
