// Stand-in for UnityEngine.ScriptableObject (Unity engine): a plain data Object.
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // A new instance; its Awake and OnEnable run, as in the engine.
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)World.NewInstance(typeof(T));
            so.name = "";
            Messages m = Messages.Of(typeof(T));
            World.Call(so, m.Awake);
            World.Call(so, m.OnEnable);
            return so;
        }
    }
}
