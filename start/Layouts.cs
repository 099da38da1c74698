using System;
using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and prefabs, built in code with the least each job needs (no scene or prefab
/// files exist), and the project's tags and layers. The start and the tests both boot through here.
/// </summary>
public static partial class Layouts
{
    /// <summary>The project's layers, by layer number (Unity's built-in ones first).</summary>
    public static readonly string[] Layers =
    {
        "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Ground", "PlatformGround",
        "Player", "PlayerOnly", "BulletOnly", "NonSlideWall", "Enemy", "Monster", "Item", "Interactable",
    };

    /// <summary>The project's tags.</summary>
    public static readonly string[] Tags = { "Untagged", "MainCamera", "Player", "Enemy", "ConsumableItem" };

    public const int MainSceneCount = 7;
    public const int StageSceneCount = 6;
    public const int BossSceneCount = 6;

    /// <summary>Empties the world, registers the scenes and builds the bootstrap scene.</summary>
    public static void Boot()
    {
        Host.Reset();
        for (int i = 0; i < Layers.Length; i++)
            Host.SetLayer(i, Layers[i]);
        RegisterScenes();
        Bootstrap();
    }

    public static string MainKey(int _index) => "Main" + _index;
    public static string StageKey(int _index) => "Stage" + _index;
    public static string BossKey(int _index) => "Boss" + _index;

    private static void RegisterScenes()
    {
        Catalog.Clear();
        Catalog.RegisterScene(MainKey(0), LogoScene);
        Catalog.RegisterScene(MainKey(2), GameplayScene);
        Catalog.RegisterScene(MainKey(3), LobbyScene);
        RegisterStageScenes();
    }

    private static AssetReference[] Keys(Func<int, string> _key, int _count)
    {
        var keys = new AssetReference[_count];
        for (int i = 0; i < _count; i++)
            keys[i] = new AssetReference(_key(i));
        return keys;
    }

    /// <summary>A new object under a parent (or at the scene's root), not yet active.</summary>
    public static GameObject Object(string _name, Transform _parent = null, string _tag = null)
    {
        var made = new GameObject(_name);
        made.SetActive(false);
        if (_parent != null)
            made.transform.SetParent(_parent);
        if (_tag != null)
            made.tag = _tag;
        return made;
    }

    /// <summary>The game's first scene: the GameManager with its save files and fades, and the camera.</summary>
    private static void Bootstrap()
    {
        GameObject camera = Object("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.SetActive(true);

        GameObject canvas = Object("Canvas");
        canvas.AddComponent<Canvas>();
        Image sceneFade = Object("SceneFade", canvas.transform).AddComponent<Image>();
        sceneFade.color = new Color(0f, 0f, 0f, 0f);
        Image hallFade = Object("HallFade", canvas.transform).AddComponent<Image>();
        hallFade.color = new Color(0f, 0f, 0f, 0f);
        canvas.SetActive(true);

        GameObject manager = Object("GameManager");
        manager.AddComponent<CreateXMLFile>();
        manager.AddComponent<GameManager>()
            .Set("sceneFadeImg", sceneFade)
            .Set("hallFadeImg", hallFade)
            .Set("mainSceneAssets", Keys(MainKey, MainSceneCount))
            .Set("stageSceneAssets", Keys(StageKey, StageSceneCount))
            .Set("bossSceneAssets", Keys(BossKey, BossSceneCount));
        manager.SetActive(true);
    }

    /// <summary>Main scene 0, the logo.</summary>
    private static void LogoScene()
    {
        Object("Logo").SetActive(true);
    }
}
