// Stand-in for UnityEngine.Object (Unity engine): a plain working replacement.
// A destroyed Object compares == null and converts to false, as in the engine.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        internal bool destroyPending;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o) || (o == null && isDestroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // A copy of a non-hierarchy Object (material, scriptable object): a new instance with the
        // fields copied by the Instantiate rules. Stand-ins may override.
        internal virtual Object CopyAsset()
        {
            return Cloner.CopyLoose(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, null, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, true, true, position, rotation);
        }

        // Destroyed at the end of the current frame (step 9 of the host's frame).
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyPending)
            {
                return;
            }
            obj.destroyPending = true;
            World.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Only a GameObject, or the object of a Component that still compares non-null, is
            // moved here; any other Object, a ScriptableObject for instance, is ignored without a
            // message, while Unity also accepts such assets.
            GameObject go = target as GameObject;
            if (go == null && target is Component c && c != null)
            {
                go = c.gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.tr.parentT != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            World.MoveRootToScene(go, World.DontDestroyScene());
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only registered components are searched, first match in registration order, so
            // asking for a ScriptableObject type always gives null here, while Unity's
            // FindObjectOfType also finds loaded Objects that are not components.
            List<Component> all = World.OfType(typeof(T));
            for (int i = 0; i < all.Count; i++)
            {
                Component c = all[i];
                if (!c.isDestroyed && c.go.activeInHierarchy)
                {
                    return (T)(Object)c;
                }
            }
            return null;
        }
    }
}
