// Part of the stand-in for the Unity engine's player loop (Unity engine): the state behind StandIn.Host -
// scenes, every component, the behaviours' life cycle (Awake, OnEnable, Start, OnDisable, OnDestroy),
// coroutines, Invoke timers and the destroys at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace StandIn
{
    internal static class World
    {
        internal const double Epsilon = 1e-6;

        internal static readonly List<HostScene> scenes = new List<HostScene>();
        internal static HostScene activeScene;
        internal static HostScene prefabScene;
        internal static HostScene dontDestroyScene;

        internal static readonly List<Component> components = new List<Component>();
        // Per type asked for (Host.All, FindObjectOfType): the components of that type, in the order of
        // `components`, kept in step with it on every add and removal.
        private static readonly Dictionary<Type, List<Component>> typed = new Dictionary<Type, List<Component>>();
        private static readonly List<KeyValuePair<Type, List<Component>>> typedList = new List<KeyValuePair<Type, List<Component>>>();
        // Bumped by every change that can bring a component to life (added, object activated, moved to
        // another parent or scene, world emptied): a list of the live ones made at one value stays a
        // superset of them, in order, while the value stays.
        internal static int liveVersion;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<UnityEngine.Object> pendingDestroy = new List<UnityEngine.Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();

        internal static double time;
        internal static double unscaledTime;
        internal static double fixedTime;
        internal static double fixedAccumulator;
        internal static int fixedStep;

        internal sealed class InvokeTimer
        {
            public readonly MonoBehaviour owner;
            public readonly MethodInfo method;
            public readonly double at;
            public readonly int frame;
            public bool done;

            public InvokeTimer(MonoBehaviour owner, MethodInfo method, double at, int frame)
            {
                this.owner = owner;
                this.method = method;
                this.at = at;
                this.frame = frame;
            }
        }

        static World()
        {
            ClearAll();
        }

        internal static void ClearAll()
        {
            foreach (HostScene s in scenes)
            {
                s.IsLoaded = false;
            }
            scenes.Clear();
            components.Clear();
            liveVersion++;
            foreach (KeyValuePair<Type, List<Component>> kv in typedList)
            {
                kv.Value.Clear();
            }
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            time = 0;
            unscaledTime = 0;
            fixedTime = 0;
            fixedAccumulator = 0;
            fixedStep = 0;
            dontDestroyScene = null;
            prefabScene = new HostScene("Prefabs", true);
            activeScene = new HostScene("Bootstrap", false);
            scenes.Add(activeScene);
        }

        internal static HostScene SceneForNew()
        {
            if (activeScene == null || !activeScene.IsLoaded)
            {
                activeScene = null;
                foreach (HostScene s in scenes)
                {
                    if (s != dontDestroyScene)
                    {
                        activeScene = s;
                        break;
                    }
                }
                if (activeScene == null)
                {
                    activeScene = new HostScene("Untitled", false);
                    scenes.Add(activeScene);
                }
            }
            return activeScene;
        }

        internal static HostScene DontDestroyScene()
        {
            if (dontDestroyScene == null)
            {
                dontDestroyScene = new HostScene("DontDestroyOnLoad", false);
                scenes.Add(dontDestroyScene);
            }
            return dontDestroyScene;
        }

        internal static object NewInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    return ctor.Invoke(null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static void Register(Component c)
        {
            AddComponent(c);
            if (c is MonoBehaviour b)
            {
                b.messages = Messages.Of(b.GetType());
                behaviours.Add(b);
            }
        }

        private static void AddComponent(Component c)
        {
            components.Add(c);
            liveVersion++;
            for (int i = 0; i < typedList.Count; i++)
            {
                if (typedList[i].Key.IsInstanceOfType(c))
                {
                    typedList[i].Value.Add(c);
                }
            }
        }

        // The components that are a T (live or not), in the order of `components`; the same list object
        // each time, updated in place.
        internal static List<Component> OfType(Type t)
        {
            List<Component> list;
            if (!typed.TryGetValue(t, out list))
            {
                list = new List<Component>();
                foreach (Component c in components)
                {
                    if (t.IsInstanceOfType(c))
                    {
                        list.Add(c);
                    }
                }
                typed.Add(t, list);
                typedList.Add(new KeyValuePair<Type, List<Component>>(t, list));
            }
            return list;
        }

        // The first object of the loaded scenes (not the prefabs), depth first, that matches.
        internal static GameObject FindFirst(Func<GameObject, bool> match)
        {
            for (int s = 0; s < scenes.Count; s++)
            {
                List<GameObject> roots = scenes[s].roots;
                for (int i = 0; i < roots.Count; i++)
                {
                    GameObject found = FindIn(roots[i], match);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, Func<GameObject, bool> match)
        {
            if (match(go))
            {
                return go;
            }
            List<Transform> children = go.tr.children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject found = FindIn(children[i].go, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void CollectSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.tr.children)
            {
                CollectSubtree(child.go, list);
            }
        }

        private static void SetScene(GameObject go, HostScene scene)
        {
            go.scene = scene;
            liveVersion++;
            foreach (Transform child in go.tr.children)
            {
                SetScene(child.go, scene);
            }
        }

        // Moves t under p (null: a root of its scene) at the given sibling index (-1: last). No messages.
        internal static void Reparent(Transform t, Transform p, int index)
        {
            GameObject go = t.go;
            if (t.parentT != null)
            {
                t.parentT.children.Remove(t);
            }
            else if (go.scene != null)
            {
                go.scene.roots.Remove(go);
            }
            t.parentT = p;
            HostScene scene = p != null ? p.go.scene : go.scene;
            if (scene == null && p == null)
            {
                scene = SceneForNew();
            }
            List<Transform> siblings = p != null ? p.children : null;
            if (siblings != null)
            {
                siblings.Insert(index < 0 || index > siblings.Count ? siblings.Count : index, t);
            }
            else
            {
                scene.roots.Insert(index < 0 || index > scene.roots.Count ? scene.roots.Count : index, go);
            }
            SetScene(go, scene);
        }

        internal static void MoveRootToScene(GameObject go, HostScene scene)
        {
            if (go.scene == scene)
            {
                return;
            }
            if (go.scene != null)
            {
                go.scene.roots.Remove(go);
            }
            scene.roots.Add(go);
            SetScene(go, scene);
            Refresh(go);
        }

        // A RectTransform (or other Transform kind) replaces the object's Transform.
        internal static void SwapTransform(GameObject go, Transform next)
        {
            Transform old = go.tr;
            next.CopyFrom(old);
            next.go = go;
            next.parentT = old.parentT;
            if (old.parentT != null)
            {
                List<Transform> siblings = old.parentT.children;
                siblings[siblings.IndexOf(old)] = next;
            }
            foreach (Transform child in old.children)
            {
                child.parentT = next;
                next.children.Add(child);
            }
            old.children.Clear();
            go.components[go.components.IndexOf(old)] = next;
            go.tr = next;
            AddComponent(next);
            old.isDestroyed = true;
        }

        // Life cycle.

        // Brings every behaviour of the subtree in line with whether it is live: Awake the first time,
        // OnEnable / OnDisable as it turns on or off; an object leaving the hierarchy stops its coroutines.
        internal static void Refresh(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            Component[] list = go.components.ToArray();
            foreach (Component c in list)
            {
                if (c is MonoBehaviour b)
                {
                    UpdateState(b);
                }
                else
                {
                    UpdateLive(c);
                }
            }
            Transform[] children = go.tr.children.ToArray();
            foreach (Transform child in children)
            {
                if (child.parentT == go.tr)
                {
                    Refresh(child.go);
                }
            }
        }

        internal static void UpdateState(MonoBehaviour b)
        {
            if (b.isDestroyed || b.go == null)
            {
                return;
            }
            bool live = b.go.activeInHierarchy;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Call(b, b.messages.Awake);
                if (b.isDestroyed)
                {
                    return;
                }
                live = b.go.activeInHierarchy;
            }
            bool on = live && b.enabled;
            if (on && !b.onEnabled)
            {
                b.onEnabled = true;
                if (!b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    pendingStart.Add(b);
                }
                Call(b, b.messages.OnEnable);
            }
            else if (!on && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, b.messages.OnDisable);
            }
            if (!b.go.activeInHierarchy)
            {
                StopCoroutines(b);
            }
        }

        // Component.LiveChanged for the components that are not MonoBehaviours.
        internal static void UpdateLive(Component c)
        {
            if (c is Transform || c.go == null)
            {
                return;
            }
            SetLive(c, !c.isDestroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled));
        }

        private static void SetLive(Component c, bool live)
        {
            if (live != c.wasLive)
            {
                c.wasLive = live;
                try
                {
                    c.LiveChanged(live);
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        private static void StopCoroutines(MonoBehaviour b)
        {
            if (b.running.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in b.running.ToArray())
            {
                c.Stop();
            }
        }

        // Calls a message; an IEnumerator result runs as a coroutine (as IEnumerator Start()).
        internal static void Call(UnityEngine.Object target, MethodInfo m)
        {
            Call(target, m, false, null);
        }

        internal static void Call(UnityEngine.Object target, MethodInfo m, bool takesArg, object arg)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(target, takesArg ? new[] { arg } : null);
                if (result is IEnumerator e && target is MonoBehaviour b)
                {
                    b.StartCoroutine(e);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            // With Host.RethrowErrors set, the exception leaves the message call and stops the
            // caller; otherwise only its type name, message and first stack-trace line go to
            // Host.Out as one line, where Unity logs the whole exception with its full stack and
            // carries on.
            if (Host.RethrowErrors)
            {
                ExceptionDispatchInfo.Capture(e).Throw();
            }
            string where = "";
            if (e.StackTrace != null)
            {
                string first = e.StackTrace.Split('\n')[0].Trim();
                where = " (" + first + ")";
            }
            Host.Out.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + where);
        }

        internal static void RunStarts()
        {
            int guard = 0;
            // Starts queued by other Starts (an object made in Start, say) run in further rounds
            // of this loop, at most 100; anything queued after that stays in pendingStart until
            // the next call, a cap Unity does not have.
            while (pendingStart.Count > 0 && guard++ < 100)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour b in batch)
                {
                    b.startQueued = false;
                    if (!b.isDestroyed && !b.started && b.onEnabled)
                    {
                        b.started = true;
                        Call(b, b.messages.Start);
                    }
                }
            }
        }

        internal static void CallAll(MessageKind kind)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.onEnabled && !b.isDestroyed && (b.started || kind == MessageKind.OnApplicationQuit))
                {
                    MethodInfo m = b.messages.Get(kind);
                    if (m != null)
                    {
                        Call(b, m);
                    }
                }
            }
        }

        // Coroutines.

        // Runs the routine until it yields something to wait for, or ends.
        internal static void Advance(Coroutine c)
        {
            int guard = 0;
            while (!c.done)
            {
                // A routine that goes more than 100000 steps without yielding something to wait
                // for is stopped and reported here, where in Unity such a loop would hang the
                // frame.
                if (guard++ > 100000)
                {
                    Report(new InvalidOperationException("coroutine does not yield"));
                    c.Stop();
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.Stop();
                    Report(e);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.Stop();
                        ResumeWaiters(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.done)
                {
                    continue;
                }
                c.waitFor = y;
                c.waitFrame = Host.Frame;
                c.waitFixedStep = fixedStep;
                if (y is WaitForSeconds w)
                {
                    c.waitUntil = time + w.seconds;
                }
                return;
            }
        }

        // A coroutine waiting on one that just ended goes on at once.
        private static void ResumeWaiters(Coroutine ended)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine c = coroutines[i];
                if (!c.done && c.waitFor == ended)
                {
                    c.waitFor = null;
                    Advance(c);
                }
            }
        }

        private static bool Ready(Coroutine c, bool fixedPhase)
        {
            object y = c.waitFor;
            if (y is WaitForFixedUpdate)
            {
                return fixedPhase && fixedStep > c.waitFixedStep;
            }
            if (fixedPhase)
            {
                return false;
            }
            if (y is Coroutine other)
            {
                return other.done;
            }
            if (Host.Frame <= c.waitFrame)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return time + Epsilon >= c.waitUntil;
            }
            if (y is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }

        internal static void ResumeCoroutines(bool fixedPhase)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = coroutines[i];
                if (!c.done && Ready(c, fixedPhase))
                {
                    Advance(c);
                }
            }
        }

        internal static void RunInvokes()
        {
            int n = invokes.Count;
            for (int i = 0; i < n; i++)
            {
                InvokeTimer t = invokes[i];
                if (!t.done && Host.Frame > t.frame && time + Epsilon >= t.at)
                {
                    t.done = true;
                    if (!t.owner.isDestroyed)
                    {
                        Call(t.owner, t.method);
                    }
                }
            }
        }

        // Destroys.

        internal static void FlushDestroys()
        {
            int guard = 0;
            while (pendingDestroy.Count > 0 && guard++ < 100)
            {
                UnityEngine.Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (UnityEngine.Object o in batch)
                {
                    DestroyNow(o, true);
                }
            }
            Compact();
        }

        internal static void DestroyNow(UnityEngine.Object o, bool messages)
        {
            if (o.isDestroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                DestroyTree(go, messages);
            }
            else if (o is Transform t)
            {
                o.destroyPending = false;
                Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                DestroyComponents(new List<Component> { c }, messages);
                c.go.components.Remove(c);
            }
            else
            {
                o.isDestroyed = true;
            }
        }

        private static void DestroyTree(GameObject root, bool messages)
        {
            List<GameObject> list = new List<GameObject>();
            CollectSubtree(root, list);
            List<Component> comps = new List<Component>();
            foreach (GameObject g in list)
            {
                comps.AddRange(g.components);
            }
            DestroyComponents(comps, messages);
            Transform t = root.tr;
            if (t.parentT != null)
            {
                t.parentT.children.Remove(t);
            }
            else if (root.scene != null)
            {
                root.scene.roots.Remove(root);
            }
            foreach (GameObject g in list)
            {
                g.isDestroyed = true;
            }
        }

        private static void DestroyComponents(List<Component> comps, bool messages)
        {
            if (messages)
            {
                foreach (Component c in comps)
                {
                    if (c is MonoBehaviour b && b.onEnabled && !b.isDestroyed)
                    {
                        b.onEnabled = false;
                        Call(b, b.messages.OnDisable);
                    }
                }
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour b && b.awoken && !b.isDestroyed)
                {
                    b.onEnabled = false;
                    StopCoroutines(b);
                    Call(b, b.messages.OnDestroy);
                }
            }
            foreach (Component c in comps)
            {
                if (!c.isDestroyed)
                {
                    SetLive(c, false);
                    c.isDestroyed = true;
                    if (c is MonoBehaviour b)
                    {
                        StopCoroutines(b);
                    }
                    c.Detached();
                }
            }
        }

        private static void Compact()
        {
            if (components.RemoveAll(c => c.isDestroyed) > 0)
            {
                foreach (KeyValuePair<Type, List<Component>> kv in typedList)
                {
                    kv.Value.RemoveAll(c => c.isDestroyed);
                }
            }
            behaviours.RemoveAll(b => b.isDestroyed);
            pendingStart.RemoveAll(b => b.isDestroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(t => t.done || t.owner.isDestroyed);
        }

        internal static void UnloadScene(HostScene s)
        {
            if (s == null || !s.IsLoaded || s.isPrefabs)
            {
                return;
            }
            foreach (GameObject root in s.roots.ToArray())
            {
                DestroyNow(root, true);
            }
            s.IsLoaded = false;
            scenes.Remove(s);
            if (s == dontDestroyScene)
            {
                dontDestroyScene = null;
            }
            if (activeScene == s)
            {
                activeScene = null;
                foreach (HostScene other in scenes)
                {
                    if (other != dontDestroyScene)
                    {
                        activeScene = other;
                        break;
                    }
                }
            }
        }

        // Host.Reset: every object goes at once; only OnDestroy runs.
        internal static void DestroyEverything()
        {
            List<HostScene> all = new List<HostScene>(scenes);
            all.Add(prefabScene);
            foreach (HostScene s in all)
            {
                foreach (GameObject root in s.roots.ToArray())
                {
                    DestroyNow(root, false);
                }
            }
        }
    }
}
