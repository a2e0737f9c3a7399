// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent with persistent and runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>An inspector-set call: kept by Instantiate, its target remapped to the copy.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Delegate call;

        public Delegate Bound()
        {
            if (target is object && !ReferenceEquals(call.Target, target))
                call = Delegate.CreateDelegate(call.GetType(), target, call.Method);
            return call;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] List<Delegate> listeners = new List<Delegate>();

        /// <summary>Host side: a listener as Unity's inspector would set it (counted by GetPersistentEventCount).</summary>
        public void AddPersistentListener(Delegate call, string methodName = null)
        {
            persistent.Add(new PersistentCall { call = call, target = call.Target as Object, methodName = methodName ?? call.Method.Name });
        }
        public int GetPersistentEventCount() { return persistent.Count; }
        public string GetPersistentMethodName(int index) { return persistent[index].methodName; }

        protected void Add(Delegate d) { listeners.Add(d); }
        protected void Remove(Delegate d) { listeners.Remove(d); }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Persistent calls first, then runtime listeners; a call may take the event's arguments or none.</summary>
        protected void Run(Action<Delegate> call)
        {
            var all = new List<Delegate>();
            foreach (PersistentCall p in persistent)
                if (!(p.target is object) || p.target) all.Add(p.Bound());
            // Runtime listeners are all called here even when their target is a destroyed Object,
            // and only persistent calls are checked above. Unity skips any listener, persistent or
            // runtime, whose target Object has been destroyed.
            all.AddRange(listeners);
            foreach (Delegate d in all)
            {
                if (d is UnityAction a) a();
                else call(d);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Run(d => { }); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Run(d => ((UnityAction<T0>)d)(arg0)); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Run(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
    }
}
