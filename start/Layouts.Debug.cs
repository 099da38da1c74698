/*
 * Builds the gameplay scene's debug overlay at runtime: a canvas root holding a tabbed test menu,
 * an FPS readout, a gold label and a drop-reveal widget. Each piece is made with Ui, Clickable,
 * Label or DropDown, then the new objects are handed to the components through chained Set calls
 * by field name, so those strings must match the components' fields. The root is activated only at
 * the end, after every child and field is in place.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

public static partial class Layouts
{
    /// <summary>
    /// The debug tools the gameplay scene carries (call once the player is active): "DebugUI" with
    /// LETestPanel (F9 opens its menu, child 0 "Menu": the tabs, the scene jumps, the player's gold,
    /// health, invincibility, speed and attack, and TestCodeEquipmentSpawner's drop-downs),
    /// CopiedFpsCheck ("Fps"), TestGold ("Gold") and DropUIAnim ("DropUI", keys 8 and 9).
    /// </summary>
    public static void DebugTools()
    {
        GameObject root = Ui("DebugUI", null);
        root.AddComponent<Canvas>();

        GameObject panelObject = Ui("LETestPanel", root.transform, true);
        LETestPanel panel = panelObject.AddComponent<LETestPanel>();
        Transform menu = Ui("Menu", panelObject.transform).transform;
        // The tab indices 0, 1 and 2 follow the order of the panels array set on the panel below.
        Clickable("ScenesTab", menu, () => panel.Btn_PanelOn(0));
        Clickable("PlayerTab", menu, () => panel.Btn_PanelOn(1));
        Clickable("EquipmentTab", menu, () => panel.Btn_PanelOn(2));
        Clickable("Close", menu, () => panel.Btn_TurnOnOff(false));

        Transform scenes = Ui("Scenes", menu, true).transform;
        Clickable("Lobby", scenes, panel.Lobby_0);
        Action[] stages = { panel.Stage_1, panel.Stage_2, panel.Stage_3, panel.Stage_4, panel.Stage_5, panel.Stage_6 };
        Action[] bosses = { panel.Boss_1, panel.Boss_2, panel.Boss_3, panel.Boss_4, panel.Boss_5, panel.Boss_6 };
        // Each action is copied into a loop-local before the lambda captures it, so every button
        // keeps its own stage or boss rather than the shared i. Names count from 1: i = 0 gives
        // Stage1 and Boss1.
        for (int i = 0; i < stages.Length; i++)
        {
            Action stage = stages[i];
            Action boss = bosses[i];
            Clickable("Stage" + (i + 1), scenes, () => stage());
            Clickable("Boss" + (i + 1), scenes, () => boss());
        }

        Transform player = Ui("Player", menu).transform;
        Clickable("Gold", player, panel.Gold_Plus_1000);
        Clickable("Health", player, panel.Health_Recovery);
        GameObject invincible = Clickable("Invincibility", player, panel.Invincibility_Mode).gameObject;
        // On and Check are children of the Invincibility button and go to the panel as
        // invincibilityBtn, in that order.
        GameObject invincibleOn = Ui("On", invincible.transform);
        GameObject invincibleCheck = Ui("Check", invincible.transform);
        Clickable("SpeedPlus", player, panel.Speed_Plus);
        Clickable("SpeedPlusPlus", player, panel.Speed_PlusPlus);
        Clickable("SpeedMinus", player, panel.Speed_Minus);
        Clickable("SpeedMinusMinus", player, panel.Speed_MinusMinus);
        TextMeshProUGUI speed = Label("Speed", player);
        Clickable("AttackPlus", player, panel.Attack_Plus);
        Clickable("AttackPlusPlus", player, panel.Attack_PlusPlus);
        Clickable("AttackMinus", player, panel.Attack_Minus);
        Clickable("AttackMinusMinus", player, panel.Attack_MinusMinus);
        TextMeshProUGUI attack = Label("Attack", player);

        GameObject equipment = Ui("Equipment", menu);
        TestCodeEquipmentSpawner spawner = equipment.AddComponent<TestCodeEquipmentSpawner>();
        // Each image asset gets as many blank sprites as its list has devices; dash uses
        // DashCount, which is one more than the dash types, to cover the range dash variant.
        spawner
            .Set("weaponImage", DebugImages(WeaponDevices.Length))
            .Set("jumpImage", DebugImages(UpwardDevices.Length))
            .Set("dashImage", DebugImages(DashCount))
            .Set("shieldImage", DebugImages(ShieldDevices.Length))
            .Set("weaponDropDown", DropDown("Weapon", equipment.transform, spawner.Apply_Weapon))
            .Set("jumpDropDown", DropDown("Jump", equipment.transform, spawner.Apply_Jump))
            .Set("dashDropDown", DropDown("Dash", equipment.transform, spawner.Apply_Dash))
            .Set("shieldDropDown", DropDown("Shield", equipment.transform, spawner.Apply_Shield));

        // The panels array order (scenes, player, equipment) is what Btn_PanelOn's index selects
        // from.
        panel
            .Set("panels", new[] { scenes.gameObject, player.gameObject, equipment })
            .Set("speedTmp", speed)
            .Set("attackTmp", attack)
            .Set("invincibilityBtn", new[] { invincibleOn, invincibleCheck });

        Ui("Fps", root.transform, true).AddComponent<CopiedFpsCheck>().Set("Green", 1f);
        TextMeshProUGUI gold = Label("Gold", root.transform);
        // TestGold gets its own label's text component to write into.
        gold.gameObject.AddComponent<TestGold>().Set("text", gold);
        DropUi(root.transform);
        root.SetActive(true);
    }

    /// <summary>An EquipmentImage asset with _count blank sprites (one drop-down option each).</summary>
    private static EquipmentImage DebugImages(int _count)
    {
        EquipmentImage images = ScriptableObject.CreateInstance<EquipmentImage>();
        // With _count 0 the sprite array is empty.
        images.image = new Sprite[_count];
        for (int i = 0; i < _count; i++)
            images.image[i] = new Sprite { name = "Device" + i };
        return images;
    }

    private static TMP_Dropdown DropDown(string _name, Transform _parent, UnityEngine.Events.UnityAction<int> _onPick)
    {
        TMP_Dropdown dropDown = Ui(_name, _parent, true).AddComponent<TMP_Dropdown>();
        // The listener receives the index of the option picked, which is also the sprite index in
        // the matching image asset.
        dropDown.onValueChanged.AddListener(_onPick);
        return dropDown;
    }

    /// <summary>DropUIAnim's lines, background, texts and gauges (8 collapses them, 9 plays the reveal).</summary>
    private static void DropUi(Transform _parent)
    {
        GameObject drop = Ui("DropUI", _parent, true);
        var texts = new TextMeshProUGUI[3];
        var gages = new TextMeshProUGUI[3];
        var fills = new Image[3];
        // Three rows, each a text, a gauge label and a fill image, so texts[i], gages[i] and
        // fills[i] belong to the same row.
        for (int i = 0; i < 3; i++)
        {
            texts[i] = Label("Text" + i, drop.transform);
            gages[i] = Label("Gage" + i, drop.transform);
            fills[i] = Ui("Fill" + i, drop.transform, true).AddComponent<Image>();
        }
        // currentItemType is set after all the fields, through the component returned by the last
        // Set.
        drop.AddComponent<DropUIAnim>()
            .Set("line1", Ui("Line1", drop.transform, true))
            .Set("line2", Ui("Line2", drop.transform, true))
            .Set("line3", Ui("Line3", drop.transform))
            .Set("background", Ui("Background", drop.transform, true))
            .Set("texts", texts)
            .Set("gages", gages)
            .Set("gagePersentImage", fills)
            .currentItemType = DropUIAnim.ItemType.weapon;
    }
}
