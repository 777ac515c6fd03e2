// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners.
// Left out: persistent (inspector-set) calls, generic events and the editor-only API.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> m_Listeners;

        private List<UnityAction> Listeners => m_Listeners ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Listeners.Add(call);

        public void RemoveAllListeners() => Listeners.Clear();

        /// <summary>Runs the listeners there were when it was called.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }
}
