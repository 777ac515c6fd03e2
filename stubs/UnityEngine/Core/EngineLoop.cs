// Stand-in only (no Unity counterpart): the player loop that the start drives. One Step is one frame:
// time, Start, Update, coroutines, LateUpdate, trigger physics, then destroyed objects leave the hierarchy.
// Messages reach scripts by reflection, as Unity's do; an exception in a script is logged and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Seconds of (unscaled) time per Step.</summary>
        public static float FixedStep = 1f / 30f;

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Step()
        {
            Time.Advance(FixedStep);
            foreach (MonoBehaviour mb in Scripts())
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Live(mb)) Call(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.Ready()) co.Advance();
            coroutines.RemoveAll(co => co.done);
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            Physics.Step();
            foreach (GameObject go in pendingDestroy)
                if (go.transform.parentField != null) go.transform.SetParentRaw(null, -1);
            pendingDestroy.Clear();
            all.RemoveAll(go => go.destroyed);
        }

        /// <summary>Invokes the method on every active and enabled script (OnApplicationPause(bool), OnApplicationQuit() ...).</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (Live(mb)) Call(mb, method, args);
        }

        /// <summary>Scene root objects (not assets, not destroyed) in creation order.</summary>
        public static List<GameObject> Roots() =>
            all.FindAll(go => !go.destroyed && !go.isAsset && go.transform.parentField == null);

        /// <summary>What Input.touchCount/GetTouch report until the next call.</summary>
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        /// <summary>Components of type T on scene objects that are not destroyed, active or not.</summary>
        internal static List<T> LiveComponents<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in all)
                if (!go.destroyed && !go.InAsset)
                    foreach (Component c in go.components)
                        if (c is T t) found.Add(t);
            return found;
        }

        static List<MonoBehaviour> Scripts() => LiveComponents<MonoBehaviour>();

        static bool Live(MonoBehaviour mb) => mb.notifiedEnabled && !mb.destroyed;

        /// <summary>Calls the most-derived method of that name and parameter count, any visibility, if there is one.</summary>
        internal static void Call(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == method && candidate.GetParameters().Length == args.Length) m = candidate;
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
