// Stand-in for the Unity engine's UnityEvent and UnityAction. Plain re-implementation; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Persistent calls stand for the ones a scene file wires up; runtime listeners are the ones
    /// added by code. RemoveAllListeners removes only the runtime ones, as in the engine.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>();
        internal List<Delegate> runtime = new List<Delegate>();
        public int GetPersistentEventCount() => persistent.Count;
        public void RemoveAllListeners() => runtime.Clear();
        internal Delegate[] Calls() { var all = new List<Delegate>(persistent); all.AddRange(runtime); return all.ToArray(); }
        internal UnityEventBase CloneEvent()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = new List<Delegate>(persistent);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }
}
