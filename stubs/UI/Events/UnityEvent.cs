// Stand-in for UnityEngine.Events (Unity engine): UnityAction, UnityEvent and UnityEvent<T0>, plain lists of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added in code are not copied with the object, as in the engine.
        [NonSerialized] private List<Delegate> listeners;

        protected List<Delegate> Listeners
        {
            get
            {
                // A copy made without running constructors has no list yet.
                if (listeners == null)
                    listeners = new List<Delegate>();
                return listeners;
            }
        }

        protected void Add(Delegate call)
        {
            if (call != null)
                Listeners.Add(call);
        }

        // A snapshot, so a listener may add or remove listeners while the event runs.
        protected Delegate[] Snapshot()
        {
            return Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
