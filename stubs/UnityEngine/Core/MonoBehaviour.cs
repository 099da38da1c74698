// Stand-in for UnityEngine.MonoBehaviour (Unity engine): a plain working replacement.
// The engine's messages are found by reflection (see Messages) and called by StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;
        internal bool startQueued;
        internal readonly List<Coroutine> running = new List<Coroutine>();
        internal Messages messages;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (isDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            running.Add(c);
            World.coroutines.Add(c);
            World.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            System.Reflection.MethodInfo m = Messages.Of(GetType()).Find(methodName, null, false);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            World.invokes.Add(new World.InvokeTimer(this, m, World.time + time, Host.Frame));
        }
    }
}
