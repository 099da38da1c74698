// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): plain working replacements.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.tr;

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set
            {
                if (go != null)
                {
                    go.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return go.TryGetComponent(out component);
        }

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        // Hooks for stand-in components: after the component is put on its object (for a copy: after its
        // fields are copied), and when it is destroyed.
        internal virtual void Attached()
        {
        }

        internal virtual void Detached()
        {
        }

        // Hook for stand-in components that are not MonoBehaviours: called when the component goes live
        // (its object active in the hierarchy and, for a Behaviour, enabled) or stops being live, and with
        // false before it is destroyed.
        internal virtual void LiveChanged(bool live)
        {
        }

        internal bool wasLive;
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour mb)
                {
                    World.UpdateState(mb);
                }
                else
                {
                    World.UpdateLive(this);
                }
            }
        }

        // Set without messages (used while copying).
        internal void SetEnabledRaw(bool value)
        {
            isEnabled = value;
        }
    }
}
