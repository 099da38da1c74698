using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public static partial class Layouts
{
    // The HUD parts the last Hud call built, for the gameplay scene to hand to the game's objects.
    private static InventoryEquipmentPage hudEquipmentPage;
    private static GameObject hudDashCooldown;
    private static GameObject hudShieldCooldown;

    /// <summary>
    /// The gameplay HUD under UIManager.hpAndAmmo (_hud): its first child "Status" carries HealthBarUI,
    /// AmmoUI and ReloadUIAnim; then "Money" (UIManager.moneyUI) and the dash and shield cooldown icons
    /// that the devices' CooldownUI drive. Also the inventory's equipment page, which EquipmentManager
    /// tells each device it loads.
    /// </summary>
    static partial void Hud(Transform _hud, UIManager _manager)
    {
        GameObject status = Object("Status", _hud);

        RectTransform hpBar = Object("HpBar", status.transform).AddComponent<RectTransform>();
        hpBar.sizeDelta = new Vector2(300f, 20f);
        RectTransform shieldBar = Object("ShieldBar", status.transform).AddComponent<RectTransform>();
        shieldBar.sizeDelta = new Vector2(300f, 20f);
        TextMeshProUGUI hpText = Object("HpText", status.transform).AddComponent<TextMeshProUGUI>();
        status.AddComponent<HealthBarUI>()
            .Set("hpBarSize", hpBar)
            .Set("shieldBarSize", shieldBar)
            .Set("hpMaterial", new Material(new Shader()))
            .Set("shieldMaterial", new Material(new Shader()))
            .Set("hpAndShieldTmp", hpText);

        Image ammoImage = Object("AmmoImage", status.transform).AddComponent<Image>();
        TextMeshProUGUI ammoText = Object("AmmoText", status.transform).AddComponent<TextMeshProUGUI>();
        status.AddComponent<AmmoUI>()
            .Set("ammoImage", ammoImage)
            .Set("currentAmmoText", ammoText);

        status.AddComponent<ReloadUIAnim>()
            .Set("anim", BlankAnimator("Reload", status.transform))
            .Set("anim2", BlankAnimator("Reload2", status.transform))
            .Set("unReloadUIAnim", BlankAnimator("UnReload", status.transform))
            .Set("currentAmmoText", ammoText.gameObject);
        ActivateAll(status.transform);

        GameObject money = Object("Money", _hud);
        RectTransform moneyPanel = Object("MoneyPanel", money.transform).AddComponent<RectTransform>();
        TextMeshProUGUI moneyText = Object("MoneyText", moneyPanel.transform).AddComponent<TextMeshProUGUI>();
        _manager.moneyUI = money.AddComponent<MoneyUI>()
            .Set("moneyPanel", moneyPanel)
            .Set("moneyText", moneyText);
        ActivateAll(money.transform);

        hudDashCooldown = CooldownIcon("DashCooldown", _hud);
        hudShieldCooldown = CooldownIcon("ShieldCooldown", _hud);
        hudEquipmentPage = _manager.inventory.GetComponent<InventoryEquipmentPage>();
        BattleUi(_hud, _manager);
    }

    /// <summary>Activates an object and everything under it.</summary>
    private static void ActivateAll(Transform _root)
    {
        for (int i = 0; i < _root.childCount; i++)
            ActivateAll(_root.GetChild(i));
        _root.gameObject.SetActive(true);
    }

    private static Animator BlankAnimator(string _name, Transform _parent)
    {
        Animator animator = Object(_name, _parent).AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        return animator;
    }

    /// <summary>A cooldown icon: "Icon" (the part CooldownUI shows and hides) with its images and lock.</summary>
    private static GameObject CooldownIcon(string _name, Transform _uiRoot)
    {
        GameObject root = Object(_name, _uiRoot);
        GameObject icon = Object("Icon", root.transform);
        GameObject inside = Object("Inside", icon.transform);
        Object("InsideImage", inside.transform).AddComponent<Image>();
        Object("InsideChildImage", inside.transform).AddComponent<Image>();
        Object("Cooldown", icon.transform).AddComponent<Image>();
        Object("Lock", icon.transform);
        ActivateAll(root.transform);
        return root;
    }

    /// <summary>Points a device's CooldownUI at a cooldown icon built by Hud.</summary>
    private static void SetCooldownUi(CooldownUI _cooldownUi, GameObject _root)
    {
        Transform icon = _root.transform.GetChild(0);
        Transform inside = icon.GetChild(0);
        _cooldownUi
            .Set("ui", icon.gameObject)
            .Set("insideImageGO", inside.gameObject)
            .Set("insideImage", inside.GetChild(0).GetComponent<Image>())
            .Set("insideChildImage", inside.GetChild(1).GetComponent<Image>())
            .Set("cooldownImage", icon.GetChild(1).GetComponent<Image>())
            .Set("lockImage", icon.GetChild(2).gameObject)
            .Set("alphas", new Color[0]);
    }

    /// <summary>Gives an object a TMP text with its LocalizeStringEvent showing Etc/None.</summary>
    private static LocalizeStringEvent LocalizedText(GameObject _text)
    {
        _text.AddComponent<TextMeshProUGUI>();
        LocalizeStringEvent localized = _text.AddComponent<LocalizeStringEvent>();
        localized.StringReference.TableReference = "Etc";
        localized.StringReference.TableEntryReference = "None";
        return localized;
    }

    /// <summary>An item image asset with one blank sprite per device.</summary>
    private static EquipmentImage Images(int _count)
    {
        EquipmentImage images = ScriptableObject.CreateInstance<EquipmentImage>();
        images.image = new Sprite[_count];
        for (int i = 0; i < _count; i++)
            images.image[i] = new Sprite();
        return images;
    }
}
