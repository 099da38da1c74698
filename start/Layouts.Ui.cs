using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

public static partial class Layouts
{
    /// <summary>
    /// The gameplay scene's UI: the UIManager with the panels its fields and Escape handling read
    /// (each with its child 0), the options panel, the broken-screen overlay, and the UI sounds.
    /// </summary>
    public static GameObject GameplayUi()
    {
        GameObject ui = Ui("UI", null);
        ui.AddComponent<Canvas>();
        UIManager manager = ui.AddComponent<UIManager>();
        manager.Set("variablesGroupAsset", KeyNames);

        // The HUD: hpAndAmmo. The gameplay layouts add its components (health, ammo, money...) in Hud.
        Transform hud = Ui("HUD", ui.transform, true).transform;
        manager.hpAndAmmo = hud;
        manager.option = OptionsPanel(ui.transform, true).transform;

        // The item panels (inventory, shop, ...: start/Layouts.Items.cs); a panel nobody built stays a placeholder.
        ItemsUi(ui.transform, manager);
        if (manager.inventory == null)
            manager.inventory = Placeholder("Inventory", ui.transform);
        if (manager.shopUI == null)
            manager.shopUI = Placeholder("Shop", ui.transform);
        if (manager.dropItemInfoUI == null)
            manager.dropItemInfoUI = Placeholder("DropItemInfo", ui.transform);
        if (manager.interactionUI == null)
            manager.interactionUI = Placeholder("Interaction", ui.transform);
        if (manager.unlockItemUI == null)
            manager.unlockItemUI = Placeholder("UnlockItem", ui.transform);
        if (manager.particleUI == null)
            manager.particleUI = Placeholder("Particle", ui.transform);
        if (manager.mouseUI == null)
            manager.mouseUI = Placeholder("Mouse", ui.transform);
        if (manager.dieImage == null)
            manager.dieImage = Placeholder("Die", ui.transform);
        LobbyUi(ui.transform, manager);

        // The cracked-screen overlay a room's magnetic field flashes on a hit: its image hidden till then.
        GameObject broken = Ui("BrokenScreen", ui.transform, true);
        Image crack = Ui("Image", broken.transform).AddComponent<Image>();
        manager.brokenScreen = broken.AddComponent<BrokenScreenUIAnim>().Set("brokenImage", crack);

        Transform sounds = Ui("Sounds", ui.transform, true).transform;
        foreach (string field in new[]
        {
            "commonUICloseSound", "commonUIOpenSound", "pointerClickSound", "pointerEnterSound",
            "shopUICloseSound", "shopUIOpenSound", "shopSoldOutPanel", "shopNailPanel", "unlockSound",
            "textSound", "documentsOpenSound", "reloadStartSound", "reloadEndSound",
            "ammoCloseSound", "ammoOpenSound", "dyingGearStart", "dyingGearStop",
        })
            manager.Set(field, UiSound(field, sounds));

        Hud(hud, manager);
        ui.SetActive(true);
        return ui;
    }

    /// <summary>
    /// Where the gameplay layouts add the HUD's components under UI/HUD and set the UIManager's
    /// fields for them (moneyUI, battleUIAnim, ...); runs before the UI wakes.
    /// </summary>
    static partial void Hud(Transform _hud, UIManager _manager);

    /// <summary>The shared localization variables (an asset): the interaction key's name.</summary>
    public static VariablesGroupAsset KeyNames { get; private set; }

    private static void MakeKeyNames()
    {
        KeyNames = ScriptableObject.CreateInstance<VariablesGroupAsset>();
        KeyNames.name = "KeyNames";
        KeyNames["InteractionKey"] = new StringVariable { Value = "E" };
    }

    /// <summary>A UI object (RectTransform), active in itself or not; it wakes with its root.</summary>
    public static GameObject Ui(string _name, Transform _parent, bool _active = false)
    {
        var made = new GameObject(_name);
        made.SetActive(false);
        made.AddComponent<RectTransform>();
        if (_parent != null)
            made.transform.SetParent(_parent);
        made.SetActive(_active);
        return made;
    }

    /// <summary>A panel whose child 0 (hidden) is what UIManager checks.</summary>
    private static Transform Placeholder(string _name, Transform _parent)
    {
        GameObject panel = Ui(_name, _parent, true);
        Ui("Panel", panel.transform);
        return panel.transform;
    }

    public static TextMeshProUGUI Label(string _name, Transform _parent, string _text = "")
    {
        TextMeshProUGUI label = Ui(_name, _parent, true).AddComponent<TextMeshProUGUI>();
        label.text = _text;
        return label;
    }

    /// <summary>A text from the string tables (src/Localization.json).</summary>
    public static LocalizeStringEvent Localized(string _name, Transform _parent, string _table, string _key)
    {
        GameObject text = Label(_name, _parent).gameObject;
        LocalizeStringEvent localized = text.AddComponent<LocalizeStringEvent>();
        localized.StringReference.TableReference = _table;
        localized.StringReference.TableEntryReference = _key;
        return localized;
    }

    /// <summary>A button whose click runs the calls a scene file would list.</summary>
    public static Button Clickable(string _name, Transform _parent, UnityAction _onClick)
    {
        Button button = Ui(_name, _parent, true).AddComponent<Button>();
        button.onClick.AddListener(_onClick);
        return button;
    }

    /// <summary>An AudioController playing the UI sound.</summary>
    public static AudioController UiSound(string _name, Transform _parent)
    {
        return Sound(Ui(_name, _parent, true));
    }
}
