// Part of the stand-in for UnityEngine.MonoBehaviour (Unity engine): the engine's messages of a type,
// found by reflection (any access level, inherited too) once per type.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal enum MessageKind
    {
        FixedUpdate,
        Update,
        LateUpdate,
        OnApplicationQuit
    }

    internal sealed class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        private readonly Type type;
        private readonly Dictionary<string, Candidate[]> byName = new Dictionary<string, Candidate[]>();

        public readonly MethodInfo Awake;
        public readonly MethodInfo OnEnable;
        public readonly MethodInfo Start;
        public readonly MethodInfo Update;
        public readonly MethodInfo FixedUpdate;
        public readonly MethodInfo LateUpdate;
        public readonly MethodInfo OnDisable;
        public readonly MethodInfo OnDestroy;
        public readonly MethodInfo OnApplicationQuit;

        private Messages(Type type)
        {
            this.type = type;
            Awake = Find("Awake", null, false);
            OnEnable = Find("OnEnable", null, false);
            Start = Find("Start", null, false);
            Update = Find("Update", null, false);
            FixedUpdate = Find("FixedUpdate", null, false);
            LateUpdate = Find("LateUpdate", null, false);
            OnDisable = Find("OnDisable", null, false);
            OnDestroy = Find("OnDestroy", null, false);
            OnApplicationQuit = Find("OnApplicationQuit", null, false);
        }

        public static Messages Of(Type type)
        {
            if (!cache.TryGetValue(type, out Messages m))
            {
                m = new Messages(type);
                cache[type] = m;
            }
            return m;
        }

        public MethodInfo Get(MessageKind kind)
        {
            switch (kind)
            {
                case MessageKind.FixedUpdate: return FixedUpdate;
                case MessageKind.Update: return Update;
                case MessageKind.LateUpdate: return LateUpdate;
                default: return OnApplicationQuit;
            }
        }

        // The most derived method of that name taking no parameter, or (withArg) one parameter that
        // accepts arg, preferred over the parameterless one.
        public MethodInfo Find(string name, object arg, bool withArg)
        {
            return Find(name, arg, withArg, out bool _);
        }

        public MethodInfo Find(string name, object arg, bool withArg, out bool takesArg)
        {
            if (!byName.TryGetValue(name, out Candidate[] candidates))
            {
                List<Candidate> list = new List<Candidate>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(Flags))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        ParameterInfo[] ps = mi.GetParameters();
                        if (ps.Length <= 1)
                        {
                            list.Add(new Candidate(mi, ps.Length == 1 ? ps[0].ParameterType : null));
                        }
                    }
                }
                candidates = list.ToArray();
                byName[name] = candidates;
            }
            takesArg = false;
            if (withArg)
            {
                foreach (Candidate c in candidates)
                {
                    if (c.param != null && (arg == null ? !c.param.IsValueType : c.param.IsInstanceOfType(arg)))
                    {
                        takesArg = true;
                        return c.method;
                    }
                }
            }
            foreach (Candidate c in candidates)
            {
                if (c.param == null)
                {
                    return c.method;
                }
            }
            return null;
        }

        private readonly struct Candidate
        {
            public readonly MethodInfo method;
            public readonly Type param;

            public Candidate(MethodInfo method, Type param)
            {
                this.method = method;
                this.param = param;
            }
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(UnityEngine.Object) || t == typeof(object);
        }
    }
}
