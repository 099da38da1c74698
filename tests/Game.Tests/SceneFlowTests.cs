/*
 * Walks the start of the game through its scenes: Main0, then the Main1 title, the Main4 intro,
 * the Main3 lobby with the Main2 gameplay scene, and the Main5 ending. Tests boot the game, step
 * frames and send input lines through Flow. They check loaded scenes and the ordered "scene
 * loaded/unloaded" log lines, music, mixer volumes, locale, screen settings, pause, quit and UI
 * sounds. Settings tests boot twice so that the second start must read back what the first one
 * stored. QuitCounter counts the quit messages sent to it.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Localization.Settings;
using Xunit;

/// <summary>The way through the scenes from the start: logo, title, options, intro, lobby.</summary>
public class SceneFlowTests : World
{
    [Fact]
    public void TheLogoGoesToTheTitleAndTheFirstStartPlaysTheIntroBeforeTheLobby()
    {
        Boot();
        Flow.ToTitle();
        Assert.True(Flow.Loaded("Main1"));
        Assert.Equal("BGM_Main1", Flow.Music.clip.name);
        Assert.True(Flow.Music.isPlaying);

        Flow.Do("click Title/Main/Credit");
        Frames(10);
        Assert.True(Flow.Active("Title/Credit"));
        Assert.False(Flow.Active("Title/Main"));
        Assert.True(((RectTransform)Script.Find("Title/Credit/Content").transform).anchoredPosition.y > -5000f);
        Flow.Do("click Title/Credit/Back");
        Assert.True(Flow.Active("Title/Main"));

        Flow.Do("click Title/Main/Start");
        Frames(30);
        Assert.InRange(Flow.Music.volume, 0.3f, 0.7f);
        Flow.RunUntil(() => Flow.Loaded("Main4"));
        // The intro count becomes 1 on the first start. The second start below sees it and skips
        // Main4.
        Assert.Equal(1, GameManager.Instance.LoadCountXMLFile(Count.Intro));
        Flow.RunUntil(() => Flow.Loaded("Main3"));
        Assert.True(Flow.Loaded("Main2"));
        // The exact order shows that Main2 loads before Main3 and that neither is unloaded once
        // the lobby is reached.
        Assert.Equal(
            new[] { "scene loaded: Main0", "scene unloaded: Main0", "scene loaded: Main1", "scene unloaded: Main1",
                    "scene loaded: Main4", "scene unloaded: Main4", "scene loaded: Main2", "scene loaded: Main3" },
            Flow.SceneLines(Output));
        Frames(2);
        Assert.Equal("BGM_Main3", Flow.Music.clip.name);

        // Clearing the output leaves only the second start's scene lines for the last check.
        Output.GetStringBuilder().Clear();
        Boot();
        Flow.ToTitle();
        Flow.Do("click Title/Main/Start");
        Flow.RunUntil(() => Flow.Loaded("Main3"));
        Assert.DoesNotContain("scene loaded: Main4", Flow.SceneLines(Output));
    }

    [Fact]
    public void SceneModeAndNumberChangeOnlyAfterTheLoadBeforeCallbacksAndASecondFadeIsDropped()
    {
        Boot();
        Flow.ToTitle();
        int numberSeen = -1;
        // The handler records the scene number at the moment the callback runs. Reading 1 shows
        // that the number is still the title's there.
        GameManager.Instance.SceneLoadBefore += () => numberSeen = GameManager.Instance.SceneNumber;

        GameManager.Instance.SceneFadeIn(SceneMode.Main, 5);
        Frames(1);
        // The second fade, requested one frame into the first, is dropped, so Main4 never loads.
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 4);
        Flow.RunUntil(() => Flow.Loaded("Main5"));

        Assert.Equal(1, numberSeen);
        Assert.Equal(5, GameManager.Instance.SceneNumber);
        Assert.Equal(SceneMode.Main, GameManager.Instance.SceneMode);
        Assert.DoesNotContain("scene loaded: Main4", Flow.SceneLines(Output));

        // The ending goes back to the title when its video ends.
        Flow.RunUntil(() => Flow.Loaded("Main1"));
        Assert.Equal(5, numberSeen);
    }

    [Fact]
    public void MainSceneThreeBringsTheGameplaySceneAlongAndAnotherMainSceneUnloadsIt()
    {
        Boot();
        Flow.ToTitle();
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        Flow.RunUntil(() => Flow.Loaded("Main3"));
        Assert.True(Flow.Loaded("Main2"));
        Flow.RunUntil(() => GameManager.Instance.IsSceneFadeIn == false);

        // Leaving for the title unloads both the lobby and the gameplay scene that came with it.
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 1);
        Flow.RunUntil(() => Flow.Loaded("Main1"));
        Assert.False(Flow.Loaded("Main2"));
        Assert.False(Flow.Loaded("Main3"));
        Assert.Contains("scene unloaded: Main2", Flow.SceneLines(Output));
    }

    [Fact]
    public void TheVolumeSliderSetsTheMixerInDecibelsAndTheNextStartReadsItBack()
    {
        Boot();
        Flow.ToTitle();
        Flow.Do("click Title/Main/Option");
        Flow.Do("click Title/Option/OptionUI/Tabs/Sound");
        Flow.Do("set Title/Option/OptionUI/Sound/Master 0.5");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Master"));
        Assert.True(AudioManager.Instance.AudioMixer.GetFloat("Master", out float decibels));
        // The mixer stores the slider value in decibels: 20 × log10(0.5) ≈ -6.02 dB.
        Assert.Equal(20f * Mathf.Log10(0.5f), decibels, 3);

        // The music sources play through the group whose "BGM" volume the music slider sets.
        Flow.Do("set Title/Option/OptionUI/Sound/Music 0.5");
        Assert.True(AudioManager.Instance.AudioMixer.GetFloat("BGM", out decibels));
        Assert.Equal(20f * Mathf.Log10(0.5f), decibels, 3);
        Assert.Same(AudioManager.Instance.BGMMixer, Flow.Music.outputAudioMixerGroup);
        Assert.Same(AudioManager.Instance.BGMMixer, Script.Find("AudioManager/SecondEnvironment").GetComponent<AudioSource>().outputAudioMixerGroup);

        Boot();
        Flow.ToTitle();
        // After the restart, the slider and the mixer both come back from the stored PlayerPrefs
        // value.
        Assert.Equal(0.5f, Script.Find("Title/Option/OptionUI/Sound/Master").GetComponent<UnityEngine.UI.Slider>().value);
        AudioManager.Instance.AudioMixer.GetFloat("Master", out decibels);
        Assert.Equal(20f * Mathf.Log10(0.5f), decibels, 3);
    }

    [Fact]
    public void LanguageRightSelectsTheNextLocaleKeepsItAndChangesTheTextsShown()
    {
        Boot();
        Flow.ToTitle();
        Assert.Equal("게임 시작", Flow.Text("Title/Main/Start"));

        Flow.Do("click Title/Main/Option");
        Flow.Do("click Title/Option/OptionUI/Screen/Language/Right");
        // One step right from the starting locale selects English, stored as languagetype 1, and
        // the title's texts change without a reload.
        Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.Equal(1, PlayerPrefs.GetInt("languagetype"));
        Assert.Equal("English", Flow.Text("Title/Option/OptionUI/Screen/Language/Name"));
        Assert.Equal("Start", Flow.Text("Title/Main/Start"));

        Boot();
        Flow.ToTitle();
        Assert.Equal("Start", Flow.Text("Title/Main/Start"));
    }

    [Fact]
    public void ResolutionAndFullScreenApplyToTheScreenAndTheNextStartRestoresThem()
    {
        Boot();
        Flow.ToTitle();
        Flow.Do("click Title/Main/Option");
        Flow.Do("set Title/Option/OptionUI/Screen/Resolution 1");
        Flow.Do("click Title/Option/OptionUI/Screen/FullScreen");
        Frames(1);
        // Resolution option 1 gives a width of 1600 and, after the restart, a height of 900. The
        // FullScreen click turns full screen off, and its check mark stays hidden on the next
        // start.
        Assert.Equal(1600, Screen.width);
        Assert.False(Screen.fullScreen);

        Boot();
        Flow.ToTitle();
        Assert.Equal(900, Screen.height);
        Assert.False(Screen.fullScreen);
        Assert.False(Flow.Active("Title/Option/OptionUI/Screen/FullScreen/Check"));
    }

    [Fact]
    public void EscapeInTheLobbyOpensTheOptionsAndPausesAndAgainClosesAndResumes()
    {
        Boot();
        Flow.ToTitle();
        Flow.Do("click Title/Main/Start");
        Flow.RunUntil(() => Flow.Loaded("Main3"));
        Flow.RunUntil(() => GameManager.Instance.IsSceneFadeIn == false);

        Flow.Press("Escape");
        Assert.True(Flow.Active("UI/Option/OptionUI"));
        // Pausing sets the time scale to 0 and disables the Player action map. The second Escape
        // restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(InputManager.Instance.GetInput.Player.enabled);

        Flow.Press("Escape");
        Assert.False(Flow.Active("UI/Option/OptionUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(InputManager.Instance.GetInput.Player.enabled);
    }

    [Fact]
    public void TheGamesQuitButtonQuitsOnceAndTheStartReadsNoLineAfterIt()
    {
        LoadLobby(0);
        Flow.Press("Escape");
        // The counter is created before the script runs, so it is there to receive the quit
        // message.
        QuitCounter counter = new GameObject("QuitCounter").AddComponent<QuitCounter>();
        int frame = Host.Frame;
        new Script(Host.Out).Run(new System.IO.StringReader(
            frame + " click UI/Option/OptionUI/QuitToDesktop\n" + (frame + 60) + " show UI/Option/OptionUI\n"));

        Assert.Equal(1, counter.quits);
        // The time scale is back to 1 after the quit, although the Escape above paused the game.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(frame, Host.Frame);
        Assert.DoesNotContain("UI/Option/OptionUI:", Output.ToString());
    }

    [Fact]
    public void TheTitleButtonsAndTheGamesOptionButtonsPlayAUiSoundOnPointerEnter()
    {
        Boot();
        Flow.ToTitle();
        int playing = UiSoundsPlaying();
        Flow.PointerEnter("Title/Main/Start");
        Assert.Equal(playing + 1, UiSoundsPlaying());

        LoadLobby(0);
        Flow.Press("Escape");
        Frames(10);
        // Ten frames after opening the options, no UI sound is left playing, so the next count
        // starts from zero.
        Assert.Equal(0, UiSoundsPlaying());
        Flow.PointerEnter("UI/Option/OptionUI/Tabs/Sound");
        Assert.Equal(1, UiSoundsPlaying());
    }

    /// <summary>
    /// Counts the playing sources routed to the group named UISFX. Sources with no group are
    /// skipped.
    /// </summary>
    private static int UiSoundsPlaying()
    {
        return Host.All<AudioSource>().Count(s => s.isPlaying && s.outputAudioMixerGroup != null && s.outputAudioMixerGroup.name == "UISFX");
    }
}

/// <summary>Counts the quit messages (OnApplicationQuit) it is sent.</summary>
public class QuitCounter : MonoBehaviour
{
    public int quits;

    private void OnApplicationQuit() => quits++;
}

/// <summary>Steps through the start's scenes and input lines for the tests.</summary>
public static class Flow
{
    /// <summary>Runs frames until the condition holds (at most a few hundred).</summary>
    public static void RunUntil(Func<bool> _condition, int _most = 400)
    {
        // The condition is tested before every frame, so a condition that already holds runs no
        // frames. The final assert checks it once more and names the frame budget when it fails.
        for (int i = 0; i < _most && _condition() == false; i++)
            Host.RunFrame();
        Assert.True(_condition(), "not reached in " + _most + " frames");
    }

    /// <summary>From the boot to the title, shown (its fade done).</summary>
    public static void ToTitle()
    {
        // Waits for both the title scene and the end of its fade, so clicks land on a shown title.
        RunUntil(() => Loaded("Main1") && GameManager.Instance.IsSceneFadeIn == false);
    }

    public static bool Loaded(string _scene) => Host.Scenes.Any(s => s.Name == _scene && s.IsLoaded);

    /// <summary>One input line of the start, at this frame.</summary>
    public static void Do(string _line)
    {
        // Prefixing the current frame makes the script apply the line now.
        new Script(Host.Out).Apply(Host.Frame + " " + _line);
    }

    /// <summary>A key pressed for a frame, then let go.</summary>
    public static void Press(string _key)
    {
        // This takes two frames, the key down in the first and up in the second, so callers see
        // the state after the release.
        UnityEngine.InputSystem.Keyboard.current.SetKey(_key, true);
        Host.RunFrame();
        UnityEngine.InputSystem.Keyboard.current.SetKey(_key, false);
        Host.RunFrame();
    }

    /// <summary>The pointer comes onto the object: its pointer-enter handler runs, as the event system's would.</summary>
    public static void PointerEnter(string _path)
    {
        // Calls the object's pointer-enter handler directly, with an event that carries no data.
        Script.Find(_path).GetComponent<UnityEngine.EventSystems.IPointerEnterHandler>().OnPointerEnter(new UnityEngine.EventSystems.PointerEventData());
    }

    /// <summary>
    /// Uses activeInHierarchy, so an active object under an inactive parent reads as inactive.
    /// </summary>
    public static bool Active(string _path) => Script.Find(_path).activeInHierarchy;

    public static string Text(string _path) => Script.Find(_path).GetComponent<TMPro.TMP_Text>().text;

    public static AudioSource Music => Script.Find("AudioManager/BGM").GetComponent<AudioSource>();

    public static string[] SceneLines(System.IO.StringWriter _output)
    {
        // Keeps the trimmed "scene " lines in the order they were written, so tests can compare
        // whole load and unload sequences.
        return _output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("scene ")).ToArray();
    }
}
