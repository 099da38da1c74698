using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;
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
        "Player", "PlayerOnly", "BulletOnly", "NonSlideWall", "Enemy", "Monster", "MonsterStiff",
        "MonsterNoCollision", "MonsterGroundOnly", "PlayerBullet", "PlayerShield",
    };

    /// <summary>The project's tags.</summary>
    public static readonly string[] Tags = { "Untagged", "MainCamera", "Player", "Enemy", "ConsumableItem" };

    public const int MainSceneCount = 7;
    public const int StageSceneCount = 6;
    public const int BossSceneCount = 7; // boss 0..5 and the final map (6)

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
        Catalog.RegisterScene(MainKey(1), TitleScene);
        Catalog.RegisterScene(MainKey(2), GameplayScene);
        Catalog.RegisterScene(MainKey(3), LobbyScene);
        Catalog.RegisterScene(MainKey(4), IntroScene);
        Catalog.RegisterScene(MainKey(5), EndingScene);
        Catalog.RegisterScene(MainKey(6), EndingScene);
        RegisterBossScenes();
        RegisterStageScenes();

        // Blank clips: a minute of silence for each scene's music, a tenth of a second for the UI sound.
        for (int i = 0; i < MainSceneCount; i++)
            RegisterClip(BgmKey(MainKey(i)), 60f);
        for (int i = 0; i < StageSceneCount; i++)
            RegisterClip(BgmKey(StageKey(i)), 60f);
        for (int i = 0; i < BossSceneCount; i++)
            RegisterClip(BgmKey(BossKey(i)), 60f);
        RegisterClip(UiSoundKey, 0.1f);
        MakeKeyNames();
    }

    /// <summary>The catalog key of a scene's background music.</summary>
    public static string BgmKey(string _sceneKey) => "BGM_" + _sceneKey;

    /// <summary>The catalog key of the one UI sound every UI AudioController plays.</summary>
    public const string UiSoundKey = "UISFX_Click";

    private static void RegisterClip(string _key, float _seconds)
    {
        Catalog.RegisterAsset(_key, AudioClip.Create(_key, (int)(44100 * _seconds), 1, 44100, false));
    }

    private static BackGroundMusic[] Music(Func<int, string> _key, int _count)
    {
        var music = new BackGroundMusic[_count];
        for (int i = 0; i < _count; i++)
            music[i] = new BackGroundMusic { mainBGM = new AssetReference(BgmKey(_key(i))), environmentBGM = new AssetReference() };
        return music;
    }

    private static AssetReference[] Keys(Func<int, string> _key, int _count)
    {
        var keys = new AssetReference[_count];
        for (int i = 0; i < _count; i++)
            keys[i] = new AssetReference(_key(i));
        return keys;
    }

    /// <summary>Builds in the prefab scene (the catalog's templates), the active scene restored after.</summary>
    public static T InPrefabScene<T>(Func<T> _build)
    {
        HostScene previous = Host.ActiveScene;
        Host.ActiveScene = Host.PrefabScene;
        try
        {
            return _build();
        }
        finally
        {
            Host.ActiveScene = previous;
        }
    }

    private static void InPrefabScene(Action _build)
    {
        InPrefabScene(() =>
        {
            _build();
            return true;
        });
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

        AudioManagerObject();

        Object("InputManager").AddComponent<InputManager>().gameObject.SetActive(true);
    }

    /// <summary>The AudioManager: the mixer with its exposed volumes, its sources (SetBGMMixer routes the music ones), each scene's music.</summary>
    private static void AudioManagerObject()
    {
        var mixer = new AudioMixer { name = "AudioMixer" };
        foreach (string exposed in new[] { "Master", "BGM", "UISFX", "CombatSFX" })
            mixer.Expose(exposed);
        AudioMixerGroup bgm = new AudioMixerGroup { name = "BGM", audioMixer = mixer };
        AudioMixerGroup uiSfx = new AudioMixerGroup { name = "UISFX", audioMixer = mixer };
        AudioMixerGroup combatSfx = new AudioMixerGroup { name = "CombatSFX", audioMixer = mixer };

        GameObject audio = Object("AudioManager");
        // The music sources go to the BGM group through SetBGMMixer (AudioManager routes only its effect sources).
        AudioSource[] music =
        {
            Source("BGM", audio.transform, null, true),
            Source("Environment", audio.transform, null, true),
            Source("SecondBGM", audio.transform, null, true),
            Source("SecondEnvironment", audio.transform, null, true),
        };
        audio.AddComponent<AudioManager>()
            .Set("mainBGM", Music(MainKey, MainSceneCount))
            .Set("stageBGM", Music(StageKey, StageSceneCount))
            .Set("bossBGM", Music(BossKey, BossSceneCount))
            .Set("m_BGMAssetReference", BossFightMusic())
            .Set("m_UISFXAssetReference", new[] { new AssetReference(UiSoundKey) })
            .Set("m_PlayerSFXAssetReference", new AssetReference[0])
            .Set("m_MonsterSFXAssetReference", new AssetReference[0])
            .Set("m_AudioMixer", mixer)
            .Set("m_BGMAudioMixer", bgm)
            .Set("m_UISFXAudioMixer", uiSfx)
            .Set("m_CombatSFXAudioMixer", combatSfx)
            .Set("m_BGMAudioSources", music[0])
            .Set("m_EnvironmentalAudioSources", music[1])
            .Set("m_SecondBGMAudioSources", music[2])
            .Set("m_SecondEnvironmentalAudioSources", music[3])
            .Set("m_2DSFXAudioSources", new List<AudioSource> { Source("2DSFX", audio.transform, uiSfx, false) })
            .Set("m_3DSFXAudioSources", new List<AudioSource> { Source("3DSFX", audio.transform, combatSfx, false) })
            .Set("m_2DChannelAudioSources", new List<AudioSource>())
            .Set("m_3DChannelAudioSources", new List<AudioSource>());
        audio.AddComponent<SetBGMMixer>().Set("sources", music);
        audio.SetActive(true);
    }

    private static AudioSource Source(string _name, Transform _parent, AudioMixerGroup _group, bool _loop)
    {
        GameObject holder = Object(_name, _parent);
        AudioSource source = holder.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = _loop;
        source.outputAudioMixerGroup = _group;
        holder.SetActive(true);
        return source;
    }
}
