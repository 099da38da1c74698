// Stand-in for UnityEngine.GameObject (Unity engine): a plain working replacement.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal HostScene scene;
        internal bool active = true;
        // The RequireComponent attributes of each component type, read once.
        private static readonly Dictionary<Type, object[]> required = new Dictionary<Type, object[]>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, World.SceneForNew())
        {
        }

        // A GameObject in the given scene (null: not in any scene yet, as while Instantiate builds a copy).
        internal GameObject(string name, HostScene scene)
        {
            this.name = name;
            tr = new Transform();
            AttachRaw(tr);
            this.scene = scene;
            if (scene != null)
            {
                scene.roots.Add(this);
            }
        }

        public Transform transform => tr;

        public GameObject gameObject => this;

        /// <summary>
        /// Any int is kept, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted, unlike Unity, where setting a tag that is not defined throws a
        /// UnityException.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                GameObject g = this;
                while (true)
                {
                    if (!g.active || g.isDestroyed)
                    {
                        return false;
                    }
                    Transform p = g.tr.parentT;
                    if (p == null)
                    {
                        return g.scene != null && g.scene.IsLoaded && !g.scene.isPrefabs;
                    }
                    g = p.go;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            World.liveVersion++;
            World.Refresh(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is T t && !components[i].isDestroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: not a component type: " + componentType);
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (!componentType.IsInstanceOfType(tr))
                {
                    World.SwapTransform(this, (Transform)World.NewInstance(componentType));
                }
                return tr;
            }
            object[] requires;
            if (!required.TryGetValue(componentType, out requires))
            {
                requires = componentType.GetCustomAttributes(typeof(RequireComponent), true);
                required.Add(componentType, requires);
            }
            foreach (RequireComponent rc in requires)
            {
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1 })
                {
                    if (t != null && !HasComponent(t))
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)World.NewInstance(componentType);
            AttachRaw(c);
            c.Attached();
            if (c is MonoBehaviour mb)
            {
                World.UpdateState(mb);
            }
            else
            {
                World.UpdateLive(c);
            }
            return c;
        }

        private bool HasComponent(Type t)
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (t.IsInstanceOfType(components[i]) && !components[i].isDestroyed)
                {
                    return true;
                }
            }
            return false;
        }

        // Puts a component on this object without running any message.
        internal void AttachRaw(Component c)
        {
            c.go = this;
            components.Add(c);
            World.Register(c);
        }

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string[] path = name.Split('/');
            bool fromRoot = path.Length > 1 && path[0].Length == 0;
            return World.FindFirst(go => go.activeInHierarchy && MatchesPath(go, path, fromRoot));
        }

        private static bool MatchesPath(GameObject go, string[] path, bool fromRoot)
        {
            int first = fromRoot ? 1 : 0;
            Transform t = go.tr;
            for (int i = path.Length - 1; i >= first; i--)
            {
                if (t == null || t.go.name != path[i])
                {
                    return false;
                }
                t = t.parentT;
            }
            return !fromRoot || t == null;
        }

        /// <summary>
        /// A tag that is not defined finds nothing and gives null, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return World.FindFirst(go => go.tag == tag && go.activeInHierarchy);
        }
    }
}
