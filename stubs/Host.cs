// Stand-in for the Unity engine's player loop (Unity engine): StandIn.Host runs the frames of the plain
// engine replacement, holds its scenes, layers and tags, and lets the other stand-ins, the start and the
// tests hook into each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        private static readonly string[] layerNames = NewLayerNames();

        // Frames run so far (during a frame: that frame's number, from 1).
        public static int Frame { get; private set; }

        // Where Debug and the start print.
        public static TextWriter Out { get; set; } = Console.Out;

        // True: an exception thrown by a game message or coroutine is rethrown to the caller of
        // RunFrame (for tests); false (default): it is logged as one "Error:" line and the frame goes on.
        public static bool RethrowErrors { get; set; }

        // Set by Application.Quit.
        public static bool QuitRequested { get; private set; }

        public static event Action Resetting;
        public static event Action EarlyFrame;
        public static event Action<float> PhysicsStep;
        public static event Action FrameUpdate;
        public static event Action TweenStep;
        public static event Action EndFrame;

        static Host()
        {
            SetDefaultLayers();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            Frame++;
            // 1
            EarlyFrame?.Invoke();
            // 2
            Time.unscaledDelta = FrameTime;
            Time.delta = FrameTime * Time.timeScale;
            World.time += Time.delta;
            World.unscaledTime += FrameTime;
            // 3
            World.RunStarts();
            // 4
            World.fixedAccumulator += Time.delta;
            float step = Time.fixedDeltaTime;
            int guard = 0;
            while (step > 0f && World.fixedAccumulator + World.Epsilon >= step && guard++ < 100)
            {
                World.fixedAccumulator -= step;
                World.fixedTime += step;
                World.fixedStep++;
                Time.inFixedStep = true;
                try
                {
                    World.CallAll(MessageKind.FixedUpdate);
                    PhysicsStep?.Invoke(step);
                    World.ResumeCoroutines(true);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            // 5
            World.CallAll(MessageKind.Update);
            World.ResumeCoroutines(false);
            World.RunInvokes();
            FrameUpdate?.Invoke();
            // 6
            TweenStep?.Invoke();
            // 7
            World.CallAll(MessageKind.LateUpdate);
            // 8
            EndFrame?.Invoke();
            // 9
            World.FlushDestroys();
        }

        // Empties the world: every object is destroyed at once (only OnDestroy runs), the scenes go
        // (a new empty "Bootstrap" is active), Time and Frame start again, PlayerPrefs is read again on
        // next use; then Resetting is raised. Layer names, Out and RethrowErrors stay.
        public static void Reset()
        {
            World.DestroyEverything();
            World.ClearAll();
            Time.ResetDefaults();
            Frame = 0;
            QuitRequested = false;
            PlayerPrefs.Unload();
            Resetting?.Invoke();
        }

        // Scenes.

        public static HostScene CreateScene(string name)
        {
            HostScene s = new HostScene(name, false);
            World.scenes.Add(s);
            return s;
        }

        // New GameObjects go here. May be set to PrefabScene while the start builds prefabs.
        public static HostScene ActiveScene
        {
            get { return World.activeScene; }
            set { World.activeScene = value; }
        }

        // Loaded scenes, in load order (the "DontDestroyOnLoad" scene once something is moved there).
        public static IReadOnlyList<HostScene> Scenes => World.scenes;

        // Holds prefabs: objects here are never active in the hierarchy, get no messages and are found by
        // nothing; Instantiate copies them into the active scene. Not in Scenes.
        public static HostScene PrefabScene => World.prefabScene;

        public static void UnloadScene(HostScene s)
        {
            World.UnloadScene(s);
        }

        // Layers and tags.

        public static string[] LayerNames => layerNames;

        public static void SetLayer(int index, string name)
        {
            layerNames[index] = name ?? "";
        }

        // Helpers for the stand-ins.

        // Calls message(arg), or message() when the method takes no parameter, on every enabled
        // MonoBehaviour of go.
        public static void Send(GameObject go, string message, object arg)
        {
            if (go == null)
            {
                return;
            }
            Component[] list = go.components.ToArray();
            foreach (Component c in list)
            {
                if (c is MonoBehaviour b && b.onEnabled && !b.isDestroyed)
                {
                    MethodInfo m = b.messages.Find(message, arg, true, out bool takesArg);
                    World.Call(b, m, takesArg, arg);
                }
            }
        }

        // Live components of type T on objects active in the hierarchy, all scenes.
        public static IEnumerable<T> All<T>() where T : Component
        {
            List<Component> all = World.OfType(typeof(T));
            for (int i = 0; i < all.Count; i++)
            {
                Component c = all[i];
                if (!c.isDestroyed && c.go.activeInHierarchy)
                {
                    yield return (T)c;
                }
            }
        }

        internal static void Quit()
        {
            QuitRequested = true;
            World.CallAll(MessageKind.OnApplicationQuit);
        }

        // The player quitting (the start's end): OnApplicationQuit, unless Application.Quit sent it,
        // then every object of the loaded scenes is disabled and destroyed.
        public static void Exit()
        {
            if (!QuitRequested)
            {
                Quit();
            }
            foreach (HostScene s in new List<HostScene>(World.scenes))
            {
                World.UnloadScene(s);
            }
        }

        private static string[] NewLayerNames()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "";
            }
            return names;
        }

        // The engine's built-in layers.
        private static void SetDefaultLayers()
        {
            layerNames[0] = "Default";
            layerNames[1] = "TransparentFX";
            layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water";
            layerNames[5] = "UI";
        }
    }

    public class HostScene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal readonly bool isPrefabs;

        internal HostScene(string name, bool isPrefabs)
        {
            Name = name;
            this.isPrefabs = isPrefabs;
            IsLoaded = true;
        }

        public string Name { get; }

        public IReadOnlyList<GameObject> Roots => roots;

        public bool IsLoaded { get; internal set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
