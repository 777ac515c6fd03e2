// Stand-in for Unity's GameObject and Component: the hierarchy, active flags, layer, components and the
// GetComponent family (inactive objects left out of the InChildren/InParent searches unless includeInactive).
// Leaves out tags, scenes, SendMessage (only the internal SendMessageToScripts for triggers) and meshes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject and Component on top of EngineLoop's lists: a non-asset object
    /// registers itself when built, SetActive and AddComponent bring scripts up to date through
    /// MonoBehaviour.Sync, and the GetComponent family searches the components list and the
    /// transform tree.
    /// </summary>
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal bool activeSelfField = true;
        /// <summary>A loaded prefab (or a copy being built): it and everything under it get no lifecycle.</summary>
        internal bool isAsset;
        internal readonly List<Component> components = new List<Component>();
        Transform m_Transform;
        /// <summary>
        /// Any int is kept here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            this.isAsset = isAsset;
            m_Transform = (Transform)AddComponentRaw(typeof(Transform));
            if (!isAsset) EngineLoop.all.Add(this);
        }

        /// <summary>A plain named object: nothing is drawn, so no mesh or collider comes with it.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (m_Transform.parentField == null || m_Transform.parentField.gameObject.activeInHierarchy);

        internal bool InAsset
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parentField)
                    if (t.gameObject.isAsset) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Refresh();
        }

        /// <summary>Brings Awake/OnEnable/OnDisable of the whole subtree up to date with the active flags.</summary>
        internal void Refresh()
        {
            if (destroyed) return;
            var objects = new List<GameObject>();
            Collect(objects);
            foreach (GameObject go in objects)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Sync();
        }

        internal void Collect(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in m_Transform.children.ToArray()) child.gameObject.Collect(into);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// RequireComponent and DisallowMultipleComponent are not looked at and a second Transform
        /// is not refused, whereas Unity adds the required components and refuses duplicates with
        /// an error.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return MakeRectTransform();
            Component c = AddComponentRaw(type);
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping parent, children, sibling index and pose.</summary>
        internal RectTransform MakeRectTransform()
        {
            if (m_Transform is RectTransform rt) return rt;
            Transform old = m_Transform;
            rt = new RectTransform { m_GameObject = this };
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children) child.parentField = rt;
            components[components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.destroyed = true;
            return rt;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            (c as MonoBehaviour)?.Kill();
            c.destroyed = true;
            components.Remove(c);
        }

        /// <summary>
        /// Unlike Unity, which finishes destruction at the end of the frame and sends OnDestroy,
        /// here every script in the subtree gets OnDisable and is marked destroyed at once,
        /// OnDestroy is never sent, and only the unparenting waits for EngineLoop.Step.
        /// </summary>
        internal void DestroyTree()
        {
            if (destroyed) return;
            var objects = new List<GameObject>();
            Collect(objects);
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (GameObject go in objects)
                foreach (Component c in go.components.ToArray())
                {
                    (c as MonoBehaviour)?.Kill();
                    c.destroyed = true;
                }
            EngineLoop.pendingDestroy.Add(this);
        }

        /// <summary>Calls the method (any visibility, inherited, virtual) on every script of this object that has it.</summary>
        internal void SendMessageToScripts(string method, object arg)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) EngineLoop.Call(mb, method, arg);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }


        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            FindInChildren(found, includeInactive);
            return found.ToArray();
        }

        void FindInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            foreach (Transform child in m_Transform.children) child.gameObject.FindInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.parentField)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components)
                    if (c is T found) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
    }
}
