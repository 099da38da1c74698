// Part of the stand-in for UnityEngine.Object.Instantiate (Unity engine): copies a GameObject's whole
// hierarchy with its components. Game scripts: public and [SerializeField] fields are copied (arrays,
// lists and [Serializable] classes cloned); stand-in components: every field but [NonSerialized] ones and
// events (arrays, lists, dictionaries and [Serializable] classes cloned, other stand-in classes shared).
// References to objects inside the copied hierarchy point at the copies, others stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly StubAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> plans = new Dictionary<Type, FieldInfo[]>();

        public static T Instantiate<T>(T original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp)
            {
                srcGo = comp.gameObject;
            }
            if (srcGo == null)
            {
                Object asset = original.CopyAsset();
                asset.name = original.name + "(Clone)";
                return (T)asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root = CopyTree(srcGo, map, sources);
            foreach (Component c in sources)
            {
                if (!(c is Transform))
                {
                    CopyFields(c, map[c], map, 0);
                }
            }
            foreach (Component c in sources)
            {
                ((Component)map[c]).Attached();
            }
            root.name = srcGo.name + "(Clone)";
            Transform t = root.tr;
            Transform srcT = srcGo.tr;
            World.Reparent(t, parent, -1);
            if (hasPose)
            {
                t.position = pos;
                t.rotation = rot;
            }
            else if (parent == null || worldSpace)
            {
                t.position = srcT.position;
                t.rotation = srcT.rotation;
            }
            World.Refresh(root);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, null);
            go.layer = src.layer;
            go.tag = src.tag;
            go.active = src.active;
            if (src.tr.GetType() != go.tr.GetType())
            {
                World.SwapTransform(go, (Transform)World.NewInstance(src.tr.GetType()));
            }
            go.tr.CopyFrom(src.tr);
            map[src] = go;
            map[src.tr] = go.tr;
            sources.Add(src.tr);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component nc = (Component)World.NewInstance(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)nc).SetEnabledRaw(b.enabled);
                }
                go.AttachRaw(nc);
                map[c] = nc;
                sources.Add(c);
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject cc = CopyTree(child.go, map, sources);
                cc.tr.parentT = go.tr;
                go.tr.children.Add(cc.tr);
            }
            return go;
        }

        // A copy of a non-hierarchy Object (Object.CopyAsset's default).
        internal static Object CopyLoose(Object original)
        {
            Object copy = (Object)World.NewInstance(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            return copy;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Plan(src.GetType()))
            {
                bool stub = f.DeclaringType.Assembly == StubAssembly;
                if (TryCopyValue(f.GetValue(src), f.FieldType, map, depth, stub, out object copy))
                {
                    f.SetValue(dst, copy);
                }
            }
        }

        private static FieldInfo[] Plan(Type type)
        {
            if (plans.TryGetValue(type, out FieldInfo[] plan))
            {
                return plan;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == StubAssembly;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (stub || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly))
                    {
                        list.Add(f);
                    }
                }
            }
            plan = list.ToArray();
            plans[type] = plan;
            return plan;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(ScriptableObject)
                || t == typeof(Object) || t == typeof(object) || t == typeof(ValueType);
        }

        private static bool IsSerializableType(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != null && !t.Namespace.StartsWith("System")
                || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace == null;
        }

        // False: the field is left as the copy's constructor made it.
        private static bool TryCopyValue(object v, Type ft, Dictionary<object, object> map, int depth, bool stub, out object copy)
        {
            copy = v;
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (v != null && map.TryGetValue(v, out object mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft == typeof(decimal))
            {
                return true;
            }
            if (ft.IsValueType)
            {
                if (v != null && !ft.IsPrimitive && IsSerializableType(ft) && ft.Assembly != StubAssembly && depth < MaxDepth)
                {
                    CopyFields(v, v, map, depth + 1);
                }
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(ft))
            {
                return false;
            }
            // For a game script's field, a null [Serializable] class value stays null in the copy.
            // Unity's serializer does not keep null for such classes, and its clone gets a new
            // instance of the field's type instead.
            if (v == null)
            {
                return stub || ft.IsArray || IsList(ft) || IsSerializableType(ft);
            }
            if (depth >= MaxDepth)
            {
                copy = null;
                return !stub;
            }
            if (ft.IsArray && ft.GetArrayRank() == 1)
            {
                Type et = ft.GetElementType();
                Array source = (Array)v;
                Array arr = Array.CreateInstance(et, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    if (TryCopyValue(source.GetValue(i), et, map, depth + 1, stub, out object e))
                    {
                        arr.SetValue(e, i);
                    }
                }
                copy = arr;
                return true;
            }
            if (IsList(ft))
            {
                Type et = ft.GetGenericArguments()[0];
                IList source = (IList)v;
                IList list = (IList)Activator.CreateInstance(ft);
                foreach (object item in source)
                {
                    list.Add(TryCopyValue(item, et, map, depth + 1, stub, out object e) ? e : null);
                }
                copy = list;
                return true;
            }
            // The copy keeps the value's runtime type, so a derived instance stays derived. For a
            // game script's field, Unity without [SerializeReference] stores the value by the
            // field's declared type and drops the derived type's fields.
            Type actual = v.GetType();
            if (IsSerializableType(actual))
            {
                object n = World.NewInstance(actual);
                CopyFields(v, n, map, depth + 1);
                copy = n;
                return true;
            }
            if (stub && actual.IsGenericType && actual.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                copy = Activator.CreateInstance(actual, v);
                return true;
            }
            // A stand-in's own class (a curve, an event) is shared; any other (a set, a queue) stays as
            // the copy's constructor made it.
            return stub && actual.Assembly == StubAssembly;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
