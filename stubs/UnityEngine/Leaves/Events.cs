// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners and
// persistent (serialized) calls. Left out: argument modes of persistent calls, editor-only API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A call set up in the prefab: the first game script on <c>target</c> (engine components are
    /// skipped) that has a method named <c>method</c> (any visibility; with no parameter, or with one
    /// taking the event's argument).
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;

        internal void Invoke(object[] args)
        {
            if (target == null || string.IsNullOrEmpty(method))
            {
                return;
            }
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                if (script.GetType().Assembly == typeof(PersistentCall).Assembly)
                {
                    continue;
                }
                for (Type t = script.GetType(); t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != method)
                        {
                            continue;
                        }
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0)
                        {
                            m.Invoke(script, null);
                            return;
                        }
                        if (ps.Length == 1 && args.Length == 1 && (args[0] == null || ps[0].ParameterType.IsInstanceOfType(args[0])))
                        {
                            m.Invoke(script, args);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>Invoke runs the persistent calls first, then the runtime listeners (Unity's order).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Listeners;

        internal List<Delegate> Listeners => m_Listeners ??= new List<Delegate>();

        /// <summary>Removes the runtime listeners only; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        internal List<Delegate> PrepareInvoke(object[] args)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls)
                {
                    call.Invoke(args);
                }
            }
            return new List<Delegate>(Listeners);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Listeners.Add(call);

        public void RemoveListener(UnityAction call) => Listeners.Remove(call);

        public void Invoke()
        {
            foreach (Delegate d in PrepareInvoke(Array.Empty<object>()))
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in PrepareInvoke(new object[] { arg0 }))
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
