using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' host part: each test begins from an emptied world with its own data folder, booted
/// through the start's layouts.
/// </summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// The test run's own data folder, emptied before each test. The game reads the save file paths
    /// from Application.dataPath once, when SaveDataFileName is first used, so the folder stays the
    /// same for the whole run.
    /// </summary>
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    static World()
    {
        Host.Resetting += FreshMonsterStatics;
    }

    protected World()
    {
        if (Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Output = new StringWriter();
        Host.Out = Output;
        Host.RethrowErrors = true;
    }

    protected StringWriter Output { get; }

    /// <summary>A fresh start of the game on the current data folder.</summary>
    protected void Boot()
    {
        Layouts.Boot();
    }

    protected static void Frames(int _count)
    {
        Host.RunFrames(_count);
    }

    /// <summary>The player of the lobby, taken by LoadLobby or EnterLobby.</summary>
    protected Player player;
    protected Rigidbody2D body;

    /// <summary>
    /// Boots, saves what the test needs before the game reads it (by default the facility NPC as
    /// already met, so that its first talk does not take the keys), loads the lobby as the game does,
    /// runs until it is ready (see EnterLobby) and lets it settle for the given frames.
    /// </summary>
    protected void LoadLobby(int _settle = 30, int _npcProgress = 1, Action _save = null, Func<bool> _ready = null)
    {
        Boot();
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, _npcProgress);
        _save?.Invoke();
        EnterLobby(_ready);
        Frames(_settle);
    }

    /// <summary>
    /// Loads the lobby with the gameplay scene as the game does, runs until it is ready (by default
    /// until its fade is over and the devices are in) and takes the player.
    /// </summary>
    protected void EnterLobby(Func<bool> _ready = null)
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        Flow.RunUntil(_ready ?? LobbyReady, 600);
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        body = player.GetComponent<Rigidbody2D>();
    }

    private static bool LobbyReady()
    {
        return GameManager.Instance.IsSceneFadeIn == false && EquipmentManager.Instance != null && EquipmentManager.Instance.IsInstantiateComplete;
    }

    protected static void Key(string _key, bool _down)
    {
        Keyboard.current.SetKey(_key, _down);
    }

    /// <summary>Presses a key for the given frames, releases it and runs the frames after.</summary>
    protected static void Press(string _key, int _frames = 1, int _after = 0)
    {
        Key(_key, true);
        Frames(_frames);
        Key(_key, false);
        Frames(_after);
    }

    /// <summary>
    /// Holds Left or Right until the player comes within letGo of x (by default half a unit early:
    /// the player skids about that far), then lets it stop there.
    /// </summary>
    protected void WalkTo(float _x, float _letGo = 0.5f)
    {
        float direction = Math.Sign(_x - body.position.x);
        string key = direction > 0 ? "D" : "A";
        Key(key, true);
        for (int i = 0; i < 600 && direction * (_x - body.position.x) > _letGo; i++)
            Frames(1);
        Key(key, false);
        Frames(30);
        Assert.InRange(body.position.x, _x - 0.6f, _x + 0.6f);
    }

    /// <summary>
    /// A new start of the program begins with the monster runtime's static pools and registers empty
    /// (the game clears them only around its own scene loads); each Host.Reset of the tests' one process
    /// empties them the same way: every static collection of these classes is cleared, their counters zeroed.
    /// </summary>
    private static void FreshMonsterStatics()
    {
        Type[] holders =
        {
            typeof(MonsterManager), typeof(MonsterCreatureManager), typeof(MonsterEffectManager),
            typeof(MonsterPrjctManager), typeof(MonsterStiffManager), typeof(UnionFactorRead),
        };
        foreach (Type holder in holders)
        {
            foreach (FieldInfo field in holder.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsLiteral || field.IsInitOnly && field.FieldType.IsValueType)
                    continue;
                object value = field.GetValue(null);
                MethodInfo clear = value?.GetType().GetMethod("Clear", Type.EmptyTypes);
                if (clear != null)
                    clear.Invoke(value, null);
                else if (field.FieldType == typeof(int) && field.Name != "maxStiffCount")
                    field.SetValue(null, 0);
            }
        }
    }

    public void Dispose()
    {
        Host.Reset();
        Host.Out = Console.Out;
    }
}
