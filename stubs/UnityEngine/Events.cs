// Stand-in for UnityEngine.Events (UnityAction delegates and UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Holds runtime listeners (not serialized, so clones start empty).</summary>
    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        [NonSerialized] private List<TAction> listeners;

        protected List<TAction> Listeners => listeners ?? (listeners = new List<TAction>());
        public void AddListener(TAction call) { if (call != null) Listeners.Add(call); }
        public void RemoveListener(TAction call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }
        /// <summary>A copy, so listeners may add or remove listeners while being invoked.</summary>
        protected TAction[] Snapshot() => Listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var l in Snapshot()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var l in Snapshot()) l(arg0); }
    }
}
