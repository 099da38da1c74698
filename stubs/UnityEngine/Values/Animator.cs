// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController and AnimationClip
// (Unity engine): nothing is animated. Parameters are stored and read back (by name or by StringToHash
// id; bools start at the controller's defaults); Play/CrossFade set the current state; the state's
// normalizedTime grows by scaled time / state length each frame (host FrameUpdate phase). A controller
// is a blank placeholder unless the start gives it states (with lengths) and transitions on parameter
// conditions, which are then checked each frame, and animation events (a state's normalized time and a
// method name, sent to the animator's object each time the state's time passes it, as a clip's events
// are; only on its first pass for a state that does not loop), and animated active flags and fields of
// the animator's children (a clip's curves).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public enum ConditionMode
        {
            If,
            IfNot,
            Greater,
            Less,
            Equals,
            NotEqual
        }

        [Serializable]
        public class State
        {
            public string name;
            public float length = 1f;
            public bool loop = true;
            public List<Event> events = new List<Event>();
        }

        [Serializable]
        public class Event
        {
            public float time;
            public string function;
            public object parameter;
        }

        [Serializable]
        public class Condition
        {
            public string parameter;
            public ConditionMode mode;
            public float threshold;
        }

        // From a state (null: from any other state) to another, when every condition holds and, if
        // exitTime >= 0, the state's normalizedTime has reached it.
        [Serializable]
        public class Transition
        {
            public string from;
            public string to;
            public float exitTime = -1f;
            public List<Condition> conditions = new List<Condition>();
        }

        // The first state is the default one.
        public List<State> states = new List<State>();
        public List<Transition> transitions = new List<Transition>();
        // Animated active flags: (state, child path, from, to).
        public List<(string state, string path, string field, object value, float from, float to)> actives = new List<(string, string, string, object, float, float)>();

        // Bool parameters whose default value (the controller asset's) is not false.
        public Dictionary<string, bool> boolDefaults = new Dictionary<string, bool>();

        public RuntimeAnimatorController DefaultBool(string name, bool value)
        {
            boolDefaults[name] = value;
            return this;
        }

        public RuntimeAnimatorController AddState(string name, float length = 1f, bool loop = true)
        {
            states.Add(new State { name = name, length = length, loop = loop });
            return this;
        }

        public RuntimeAnimatorController AddTransition(string from, string to, float exitTime, params Condition[] conditions)
        {
            Transition t = new Transition { from = from, to = to, exitTime = exitTime };
            t.conditions.AddRange(conditions);
            transitions.Add(t);
            return this;
        }

        // An animation event on a state added before: at normalized time _time (0..1) of each loop.
        public RuntimeAnimatorController AddEvent(string state, float time, string function, object parameter = null)
        {
            states.Find(s => s.name == state).events.Add(new Event { time = time, function = function, parameter = parameter });
            return this;
        }

        // A child's animated active flag: the child at _path ("/"-separated names below the animator's
        // object) is on while the state plays between normalized times _from and _to of each loop, off
        // at other times and in other states (its default, as the start builds it: inactive).
        public RuntimeAnimatorController AddActive(string state, string path, float from = 0f, float to = 1f)
        {
            actives.Add((state, path, null, true, from, to));
            return this;
        }

        // A child's animated field (public, of one of its components): _value while the state plays
        // between _from and _to, the field type's default at other times.
        public RuntimeAnimatorController AddField(string state, string path, string field, object value, float from = 0f, float to = 1f)
        {
            actives.Add((state, path, field, value, from, to));
            return this;
        }

        internal State Find(string state) => states.Find(s => s.name == state);

        public static Condition When(string parameter, ConditionMode mode, float threshold = 0f)
        {
            return new Condition { parameter = parameter, mode = mode, threshold = threshold };
        }

        internal float LengthOf(string state)
        {
            foreach (State s in states)
            {
                if (s.name == state)
                {
                    return s.length > 0f ? s.length : 1f;
                }
            }
            return 1f;
        }
    }

    public struct AnimatorStateInfo
    {
        private string m_Name;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            m_Name = name;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }

        public bool IsName(string n)
        {
            return m_Name != null && n != null && (n == m_Name || n == "Base Layer." + m_Name);
        }
    }

    public class Animator : Behaviour
    {
        public bool keepAnimatorControllerStateOnDisable;

        [SerializeField] private RuntimeAnimatorController m_Controller;

        [NonSerialized] private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        [NonSerialized] private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        [NonSerialized] private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        [NonSerialized] private readonly HashSet<int> m_Triggers = new HashSet<int>();
        [NonSerialized] private string m_State;
        [NonSerialized] private float m_NormalizedTime;
        [NonSerialized] private int m_Entries;
        [NonSerialized] private bool m_Fresh;

        private static bool s_Hooked;

        public Animator()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Host.FrameUpdate += TickAll;
            }
        }

        // Assigning another controller starts over: default state, parameters cleared.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                if (ReferenceEquals(value, m_Controller))
                {
                    return;
                }
                m_Controller = value;
                Rebind();
            }
        }

        // A stable id for a name (the same name always gives the same id).
        public static int StringToHash(string n)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in n ?? "")
                {
                    h = (h ^ c) * 16777619;
                }
                return (int)h;
            }
        }

        public void SetTrigger(string n) => SetTrigger(StringToHash(n));

        public void SetTrigger(int id)
        {
            m_Bools[id] = true;
            m_Triggers.Add(id);
        }

        public void ResetTrigger(string n)
        {
            int id = StringToHash(n);
            m_Bools[id] = false;
            m_Triggers.Remove(id);
        }

        public void SetBool(string n, bool v) => SetBool(StringToHash(n), v);

        public void SetBool(int id, bool v)
        {
            m_Bools[id] = v;
        }

        public bool GetBool(string n) => GetBool(StringToHash(n));

        // A bool not set since the controller came (as in an instantiated copy) reads as its default.
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out bool v) ? v : m_Controller != null && DefaultBool(id);

        private bool DefaultBool(int id)
        {
            foreach (KeyValuePair<string, bool> pair in m_Controller.boolDefaults)
            {
                if (StringToHash(pair.Key) == id)
                {
                    return pair.Value;
                }
            }
            return false;
        }

        public void SetFloat(string n, float v) => SetFloat(StringToHash(n), v);

        public void SetFloat(int id, float v)
        {
            m_Floats[id] = v;
        }

        public float GetFloat(string n) => m_Floats.TryGetValue(StringToHash(n), out float v) ? v : 0f;

        public void SetInteger(string n, int v) => SetInteger(StringToHash(n), v);

        public void SetInteger(int id, int v)
        {
            m_Ints[id] = v;
        }

        public int GetInteger(string n) => m_Ints.TryGetValue(StringToHash(n), out int v) ? v : 0;

        // Without a controller there is no state to play (as the engine).
        public void Play(string state)
        {
            if (m_Controller == null)
            {
                return;
            }
            m_State = state;
            m_NormalizedTime = 0f;
            Entered();
        }

        public void CrossFade(string state, float normalizedTransitionDuration)
        {
            Play(state);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (m_Controller == null)
            {
                return default;
            }
            if (m_State == null)
            {
                ToDefaultState();
            }
            return new AnimatorStateInfo(m_State, m_NormalizedTime, m_Controller.LengthOf(m_State));
        }

        private void Rebind()
        {
            m_Floats.Clear();
            m_Ints.Clear();
            m_Bools.Clear();
            m_Triggers.Clear();
            if (m_Controller != null)
            {
                foreach (KeyValuePair<string, bool> pair in m_Controller.boolDefaults)
                {
                    m_Bools[StringToHash(pair.Key)] = pair.Value;
                }
            }
            ToDefaultState();
        }

        private void ToDefaultState()
        {
            m_State = m_Controller != null && m_Controller.states.Count > 0 ? m_Controller.states[0].name : "";
            m_NormalizedTime = 0f;
            Entered();
        }

        // Disabling it or turning its object inactive forgets state and parameters, unless told to keep them.
        internal override void LiveChanged(bool live)
        {
            if (!live && !keepAnimatorControllerStateOnDisable)
            {
                Rebind();
            }
        }

        private static void TickAll()
        {
            float dt = Time.deltaTime;
            foreach (Animator a in Host.All<Animator>())
            {
                if (a.enabled && a.m_Controller != null)
                {
                    a.Tick(dt);
                    a.ApplyActives();
                }
            }
        }

        private void Tick(float dt)
        {
            if (m_State == null)
            {
                ToDefaultState();
            }
            float before = m_Fresh ? -1e-6f : m_NormalizedTime;
            m_Fresh = false;
            m_NormalizedTime += dt / m_Controller.LengthOf(m_State);
            if (FireEvents(before, m_NormalizedTime))
            {
                return;
            }
            foreach (RuntimeAnimatorController.Transition t in m_Controller.transitions)
            {
                if (t.from == null ? t.to == m_State : t.from != m_State)
                {
                    continue;
                }
                if (t.exitTime >= 0f && m_NormalizedTime < t.exitTime)
                {
                    continue;
                }
                if (!t.conditions.TrueForAll(Holds))
                {
                    continue;
                }
                foreach (RuntimeAnimatorController.Condition c in t.conditions)
                {
                    int id = StringToHash(c.parameter);
                    if (m_Triggers.Remove(id))
                    {
                        m_Bools[id] = false;
                    }
                }
                m_State = t.to;
                m_NormalizedTime = 0f;
                Entered();
                break;
            }
        }

        private void ApplyActives()
        {
            if (m_Controller == null)
            {
                return;
            }
            float t = m_NormalizedTime - Mathf.Floor(m_NormalizedTime);
            foreach (var part in m_Controller.actives)
            {
                bool on = m_Controller.actives.Exists(a => a.path == part.path && a.field == part.field && a.state == m_State && t >= a.from && t < a.to);
                Transform child = transform;
                foreach (string name in part.path.Split('/'))
                {
                    child = child?.children.Find(c => c.gameObject.name == name);
                }
                if (child == null)
                {
                    continue;
                }
                if (part.field == null)
                {
                    child.gameObject.SetActive(on);
                    continue;
                }
                foreach (Component component in child.gameObject.components)
                {
                    System.Reflection.FieldInfo field = component.GetType().GetField(part.field);
                    field?.SetValue(component, on ? part.value : Activator.CreateInstance(field.FieldType));
                }
            }
        }

        private void Entered()
        {
            m_Entries++;
            m_Fresh = true;
        }

        // Sends the state's events whose time (on any loop) lies in (before, after]; true when one of
        // them moved the animator to a state (then the rest wait for that state).
        private bool FireEvents(float before, float after)
        {
            RuntimeAnimatorController.State state = m_Controller.Find(m_State);
            if (state == null || state.events.Count == 0)
            {
                return false;
            }
            int entries = m_Entries;
            foreach (RuntimeAnimatorController.Event e in state.events.ToArray())
            {
                float loop = Mathf.Floor(after - e.time);
                if (loop >= 0f && e.time + loop > before && (state.loop || loop == 0f))
                {
                    Host.Send(gameObject, e.function, e.parameter);
                    if (m_Entries != entries || m_Controller == null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool Holds(RuntimeAnimatorController.Condition c)
        {
            int id = StringToHash(c.parameter);
            float v;
            if (m_Ints.TryGetValue(id, out int i))
            {
                v = i;
            }
            else if (m_Floats.TryGetValue(id, out float f))
            {
                v = f;
            }
            else
            {
                v = GetBool(id) ? 1f : 0f;
            }
            switch (c.mode)
            {
                case RuntimeAnimatorController.ConditionMode.If:
                    return v != 0f;
                case RuntimeAnimatorController.ConditionMode.IfNot:
                    return v == 0f;
                case RuntimeAnimatorController.ConditionMode.Greater:
                    return v > c.threshold;
                case RuntimeAnimatorController.ConditionMode.Less:
                    return v < c.threshold;
                case RuntimeAnimatorController.ConditionMode.Equals:
                    return v == c.threshold;
                default:
                    return v != c.threshold;
            }
        }
    }
}
