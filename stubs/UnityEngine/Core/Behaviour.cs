// Stand-in for Unity's Behaviour, MonoBehaviour, coroutines and yield instructions (Coroutine, WaitForSeconds,
// CustomYieldInstruction, AsyncOperation). Lifecycle messages are found by reflection (see EngineLoop).
// Leaves out Invoke/InvokeRepeating, string-named coroutines and WaitForEndOfFrame/FixedUpdate.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>Changing it sends OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, notifiedEnabled;

        /// <summary>Awake once when first active in hierarchy; OnEnable/OnDisable on each change; coroutines end when inactive.</summary>
        internal void Sync()
        {
            GameObject go = gameObject;
            if (destroyed || go.destroyed || go.InAsset) return;
            bool active = go.activeInHierarchy;
            if (!active) StopAllCoroutines();
            if (active && !awoken)
            {
                awoken = true;
                EngineLoop.Call(this, "Awake");
            }
            bool on = active && enabled && !destroyed;
            if (on == notifiedEnabled) return;
            notifiedEnabled = on;
            EngineLoop.Call(this, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>On Destroy: coroutines end, OnDisable runs if it was enabled.</summary>
        internal void Kill()
        {
            StopAllCoroutines();
            if (!notifiedEnabled) return;
            notifiedEnabled = false;
            EngineLoop.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }


        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineLoop.coroutines)
                if (co.owner == this) co.done = true;
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested ones on top) and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int yieldFrame;
        float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>True when what it waits for is over (never in the frame it yielded).</summary>
        internal bool Ready()
        {
            if (Time.frameCount <= yieldFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= resumeTime;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.done;
                default: return true;
            }
        }

        /// <summary>Ends it and resumes at once the coroutines that wait for it.</summary>
        void Finish()
        {
            done = true;
            foreach (Coroutine waiting in EngineLoop.coroutines.ToArray())
                if (!waiting.done && waiting.waitFor == this) waiting.Advance();
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Finish();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits (one frame at a time) while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
        public virtual float progress => 1f;
    }
}
