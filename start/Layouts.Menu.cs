/*
 * Builds the menu scenes in code: the logo scene and the two video scenes hand off to another main
 * scene through TimerLoadScene, and the title scene puts a main menu, a credits panel and the
 * options panel on one canvas. OptionsPanel serves both the title and the game, and its flag
 * decides which close and quit buttons it gets. In each builder, components are added and their
 * fields filled through Set first, and the root is activated last. Every options control is wired
 * to OptionUIController, and the three volume sliders are also wired to AudioVolumeUI.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Layouts
{
    /// <summary>Seconds the logo shows before the title.</summary>
    public const float LogoTime = 1f;

    /// <summary>Length of the blank intro and ending videos, in seconds.</summary>
    public const double VideoLength = 2;

    /// <summary>The actions that the options' control tab rebinds, one row each.</summary>
    public static readonly string[] RebindableActions =
    {
        "Left", "Right", "Up", "Down", "Upward", "Dash", "Shield", "Attack", "Reload", "Sit", "Interaction", "Equipment",
    };

    /// <summary>Main scene 0, the logo: on to the title after its time.</summary>
    private static void LogoScene()
    {
        // The timer loads main scene 1 once LogoTime (1 second) has passed, because the load type
        // is Time.
        GameObject logo = Object("Logo");
        logo.AddComponent<TimerLoadScene>()
            .Set("sceneMode", SceneMode.Main)
            .Set("sceneIndex", 1)
            .Set("loadType", TimerLoadScene.LoadType.Time)
            .Set("m_Time", LogoTime);
        logo.SetActive(true);
    }

    /// <summary>Main scene 1, the title: main and credit panels, the options, the start of a game.</summary>
    private static void TitleScene()
    {
        // A null parent puts the title canvas at the top level of the scene.
        GameObject title = Ui("Title", null);
        title.AddComponent<Canvas>();
        title.AddComponent<StartScreenSetting>();
        UILoadScene load = title.AddComponent<UILoadScene>();
        MainMenu menu = title.AddComponent<MainMenu>();

        GameObject main = Ui("Main", title.transform, true);
        GameObject credit = Ui("Credit", title.transform);
        // On the title the options get only a Close button that calls
        // OnOffUI_MainMenuVersion(false), with no UILoadScene and no quit buttons.
        OptionUIController options = OptionsPanel(title.transform, false);

        MainButton("Start", main.transform, load.LoadLobbyScene);
        MainButton("Option", main.transform, () => options.OnOffUI_MainMenuVersion(true));
        // Credit shows the credits and then hides the main panel. Back does the reverse, so
        // exactly one of the two is shown after either click.
        MainButton("Credit", main.transform, () =>
        {
            menu.Btn_OnOffCredit(true);
            menu.Btn_OnOffMain(false);
        });

        GameObject content = Ui("Content", credit.transform, true);
        Localized("Text", content.transform, "MainMenu", "CreditText");
        credit.AddComponent<CreditAnim>().Set("content", content.GetComponent<RectTransform>());
        Clickable("Back", credit.transform, () =>
        {
            menu.Btn_OnOffCredit(false);
            menu.Btn_OnOffMain(true);
        });

        // underLines gets an empty array, not null.
        menu.Set("mainUI", main).Set("creditUI", credit).Set("underLines", new GameObject[0]);
        title.SetActive(true);
    }

    /// <summary>A title menu button: its localized label, its click and MainMenuMainBtn's hover sound.</summary>
    private static void MainButton(string _name, Transform _main, UnityAction _onClick)
    {
        // The label's key is the button's own name in the MainMenu table, so "Option" shows the
        // text stored under "Option".
        GameObject button = Localized(_name, _main, "MainMenu", _name).gameObject;
        button.AddComponent<Button>().onClick.AddListener(_onClick);
        button.AddComponent<MainMenuMainBtn>().Set("audioController", UiSound("HoverSound", button.transform));
    }

    /// <summary>
    /// The options: screen (resolution, full screen, language), sound (three volume sliders) and
    /// control (a rebind row per action, save and reset) tabs in child 0, hidden until opened. In
    /// the game it pauses and has ways back to the title and out of the game; on the title it does
    /// neither.
    /// </summary>
    private static OptionUIController OptionsPanel(Transform _parent, bool _inGame)
    {
        GameObject option = Ui("Option", _parent, true);
        OptionUIController options = option.AddComponent<OptionUIController>();
        AudioVolumeUI volume = option.AddComponent<AudioVolumeUI>();
        Transform body = Ui("OptionUI", option.transform).transform;

        // Tab index i selects panels[i] and underbars[i]. Only index 0 (Screen) starts visible.
        string[] tabNames = { "Screen", "Sound", "Control" };
        var underbars = new GameObject[tabNames.Length];
        var panels = new GameObject[tabNames.Length];
        Transform tabs = Ui("Tabs", body, true).transform;
        for (int i = 0; i < tabNames.Length; i++)
        {
            // The lambda captures a copy of i. The for-loop variable is shared across iterations,
            // so without the copy every tab would pass 3 when clicked.
            int tab = i;
            Button button = Clickable(tabNames[i], tabs, () => options.Btn_Interaction_TitleTab(tab));
            underbars[i] = Ui("Underbar", button.transform, i == 0);
            panels[i] = Ui(tabNames[i], body, i == 0);
        }
        Clickable("Left", body, options.Btn_LeftBtn);
        Clickable("Right", body, options.Btn_RightBtn);
        // The cover starts hidden. The same object is given to every rebind row and to the options
        // as the control tab's cover.
        GameObject cover = Ui("Cover", body);

        // Screen
        Transform screen = panels[0].transform;
        TMP_Dropdown resolution = Ui("Resolution", screen, true).AddComponent<TMP_Dropdown>();
        resolution.captionText = Label("Label", resolution.transform);
        // The dropdown passes its chosen index to the options controller.
        resolution.onValueChanged.AddListener(options.CurrentListNumApply_DropDownBtn);
        Button fullScreen = Clickable("FullScreen", screen, options.Btn_OnOffFullScreenBtn);
        GameObject check = Ui("Check", fullScreen.transform, true);
        Transform language = Ui("Language", screen, true).transform;
        Clickable("Left", language, options.Btn_LeftLanguageChange);
        TextMeshProUGUI languageName = Label("Name", language);
        Clickable("Right", language, options.Btn_RightLanguageChange);

        // Sound
        Transform sound = panels[1].transform;
        // Each volume slider has two listeners: the options handler gets the value, and the
        // AudioVolumeUI call drops it. The sliders are handed to AudioVolumeUI at the end of this
        // method.
        Slider master = VolumeSlider("Master", sound, out TextMeshProUGUI masterValue);
        master.onValueChanged.AddListener(options.Sound_TotalVolume);
        master.onValueChanged.AddListener(_ => volume.SetMasterVolume());
        Slider music = VolumeSlider("Music", sound, out TextMeshProUGUI musicValue);
        music.onValueChanged.AddListener(options.Sound_MusicVolume);
        music.onValueChanged.AddListener(_ => volume.SetBGMVolume());
        Slider effect = VolumeSlider("Effect", sound, out TextMeshProUGUI effectValue);
        effect.onValueChanged.AddListener(options.Sound_EffectVolume);
        effect.onValueChanged.AddListener(_ => volume.SetSFXVolume());

        // Control
        Transform control = panels[2].transform;
        // One PlayerAction instance supplies every row. Each name in RebindableActions is found by
        // name and wrapped in an InputActionReference, which gives twelve rows.
        var actions = new PlayerAction();
        foreach (string actionName in RebindableActions)
        {
            Button row = Ui(actionName, control, true).AddComponent<Button>();
            RebindActionUI rebind = row.gameObject.AddComponent<RebindActionUI>()
                .Set("actionReference", InputActionReference.Create(actions.FindAction(actionName)))
                .Set("rebindingText", Label("Key", row.transform))
                .Set("coverObject", cover);
            row.onClick.AddListener(rebind.StartRebindAction);
        }
        // The hint's localized string gets a "keys" variable from KeyNames. That same group is the
        // asset RebindSaveLoad works with.
        Localized("Hint", control, "Option", "InteractionHint").StringReference.Add("keys", KeyNames);
        RebindSaveLoad saveLoad = panels[2].AddComponent<RebindSaveLoad>().Set("variablesGroupAsset", KeyNames);
        Clickable("Save", control, saveLoad.SaveRebinds);
        Clickable("Reset", control, saveLoad.ResetBinds);

        if (_inGame)
        {
            // Only the in-game panel gets its own UILoadScene, which it uses to return to the
            // title.
            UILoadScene load = option.AddComponent<UILoadScene>();
            Clickable("Close", body, () => options.OnOffUI(false));
            Clickable("QuitToMenu", body, () =>
            {
                // The options controller runs its quit-to-menu step before the main scene is
                // loaded.
                options.Btn_QuitToMenu();
                load.LoadMainScene();
            });
            Clickable("QuitToDesktop", body, options.Btn_QuitToDesktop);

            // In the game the tabs and the panel's buttons sound the UIManager's hover sound.
            foreach (Transform parent in new[] { tabs, body })
            {
                // Only direct children of the tab bar and the panel body that carry a Button get
                // the hover sound. Buttons nested deeper, such as the language arrows or the
                // full-screen toggle, get none.
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i).GetComponent<Button>() != null)
                        parent.GetChild(i).gameObject.AddComponent<UiPointerEnterSound>();
                }
            }
        }
        else
        {
            Clickable("Close", body, () => options.OnOffUI_MainMenuVersion(false));
        }

        // These fields are set after every control exists, so each one refers to an object built
        // above.
        options
            .Set("optionUI", body.gameObject)
            .Set("controlTab_KeyChange_Cover", cover)
            .Set("titleUnderbar", underbars)
            .Set("panel", panels)
            .Set("fullScreenBtnUI", check)
            .Set("dropdown", resolution)
            .Set("languageTMP", languageName)
            .Set("totalVolumeSlider", master)
            .Set("effectVolumeSlider", effect)
            .Set("musicVolumeSlider", music)
            .Set("totalVolumeTMP", masterValue)
            .Set("effectVolumeTMP", effectValue)
            .Set("musicVolumeTMP", musicValue)
            .Set("ClickSound", UiSound("ClickSound", option.transform));
        volume
            .Set("m_MasterSlider", master)
            .Set("m_BGMSlider", music)
            .Set("m_SFXSlider", effect);
        return options;
    }

    /// <summary>A 0.0001..1 slider (never 0: the mixer takes its log) with its percentage label.</summary>
    private static Slider VolumeSlider(string _name, Transform _parent, out TextMeshProUGUI _value)
    {
        // The slider's range is fixed here. Its starting value and the percentage text are left to
        // the options controller, which receives the label.
        Slider slider = Ui(_name, _parent, true).AddComponent<Slider>();
        slider.minValue = 0.0001f;
        slider.maxValue = 1f;
        _value = Label("Value", slider.transform);
        return slider;
    }

    /// <summary>Main scene 4, the intro: on to the lobby when its video ends.</summary>
    private static void IntroScene()
    {
        // After the intro video ends, main scene 3 loads.
        VideoScene("Intro", 3);
    }

    /// <summary>Main scenes 5 and 6, the endings: back to the title when the video ends.</summary>
    private static void EndingScene()
    {
        // After the ending video ends, main scene 1 (the title) loads.
        VideoScene("Ending", 1);
    }

    private static void VideoScene(string _name, int _next)
    {
        GameObject scene = Object(_name);
        VideoPlayer video = scene.AddComponent<VideoPlayer>();
        // The clip is built in code with only a name and a length of VideoLength (2 seconds).
        video.clip = new VideoClip { name = _name, length = VideoLength };
        // The VideoPlayer load type hands the timer the video player, so the next scene waits on
        // the video rather than on m_Time.
        scene.AddComponent<TimerLoadScene>()
            .Set("sceneMode", SceneMode.Main)
            .Set("sceneIndex", _next)
            .Set("loadType", TimerLoadScene.LoadType.VideoPlayer)
            .Set("videoPlayer", video)
            .Set("m_Time", -1f);
        scene.SetActive(true);
    }
}
