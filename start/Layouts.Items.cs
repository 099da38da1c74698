using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// Equipment, inventory, items, shop, gold, unlock rewards and the collection. The
/// gameplay UI's inventory, shop, dialogue box, drop-item panel, interaction hints, unlock banner,
/// pick-up particles and documents (ItemsUi); the player's Interactor, DropTableManager and
/// ItemUpdate in the gameplay scene (Items); the lobby's changers, item, pick-ups, unlock reward,
/// shop NPC and collection (LobbyItems); and the prefabs they instantiate through the catalog.
/// </summary>
public static partial class Layouts
{
    /// <summary>The lobby x of each item object (the player starts at 0).</summary>
    public const float LobbyItemX = 2f;
    public const float LobbyChangerX = 4f;
    public const float LobbyUnlockX = 6f;
    public const float LobbyPickupX = -3f;
    public const float LobbyShopX = -4f;
    public const float LobbyRifleX = 3f;
    public const float LobbyDashSpawnX = 1f;
    public const float LobbyShieldSpawnX = 5f;
    public const float LobbyShutgunX = -1f;
    public const float LobbySniperX = -2f;

    /// <summary>How many item codes (and item images) the game has.</summary>
    public const int ItemCodeCount = 51;

    /// <summary>The item that fills the armour's barrier (frame 1 grants it).</summary>
    public const int BarrierItemCode = 50;

    /// <summary>The shop's goods: catalog key, price, price times the scene level.</summary>
    public static readonly (string key, int gold, bool multiply)[] ShopGoods =
    {
        ("ShopUnlockStatus0", 50, false),
        ("ShopItem1", 40, true),
        ("ShopUnlockDash", 500, false),
        ("ShopRandomWeapon", 60, true),
        ("ShopStatusDamage", 60, true),
    };

    /// <summary>The goods (ShopGoods indexes) of the lobby's shop NPC and of the stage shop room's.</summary>
    public static readonly int[] LobbyShopGoods = { 0, 1, 2 };
    public static readonly int[] StageShopGoods = { 1, 3, 4 };

    public static string ItemKey(int _code) => "Item" + _code;
    public static string ChangerKey(EquipmentType _type, int _code) => "Changer" + _type + _code;

    // ------------------------------------------------------------------ gameplay UI

    /// <summary>
    /// The UIManager panels of the items under the UI root: Inventory, Shop, Talk, DropItemInfo,
    /// Interaction, UnlockItem, Particle and Documents; each is built inactive and activated at the
    /// end, so it wakes with the UI.
    /// </summary>
    public static void ItemsUi(Transform _ui, UIManager _manager)
    {
        _manager.inventory = InventoryUi(_ui);
        _manager.shopUI = ShopUi(_ui);
        _manager.talkToNpc = TalkUi(_ui, _manager.shopUI.GetComponent<ShopUI>());
        _manager.dropItemInfoUI = DropItemInfoUi(_ui);
        _manager.interactionUI = InteractionHints(_ui);
        _manager.unlockItemUI = UnlockBanner(_ui);
        _manager.particleUI = ParticleUi(_ui);
        _manager.ingameDocuments = DocumentsUi(_ui);
        foreach (Transform panel in new[]
        {
            _manager.inventory, _manager.shopUI, _manager.talkToNpc.transform, _manager.dropItemInfoUI,
            _manager.interactionUI, _manager.unlockItemUI, _manager.particleUI, _manager.ingameDocuments.transform,
        })
            panel.gameObject.SetActive(true);
    }

    private static GameObject Panel(string _name, Transform _parent)
    {
        return Ui(_name, _parent, false);
    }

    private static Image Picture(string _name, Transform _parent, bool _active = true)
    {
        return Ui(_name, _parent, _active).AddComponent<Image>();
    }

    /// <summary>A localized text (TMP with its LocalizeStringEvent) showing Etc/None.</summary>
    private static LocalizeStringEvent ItemText(string _name, Transform _parent, bool _active = true)
    {
        return LocalizedText(Ui(_name, _parent, _active));
    }

    private static Sprite[] Sprites(int _count)
    {
        var sprites = new Sprite[_count];
        for (int i = 0; i < _count; i++)
            sprites[i] = new Sprite();
        return sprites;
    }

    /// <summary>The image assets of each device kind, shared by EquipmentManager and the inventory.</summary>
    private static EquipmentImage weaponImages, upwardImages, dashImages, shieldImages;

    private static void MakeDeviceImages()
    {
        weaponImages = Images(WeaponDevices.Length);
        upwardImages = Images(UpwardDevices.Length);
        dashImages = Images(DashCount);
        shieldImages = Images(ShieldDevices.Length);
    }

    /// <summary>
    /// The inventory: child 0 "Panel" with the three tabs (0 items, 1 frame and skill, 2 equipment),
    /// the arrows and the pages. The root carries InventoryUiPage and, as their code expects on the
    /// same object, InventoryEquipmentPage, plus the item list, frame and skill pages.
    /// </summary>
    private static Transform InventoryUi(Transform _ui)
    {
        MakeDeviceImages();
        GameObject inventory = Panel("Inventory", _ui);
        Transform panel = Panel("Panel", inventory.transform).transform;
        InventoryUiPage page = inventory.AddComponent<InventoryUiPage>();

        string[] tabNames = { "Items", "Status", "Equipment" };
        var titles = new GameObject[3];
        var underlines = new GameObject[3];
        Transform tabs = Ui("Tabs", panel, true).transform;
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            Button tab = Clickable("Tab" + i, tabs, () => page.Btn_Tab_InventoryMove(index));
            titles[i] = Label("Title", tab.transform, tabNames[i]).gameObject;
            underlines[i] = Ui("Underline", tab.transform, i == 0);
        }
        Clickable("Left", panel, () => page.Btn_Arrow_InventoryMove(true));
        Clickable("Right", panel, () => page.Btn_Arrow_InventoryMove(false));

        Transform pages = Ui("Pages", panel, true).transform;
        var pageTabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
            pageTabs[i] = Ui(tabNames[i], pages, i == 0);

        // Page 0: the held items, one slot each, and the name panel the slots show on hover.
        GameObject itemText = Ui("ItemText", pageTabs[0].transform);
        LocalizeStringEvent itemTitle = ItemText("Title", itemText.transform);
        LocalizeStringEvent itemInfo = ItemText("Info", itemText.transform);
        Transform slots = Ui("Slots", pageTabs[0].transform, true).transform;
        for (int i = 0; i < 12; i++)
        {
            GameObject slot = Ui("Slot" + i, slots);
            ((RectTransform)slot.transform).sizeDelta = new Vector2(80f, 80f);
            Picture("Icon", Ui("Frame", slot.transform, true).transform);
            Ui("Bright", slot.transform, true);
            Transform count = Ui("Count", slot.transform, true).transform;
            Ui("Back", count, true);
            Label("Number", count);
            slot.AddComponent<ShowItemNameInInventory>()
                .Set("textGO", itemText)
                .Set("itemTitle", itemTitle.gameObject)
                .Set("itemInfo", itemInfo.gameObject);
        }
        inventory.AddComponent<InventoryItemEquip>()
            .Set("itemSlotParents", slots)
            .Set("itemImage", Images(ItemCodeCount))
            .Set("item", new List<InventoryItemEquip.ItemInfo>());

        // Page 1: the equipped frame and skill.
        inventory.AddComponent<InventoryFramePage>();
        inventory.AddComponent<InventorySkillPage>();
        StatusSlot(inventory.GetComponent<InventoryFramePage>(), "Frame", pageTabs[1].transform, 6);
        StatusSlot(inventory.GetComponent<InventorySkillPage>(), "Skill", pageTabs[1].transform, 12);

        // Page 2: the four device slots, the big image, the weapon gauges and the texts.
        EquipmentUi(inventory, pageTabs[2].transform);

        page.Set("titleText", titles)
            .Set("titleUnderLineImage", underlines)
            .Set("pageTab", pageTabs)
            .Set("itemTextGO", itemText);
        return inventory.transform;
    }

    private static void StatusSlot(MonoBehaviour _page, string _name, Transform _parent, int _count)
    {
        Transform holder = Ui(_name, _parent, true).transform;
        RectTransform slot = (RectTransform)Ui("Slot", holder, true).transform;
        Image image = Picture("Image", slot);
        _page.Set("iconImages", Images(_count))
            .Set("iconUnEquipImage", new Sprite())
            .Set("slotTransform", slot)
            .Set("imageGO", image)
            .Set("titleTMP", ItemText("Title", holder).GetComponent<TextMeshProUGUI>())
            .Set("infoTitleTMP", ItemText("InfoTitle", holder).GetComponent<TextMeshProUGUI>())
            .Set("infoTMP", ItemText("Info", holder).GetComponent<TextMeshProUGUI>())
            .Set("onOffImages", new[] { Ui("On0", holder), Ui("On1", holder) });
    }

    private static void EquipmentUi(GameObject _inventory, Transform _page)
    {
        var bright = new GameObject[4];
        var items = new GameObject[4];
        InventoryEquipmentPage equipment = _inventory.AddComponent<InventoryEquipmentPage>();
        for (int i = 0; i < 4; i++)
        {
            int slot = i;
            Button button = Clickable("Slot" + i, _page, () => equipment.Btn_LeftSlot(slot));
            bright[i] = Ui("Bright", button.transform, i == 0);
            items[i] = Picture("Item", button.transform, false).gameObject;
        }
        Clickable("Up", _page, () => equipment.Btn_LeftSlot_UpArrow());
        Clickable("Down", _page, () => equipment.Btn_LeftSLot_DownArrow());
        GameObject bigItem = Picture("BigItem", _page, false).gameObject;
        GameObject gauges = Ui("Gauges", _page, true);
        var gauge = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            gauge[i] = Ui("Gauge" + i, gauges.transform, true).transform;
            for (int j = 0; j < 7; j++)
                Picture("Cell" + j, gauge[i]);
        }
        var features = new LocalizeStringEvent[3];
        for (int i = 0; i < 3; i++)
            features[i] = ItemText("Feature" + i, _page, false);
        LocalizeStringEvent title = ItemText("Title", _page);

        // The device tool tip (legacy texts).
        GameObject toolTip = Ui("ToolTip", _page);
        GameObject deviceInfo = Ui("DeviceInfo", _page);
        _inventory.AddComponent<DeviceToolTip>();
        DeviceToolTip tip = _inventory.GetComponent<DeviceToolTip>();
        tip.device_ToolTip = toolTip;
        tip.text = Ui("Text", toolTip.transform, true).AddComponent<Text>();
        tip.device_Info = deviceInfo;
        tip.deviceInfo_Text = Ui("Text", deviceInfo.transform, true).AddComponent<Text>();

        equipment
            .Set("leftSlotBright", bright)
            .Set("s_ItemImages", items)
            .Set("b_ItemImage", bigItem)
            .Set("gageUI", gauges)
            .Set("damageGageUI", gauge[0])
            .Set("mobilityGageUI", gauge[1])
            .Set("stabilityGageUI", gauge[2])
            .Set("weaponRelativeData", _inventory.AddComponent<WeaponRelativeData>())
            .Set("gageOnOffImage", Sprites(2))
            .Set("weaponImage", weaponImages)
            .Set("jumpImage", upwardImages)
            .Set("dashImage", dashImages)
            .Set("shieldImage", shieldImages)
            .Set("mainSlotTitleText", title)
            .Set("mainSlotTitleTMP", title.GetComponent<TextMeshProUGUI>())
            .Set("infoPanelTitleText", ItemText("InfoTitle", _page))
            .Set("infoPanelInfoText", ItemText("Info", _page))
            .Set("infoPanelWeaponFeature", features)
            .Set("weapongrade", ItemText("Grade", _page).gameObject);
    }

    /// <summary>
    /// The shop: child 0 "Panel" with three slots (Slot0..2: a Button calling InteractionSlot) and
    /// a close button. Each slot's child 0/0 holds the item, name and info frames SoldOutState reads.
    /// </summary>
    private static Transform ShopUi(Transform _ui)
    {
        GameObject shop = Panel("Shop", _ui);
        Transform panel = Panel("Panel", shop.transform).transform;
        ShopUI shopUi = shop.AddComponent<ShopUI>();
        var slots = new GameObject[3];
        var images = new Image[3];
        var titles = new TextMeshProUGUI[3];
        var infos = new TextMeshProUGUI[3];
        var prices = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            Button slot = Clickable("Slot" + i, panel, () => shopUi.InteractionSlot(index));
            slots[i] = slot.gameObject;
            slot.gameObject.AddComponent<Image>();
            Transform cases = Ui("Cases", Ui("Frame", slot.transform, true).transform, true).transform;
            Picture("Inner", Picture("Item", cases).transform);
            Picture("Inner", Picture("Name", cases).transform);
            Picture("Info", cases);
            images[i] = Picture("ItemImage", slot.transform, false);
            titles[i] = ItemText("Title", slot.transform).GetComponent<TextMeshProUGUI>();
            infos[i] = ItemText("Info", slot.transform).GetComponent<TextMeshProUGUI>();
            prices[i] = Label("Price", slot.transform);
            GameObject soldOut = Ui("SoldOut", slot.transform);
            Transform[] nails = { Ui("Nail0", soldOut.transform, true).transform, Ui("Nail1", soldOut.transform, true).transform };
            slot.gameObject.AddComponent<ShopUISlotAnim>()
                .Set("soldOutImage", soldOut.transform)
                .Set("nailImage", nails);
        }
        Clickable("Close", panel, () => shopUi.OnOffUI(false));
        shopUi.Set("slot", slots)
            .Set("slotImage", images)
            .Set("slotTitle", titles)
            .Set("slotInfo", infos)
            .Set("slotItemPrice", prices)
            .Set("itemImage", Sprites(ShopGoods.Length))
            .Set("caseSprite_Item", Sprites(2))
            .Set("caseSprite_Title", Sprites(2))
            .Set("caseSprite_Info", Sprites(2))
            .Set("brightSprite_Item", Sprites(2))
            .Set("brightSprite_Title", Sprites(2));
        return shop.transform;
    }

    /// <summary>
    /// The NPC dialogue box: "Talk" with its Panel (the box), the text, the buttons (Talk, Shop,
    /// Respawn, Teleport, Exit), the arrow and the touch panel that skips or advances the lines.
    /// The shop button closes the talk and opens the shop, as the scene's button does.
    /// </summary>
    private static TalkToNpc TalkUi(Transform _ui, ShopUI _shop)
    {
        GameObject talkRoot = Panel("Talk", _ui);
        TalkToNpc talk = talkRoot.AddComponent<TalkToNpc>();
        Transform box = Panel("Panel", talkRoot.transform).transform;
        TextMeshProUGUI text = Label("Text", box);
        Button touch = Clickable("TouchPanel", box, () => talk.NextText());
        GameObject buttons = Ui("Buttons", box);
        Button talkButton = Clickable("Talk", buttons.transform, () => talk.PlayText());
        Button shopButton = Clickable("Shop", buttons.transform, () =>
        {
            talk.Btn_TurnOffUI();
            _shop.OnOffUI(true);
        });
        Button respawn = Clickable("Respawn", buttons.transform, () => talk.RespawnOnClick());
        TextMeshProUGUI respawnMoney = Label("Money", respawn.transform);
        Button teleport = Ui("Teleport", buttons.transform, true).AddComponent<Button>();
        TextMeshProUGUI teleportMoney = Label("Money", teleport.transform);
        BossGoldButton(talk, teleport, teleportMoney);
        Button exit = Clickable("Exit", buttons.transform, () => talk.Btn_TurnOffUI());
        Image arrow = Picture("Arrow", box, false);
        talk.Set("ui", box.gameObject)
            .Set("text", text)
            .Set("btnParent", buttons)
            .Set("talkBtn", talkButton.gameObject)
            .Set("shopBtn", shopButton.gameObject)
            .Set("teleportBtn", teleport.gameObject)
            .Set("exitBtn", exit.gameObject)
            .Set("textFinishArrow", arrow.gameObject)
            .Set("touchPanel", touch.gameObject)
            .Set("respawnMoneyTMP", respawnMoney)
            .Set("teleportMoneyTMP", teleportMoney)
            .Set("arrowImage", Sprites(2))
            .Set("textSpeed", 0.2f);
        talk.shopRespawnBtn = respawn.gameObject;
        return talk;
    }

    /// <summary>The drop-item panel the Interactor fills for the nearest item or changer.</summary>
    private static Transform DropItemInfoUi(Transform _ui)
    {
        GameObject info = Panel("DropItemInfo", _ui);
        GameObject panel = Panel("Panel", info.transform);
        VerticalLayoutGroup layout = panel.AddComponent<VerticalLayoutGroup>();
        LocalizeStringEvent title = ItemText("Title", panel.transform);
        LocalizeStringEvent subTitle = ItemText("SubTitle", panel.transform, false);
        LocalizeStringEvent text = ItemText("Info", panel.transform, false);
        var gauges = new Transform[3];
        var rows = new GameObject[3];
        string[] names = { "Damage", "Mobility", "Stability" };
        for (int i = 0; i < 3; i++)
        {
            rows[i] = Ui(names[i], panel.transform);
            gauges[i] = Ui("Gauge", rows[i].transform, true).transform;
            for (int j = 0; j < 6; j++)
                Picture("Cell" + j, gauges[i]);
        }
        GameObject features = Ui("Features", panel.transform, true);
        for (int i = 0; i < 3; i++)
            ItemText("Feature" + i, features.transform, false);
        info.AddComponent<DropItemTransformSetting>()
            .Set("panelGameObject", panel)
            .Set("panelRectTransform", (RectTransform)panel.transform);
        info.AddComponent<DropItemUIInputData>()
            .Set("weaponRelativeData", info.AddComponent<WeaponRelativeData>())
            .Set("disassembleText", Label("Disassemble", panel.transform, "Decompose").gameObject)
            .Set("title", title.gameObject)
            .Set("subTitle", subTitle.gameObject)
            .Set("info", text.gameObject)
            .Set("damage", rows[0])
            .Set("damageGage", gauges[0])
            .Set("mobility", rows[1])
            .Set("mobilityGage", gauges[1])
            .Set("stability", rows[2])
            .Set("stabilityGage", gauges[2])
            .Set("onOffGageImage", Sprites(2))
            .Set("weaponGrade", ItemText("Grade", panel.transform, false).gameObject)
            .Set("weaponFeature", features.transform)
            .Set("verticalLayoutGroup", layout)
            .Set("titleSize", (RectTransform)title.transform)
            .Set("subTitleSize", (RectTransform)subTitle.transform)
            .Set("infoSize", (RectTransform)text.transform);
        return info.transform;
    }

    /// <summary>The hold gauge, the refusal mark and the "press key" text over the player.</summary>
    private static Transform InteractionHints(Transform _ui)
    {
        GameObject hints = Panel("Interaction", _ui);
        hints.AddComponent<InteractionUI>()
            .Set("progressRateImage", Picture("Progress", hints.transform, false).gameObject)
            .Set("impossibilityImage", Picture("Impossible", hints.transform, false).gameObject)
            .height = 0.5f;
        hints.AddComponent<InteractionText>()
            .Set("interactionText", (RectTransform)Label("Text", hints.transform, "E").transform);
        hints.GetComponent<InteractionText>().OnOffUI(false);
        return hints.transform;
    }

    /// <summary>The unlock banner: its mask (hidden until a reward is unlocked) with the images and texts.</summary>
    private static Transform UnlockBanner(Transform _ui)
    {
        GameObject banner = Panel("UnlockItem", _ui);
        GameObject mask = Ui("Mask", banner.transform);
        ((RectTransform)mask.transform).sizeDelta = new Vector2(260f, 120f);
        Image gear = Picture("Gear", mask.transform);
        LocalizeStringEvent title = ItemText("Title", mask.transform);
        banner.AddComponent<UnlockItemUIAnim>()
            .Set("panelMask", (RectTransform)mask.transform)
            .Set("panelImage", Picture("Panel", mask.transform))
            .Set("topLine", Picture("TopLine", mask.transform))
            .Set("topDeco", Picture("TopDeco", mask.transform))
            .Set("bottomLine", Picture("BottomLine", mask.transform))
            .Set("bottomDeco", Picture("BottomDeco", mask.transform))
            .Set("gearImage", gear)
            .Set("gearRectTransform", (RectTransform)gear.transform)
            .Set("titleText", title.GetComponent<TextMeshProUGUI>())
            .Set("infoText", Label("Info", mask.transform, "Unlocked"));
        banner.AddComponent<UnlockItemUIText>().Set("text", title);
        return banner.transform;
    }

    /// <summary>The pick-up particles' flight targets: the health bar, the shield bar and the money.</summary>
    private static Transform ParticleUi(Transform _ui)
    {
        GameObject particles = Panel("Particle", _ui);
        particles.AddComponent<ParticleUIController>()
            .Set("hpTarget", (RectTransform)Ui("HpTarget", particles.transform, true).transform)
            .Set("shieldTarget", (RectTransform)Ui("ShieldTarget", particles.transform, true).transform)
            .Set("goldTarget", (RectTransform)Ui("GoldTarget", particles.transform, true).transform)
            .Set("flyTime", 0.5f);
        return particles.transform;
    }

    /// <summary>The in-game documents: child 0 "Panel" with one page per record.</summary>
    private static DocumentUI DocumentsUi(Transform _ui)
    {
        GameObject documents = Panel("Documents", _ui);
        Transform panel = Panel("Panel", documents.transform).transform;
        var pages = new GameObject[3];
        for (int i = 0; i < pages.Length; i++)
            pages[i] = ItemText("Document" + i, panel, false).gameObject;
        DocumentUI ui = documents.AddComponent<DocumentUI>().Set("ingameDocuments", pages);
        Clickable("Close", panel, () => ui.Clear());
        return ui;
    }

    // ------------------------------------------------------------------ gameplay scene

    /// <summary>
    /// The gameplay scene's part of the items, before the player and EquipmentManager wake: the
    /// player's Interactor and AnimatorController (pick-up and death animations; the player's
    /// controller has their states), DropTableManager with its tables, ItemUpdate, the item/changer/goods
    /// prefabs in the catalog, and EquipmentManager's inventory pages and device images.
    /// </summary>
    public static void Items(Player _player, EquipmentManager _equipment)
    {
        UIManager manager = UIManager.Instance;
        if (weaponImages == null)
            MakeDeviceImages();

        RegisterItemPrefabs();

        Transform inventory = manager.inventory;
        _equipment
            .Set("inventoryEquipmentPage", inventory.GetComponent<InventoryEquipmentPage>())
            .Set("inventoryFramePage", inventory.GetComponent<InventoryFramePage>())
            .Set("inventorySkillPage", inventory.GetComponent<InventorySkillPage>())
            .Set("weaponImage", weaponImages)
            .Set("upwardImage", upwardImages)
            .Set("dashImage", dashImages)
            .Set("shieldImage", shieldImages);

        _player.gameObject.AddComponent<AnimatorController>()
            .Set("animator", _player.transform.GetChild(0).GetComponent<Animator>());
        GameObject sounds = Object("InteractorSounds", _player.transform);
        _player.gameObject.AddComponent<Interactor>()
            .Set("defaultMat", new Material(new Shader()))
            .Set("edgePointMat", new Material(new Shader()))
            .Set("dropItemUIInputData", manager.dropItemInfoUI.GetComponent<DropItemUIInputData>())
            .Set("dropItemTransformSetting", manager.dropItemInfoUI.GetComponent<DropItemTransformSetting>())
            .Set("interactionUI", manager.interactionUI.GetComponent<InteractionUI>())
            .Set("interactionText", manager.interactionUI.GetComponent<InteractionText>())
            .Set("interactionPoint", _player.transform)
            .Set("interactionRadius", 1f)
            .Set("interactionMask", (LayerMask)Mask("Default"))
            .Set("playerCol2D", _player.GetComponent<Collider2D>())
            .Set("audioController", Sound(Object("DecomposeSound", sounds.transform)))
            .Set("interactorFailAudio", Sound(Object("FailSound", sounds.transform)));
        ActivateAll(sounds.transform);

        GameObject itemsRoot = Object("Items");
        itemsRoot.SetActive(true);
        GameObject drops = Object("DropTableManager");
        drops.AddComponent<DropTableManager>()
            .Set("uniqueItem", new[] { 5 })
            .Set("spawnUnlockFrame", new bool[6])
            .Set("spawnUnlockSkill", new bool[12])
            .Set("spawnUnlockEquipment", new bool[5])
            .Set("spawnUnlockStatus", new bool[3])
            .Set("storyWeaponGradeLevel", GradeLevels(new[] { 0.7f, 0.2f, 0.1f, 0f }, new[] { 0.1f, 0.3f, 0.4f, 0.2f }))
            .Set("infiniteWeaponGradeLevel", GradeLevel(new[] { 0.25f, 0.25f, 0.25f, 0.25f }))
            .Set("itemAssetReference", ItemReferences())
            .Set("weaponChangerAssetReference", ChangerReferences(EquipmentType.WeaponDevice, 20, WeaponDevices.Length))
            .Set("upwardChangerAssetReference", ChangerReferences(EquipmentType.UpwardDevice, UpwardDevices.Length, UpwardDevices.Length))
            .Set("dashChangerAssetReference", ChangerReferences(EquipmentType.DashDevice, 13, DashCount))
            .Set("shieldChangerAssetReference", ChangerReferences(EquipmentType.ShieldDevice, 14, ShieldDevices.Length))
            .Set("inventoryItemEquip", inventory.GetComponent<InventoryItemEquip>())
            .Set("itemTransform", itemsRoot.transform)
            .Set("itemImage", Images(ItemCodeCount));
        drops.SetActive(true);

        Object("ItemUpdate").AddComponent<ItemUpdate>().gameObject.SetActive(true);
    }

    /// <summary>
    /// The changer references by drop-table index; index i holds the changer of device i, or of
    /// the last device this build has when i is beyond it.
    /// </summary>
    private static AssetReference[] ChangerReferences(EquipmentType _type, int _count, int _devices)
    {
        var references = new AssetReference[_count];
        for (int i = 0; i < _count; i++)
            references[i] = new AssetReference(ChangerKey(_type, Math.Min(i, _devices - 1)));
        return references;
    }

    private static readonly Type GradeType = typeof(DropTableManager).GetNestedType("WeaponGrade", BindingFlags.NonPublic);
    private static readonly Type GradePercentageType = typeof(DropTableManager).GetNestedType("WeaponGradePercentage", BindingFlags.NonPublic);

    /// <summary>One stage's weapon grade chances: grade i with percentage i.</summary>
    private static object GradeLevel(float[] _percentages)
    {
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GradePercentageType));
        for (int i = 0; i < _percentages.Length; i++)
        {
            object entry = Activator.CreateInstance(GradePercentageType);
            GradePercentageType.GetField("grade").SetValue(entry, i);
            GradePercentageType.GetField("percentage").SetValue(entry, _percentages[i]);
            list.Add(entry);
        }
        object grade = Activator.CreateInstance(GradeType);
        GradeType.GetField("gradePercentageList").SetValue(grade, list);
        return grade;
    }

    private static object GradeLevels(params float[][] _levels)
    {
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GradeType));
        foreach (float[] level in _levels)
            list.Add(GradeLevel(level));
        return list;
    }

    private static void SetEnum(object _target, string _field, string _value)
    {
        FieldInfo field = _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        field.SetValue(_target, Enum.Parse(field.FieldType, _value));
    }

    // ------------------------------------------------------------------ prefabs

    /// <summary>The item, changer, decompose-drop and shop prefabs, built in the prefab scene.</summary>
    private static void RegisterItemPrefabs()
    {
        InPrefabScene(() =>
        {
            for (int i = 0; i < ItemCodeCount; i++)
                Catalog.RegisterPrefab(ItemKey(i), ItemPickup(ItemKey(i), null, i, i == 0 ? PlusHpItem() : i == 1 ? MoveSpeedItem() : i == BarrierItemCode ? BarrierItem() : DefenseItem()));
            for (int i = 0; i < WeaponDevices.Length; i++)
                Catalog.RegisterPrefab(ChangerKey(EquipmentType.WeaponDevice, i), Changer("WeaponChanger", null, EquipmentType.WeaponDevice, i));
            for (int i = 0; i < UpwardDevices.Length; i++)
                Catalog.RegisterPrefab(ChangerKey(EquipmentType.UpwardDevice, i), Changer("UpwardChanger", null, EquipmentType.UpwardDevice, i));
            for (int i = 0; i < DashCount; i++)
                Catalog.RegisterPrefab(ChangerKey(EquipmentType.DashDevice, i), Changer("DashChanger", null, EquipmentType.DashDevice, i));
            for (int i = 0; i < ShieldDevices.Length; i++)
                Catalog.RegisterPrefab(ChangerKey(EquipmentType.ShieldDevice, i), Changer("ShieldChanger", null, EquipmentType.ShieldDevice, i));
            Catalog.RegisterPrefab("DecomposeDrop", DecomposeDrop());

            Catalog.RegisterPrefab(ShopGoods[0].key, UnlockReward<UnlockItemObject>(ShopGoods[0].key, null, "Status", 0).gameObject);
            Catalog.RegisterPrefab(ShopGoods[1].key, ItemPickup(ShopGoods[1].key, null, 1, MoveSpeedItem()));
            Catalog.RegisterPrefab(ShopGoods[2].key, UnlockReward<UnlockItemObject>(ShopGoods[2].key, null, "Equipment", (int)UnlockEquipment.Dash).gameObject);
            GameObject randomWeapon = Object(ShopGoods[3].key);
            randomWeapon.AddComponent<ShopRandomWeaponObject>().Set("m_MaxWeaponCount", 20);
            randomWeapon.SetActive(true);
            Catalog.RegisterPrefab(ShopGoods[3].key, randomWeapon);
            GameObject status = Object(ShopGoods[4].key);
            status.AddComponent<ShopStatusItemObject>().shopStatus = ShopStatusItemObject.ShopStatus.Damage;
            status.SetActive(true);
            Catalog.RegisterPrefab(ShopGoods[4].key, status);
            RegisterRewardPrefabs();
        });
    }

    /// <summary>Item 0: passive, +20 maximum health per item held.</summary>
    private static Item PlusHpItem()
    {
        return new Item { activate = Activate.Passive, affect = ItemAffect.PlusHP, floatValue = new[] { 20f }, duplicatePerCount = 1 };
    }

    /// <summary>The barrier item: passive, each one taken adds 30 to the barrier (DynamicBarrier), which the armour lets decay.</summary>
    private static Item BarrierItem()
    {
        return new Item { activate = Activate.Passive, affect = ItemAffect.DynamicBarrier, floatValue = new[] { 30f }, duplicatePerCount = 1 };
    }

    /// <summary>The other items: passive, +1 defense per item held.</summary>
    private static Item DefenseItem()
    {
        return new Item { activate = Activate.Passive, affect = ItemAffect.Defense, floatValue = new[] { 1f }, duplicatePerCount = 1 };
    }

    private static AssetReference[] ItemReferences()
    {
        var references = new AssetReference[ItemCodeCount];
        for (int i = 0; i < ItemCodeCount; i++)
            references[i] = new AssetReference(ItemKey(i));
        return references;
    }

    /// <summary>Item 1: passive, +1 move and maximum speed per item held.</summary>
    private static Item MoveSpeedItem()
    {
        return new Item { activate = Activate.Passive, affect = ItemAffect.MoveSpeed, floatValue = new[] { 1f }, duplicatePerCount = 1 };
    }

    /// <summary>An interactable on the ground: a trigger box on the Default layer with its sprite.</summary>
    private static GameObject Spot(string _name, Transform _parent, float _x, Vector2 _size)
    {
        GameObject spot = Object(_name, _parent);
        spot.transform.position = new Vector3(_x, _size.y * 0.5f, 0f);
        BoxCollider2D box = spot.AddComponent<BoxCollider2D>();
        box.size = _size;
        box.isTrigger = true;
        spot.AddComponent<SpriteRenderer>();
        return spot;
    }

    private static SpriteRenderer[] SpotSprites(GameObject _spot)
    {
        return new[] { _spot.GetComponent<SpriteRenderer>() };
    }

    /// <summary>
    /// An item on the ground (ItemRegistration) of the given code holding one item effect; held,
    /// it breaks into two small money pick-ups (its ConsumableSpawner).
    /// </summary>
    private static GameObject ItemPickup(string _name, Transform _parent, int _code, Item _effect)
    {
        GameObject item = Spot(_name, _parent, 0f, new Vector2(0.6f, 0.6f));
        Sound(item);
        item.AddComponent<DOTweenVisualManager>();
        GameObject spawner = Object("DecomposeSpawner", item.transform);
        ConsumableSpawner drops = spawner.AddComponent<ConsumableSpawner>().Set("deactiveSpawn", true);
        ConsumableLists(drops, 0, 0, 2);
        spawner.SetActive(true);
        item.AddComponent<ItemRegistration>()
            .Set("spriteRenderers", SpotSprites(item))
            .Set("interactableMaterial", new Material(new Shader()))
            .Set("itemObject", new ItemObject { itemCode = _code, limitCount = 3, items = new[] { _effect } })
            .Set("interactorType", InteractorType.Item)
            .Set("interactorIndex", _code)
            .Set("spawner", spawner);
        item.SetActive(true);
        return item;
    }

    private static readonly Type CountPercentageType = typeof(ConsumableSpawner).GetNestedType("CountPercentage", BindingFlags.NonPublic);

    /// <summary>A ConsumableSpawner's five lists: always the given counts of each pick-up.</summary>
    private static void ConsumableLists(ConsumableSpawner _spawner, int _health, int _barrier, int _smallMoney, int _bigMoney = 0)
    {
        string[] lists = { "healthPotionList", "barrierPotionList", "smallMoneyList", "middleMoneyList", "bigMoneyList" };
        int[] counts = { _health, _barrier, _smallMoney, 0, _bigMoney };
        for (int i = 0; i < lists.Length; i++)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(CountPercentageType));
            if (counts[i] > 0)
            {
                object entry = Activator.CreateInstance(CountPercentageType);
                CountPercentageType.GetField("count").SetValue(entry, counts[i]);
                CountPercentageType.GetField("percentage").SetValue(entry, 1f);
                list.Add(entry);
            }
            _spawner.Set(lists[i], list);
        }
    }

    /// <summary>
    /// An equipment changer (SwitchEquipment) for one device; held, its decompose spawner drops
    /// "DecomposeDrop" (small money).
    /// </summary>
    private static GameObject Changer(string _name, Transform _parent, EquipmentType _type, int _code)
    {
        GameObject changer = Spot(_name, _parent, 0f, new Vector2(0.8f, 0.6f));
        Sound(changer);
        changer.AddComponent<DOTweenVisualManager>();
        GameObject spawner = Object("DecomposeSpawner", changer.transform);
        spawner.AddComponent<AddressableEquipmentDecomposeSpawner>().Set("spawnAssets", new List<SpawnAsset>
        {
            new SpawnAsset { asset = new AssetReference("DecomposeDrop"), percentage = 1f },
        });
        // The spawner stays an inactive holder: an object never active gets no OnDestroy, so the
        // drop it spawned outlives the changer.
        InteractorType interactor = _type == EquipmentType.WeaponDevice ? InteractorType.Weapon
            : _type == EquipmentType.UpwardDevice ? InteractorType.Upward
            : _type == EquipmentType.DashDevice ? InteractorType.Dash : InteractorType.Shield;
        changer.AddComponent<SwitchEquipment>()
            .Set("interactorType", interactor)
            .Set("spriteRenderers", SpotSprites(changer))
            .Set("equipmentType", _type)
            .Set("equipmentCode", _code)
            .Set("weaponGrade", new WeaponGrade { grade = 0, minGrade = 0, maxGrade = 3 })
            .Set("spawner", spawner);
        changer.SetActive(true);
        return changer;
    }

    /// <summary>What a decomposed changer leaves: a spawner that drops two small money pick-ups when it starts.</summary>
    private static GameObject DecomposeDrop()
    {
        GameObject drop = Object("DecomposeDrop");
        ConsumableLists(drop.AddComponent<ConsumableSpawner>(), 0, 0, 2);
        drop.SetActive(true);
        return drop;
    }

    /// <summary>
    /// The pool prefab of a consumable pick-up key (null for other keys): a floating body with
    /// drag (ReturnObject) and its trigger child (ConsumableItemObject) that heals, shields or
    /// pays on the player's touch. Call with the prefab scene active.
    /// </summary>
    public static GameObject ConsumablePrefab(string _key)
    {
        string type;
        float value;
        switch (_key)
        {
            case "HealthPotion": type = "HealthPotion"; value = 30f; break;
            case "BarrierPotion": type = "BarrierPotion"; value = 30f; break;
            case "SmallMoney": type = "Money"; value = 10f; break;
            case "MiddleMoney": type = "Money"; value = 50f; break;
            case "BigMoney": type = "Money"; value = 100f; break;
            default: return null;
        }
        GameObject root = Object(_key, null, "ConsumableItem");
        Rigidbody2D body = root.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.drag = 4f;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        ReturnObject returnObject = root.AddComponent<ReturnObject>().Set("poolingObject", root);
        GameObject pickup = Object("Pickup", root.transform, "ConsumableItem");
        pickup.AddComponent<CircleCollider2D>().isTrigger = true;
        pickup.GetComponent<CircleCollider2D>().radius = 0.3f;
        ConsumableItemObject item = pickup.AddComponent<ConsumableItemObject>()
            .Set("healAudio", Sound(Object("HealSound", pickup.transform)))
            .Set("barrierAudio", Sound(Object("BarrierSound", pickup.transform)))
            .Set("moneyAudio", Sound(Object("MoneySound", pickup.transform)))
            .Set("returnObject", returnObject)
            .Set("value", value);
        SetEnum(item, "itemType", type);
        ActivateAll(root.transform);
        // Kept inactive, so a pooled copy wakes when first handed out (the player is found then).
        root.SetActive(false);
        return root;
    }

    /// <summary>An unlock reward of a kind ("Frame", "Skill", "Equipment", "Status") and index.</summary>
    private static T UnlockReward<T>(string _name, Transform _parent, string _kind, int _index) where T : MonoBehaviour
    {
        GameObject reward = Spot(_name, _parent, 0f, new Vector2(0.6f, 0.8f));
        T unlock = reward.AddComponent<T>();
        SetEnum(unlock, "unlockType", _kind);
        unlock.Set("typeIndex", _index);
        if (unlock is InteractorUnlockItemObject)
            unlock.Set("spriteRenderers", SpotSprites(reward));
        reward.SetActive(true);
        return unlock;
    }

    // ------------------------------------------------------------------ lobby

    /// <summary>
    /// The lobby's part of the items under its root: the StartEquipmentSpawners (rifle, shotgun,
    /// sniper, dash, shield: each spawns its changer once unlocked in the save file), an upward
    /// changer, an item, a consumable spawner (a health potion and money), the unlock reward
    /// (frame 1), the shop NPC and the collection terminal. Runs before the lobby wakes.
    /// </summary>
    public static void LobbyItems(Transform _lobby)
    {
        StartSpawner(_lobby, UnlockEquipment.Rifle, LobbyRifleX);
        StartSpawner(_lobby, UnlockEquipment.Dash, LobbyDashSpawnX);
        StartSpawner(_lobby, UnlockEquipment.Shield, LobbyShieldSpawnX);
        StartSpawner(_lobby, UnlockEquipment.Shutgun, LobbyShutgunX);
        StartSpawner(_lobby, UnlockEquipment.Sniper, LobbySniperX);

        GameObject changer = Changer("UpwardChanger", _lobby, EquipmentType.UpwardDevice, 2);
        changer.transform.position = new Vector3(LobbyChangerX, 0.3f, 0f);
        GameObject item = ItemPickup("Item", _lobby, 0, PlusHpItem());
        item.transform.position = new Vector3(LobbyItemX, 0.3f, 0f);
        UnlockReward<InteractorUnlockItemObject>("UnlockReward", _lobby, "Frame", 1).transform.position = new Vector3(LobbyUnlockX, 0.4f, 0f);

        GameObject pickups = Object("Pickups", _lobby);
        pickups.transform.position = new Vector3(LobbyPickupX, 0.4f, 0f);
        ConsumableLists(pickups.AddComponent<ConsumableSpawner>(), 1, 0, 0, 1);
        pickups.SetActive(true);

        ShopNpc(_lobby, LobbyShopX, LobbyShopGoods);
        CollectionTerminal(_lobby);
    }

    private static void StartSpawner(Transform _lobby, UnlockEquipment _equipment, float _x)
    {
        GameObject spawner = Object("StartEquipment" + _equipment, _lobby);
        GameObject point = Object("SpawnPoint", spawner.transform);
        point.transform.position = new Vector3(_x, 0.3f, 0f);
        point.SetActive(true);
        spawner.AddComponent<StartEquipmentSpawner>()
            .Set("unlockEquipment", _equipment)
            .Set("spawnPoint", point.transform);
        spawner.SetActive(true);
    }

    /// <summary>A shop NPC at x with its goods (indexes into ShopGoods), restock price and the gold stands it restocks.</summary>
    private static AddressableGoldNPCSpawner ShopNpc(Transform _parent, float _x, int[] _goods, AddressableGoldSpawner[] _stands = null)
    {
        GameObject npc = Spot("ShopNpc", _parent, _x, new Vector2(0.6f, 1f));
        var goods = new List<GoldNPCSpawnAsset>();
        foreach (int i in _goods)
        {
            goods.Add(new GoldNPCSpawnAsset
            {
                asset = new AssetReference(ShopGoods[i].key),
                assetIndex = i,
                isMultiplyStage = ShopGoods[i].multiply,
                gold = ShopGoods[i].gold,
                percentage = 1f / _goods.Length,
            });
        }
        AddressableGoldNPCSpawner spawner = npc.AddComponent<AddressableGoldNPCSpawner>()
            .Set("spriteRenderers", SpotSprites(npc))
            .Set("goldSpawnAssets", goods)
            .Set("tempGoldSpawnAssets", new List<GoldNPCSpawnAsset>())
            .Set("respawnGold", 100)
            .Set("respawnPlusGold", 50)
            .Set("spawners", _stands ?? new AddressableGoldSpawner[0]);
        npc.SetActive(true);
        return spawner;
    }

    // ------------------------------------------------------------------ collection

    /// <summary>
    /// The lobby's collection terminal: a canvas "CollectionTerminal" with the "Open" button, and
    /// the collection UI ("CollectionUI", inactive until first opened, so it reads the collection
    /// file as it is then) with CollectionUnlock and CollectionUIPage on its root.
    /// </summary>
    private static void CollectionTerminal(Transform _lobby)
    {
        GameObject terminal = Ui("CollectionTerminal", _lobby);
        terminal.AddComponent<Canvas>();
        GameObject collection = CollectionUi(terminal.transform);
        CollectionUIPage page = collection.GetComponent<CollectionUIPage>();
        Clickable("Open", terminal.transform, () =>
        {
            collection.SetActive(true);
            page.Btn_OnOffUI(true);
        });
        terminal.SetActive(true);
    }

    /// <summary>
    /// The collection UI. Each slot sits seven levels under the panel carrying
    /// CollectionMoreInfoPanel: Panel/Body/Panels/&lt;kind&gt;/&lt;group&gt;/Viewport/Grid/Slot; a slot's
    /// child 0 holds its Icon, Name/Text and Glow. Clicking a slot views it (AnimStop, info panel).
    /// </summary>
    private static GameObject CollectionUi(Transform _parent)
    {
        GameObject root = Ui("CollectionUI", _parent);
        CollectionUnlock unlock = root.AddComponent<CollectionUnlock>();
        CollectionUIPage page = root.AddComponent<CollectionUIPage>();
        GameObject panel = Ui("Panel", root.transform);
        CollectionMoreInfoPanel moreInfo = panel.AddComponent<CollectionMoreInfoPanel>();
        Transform panels = Ui("Panels", Ui("Body", panel.transform, true).transform, true).transform;

        string[] kinds = { "Equipment", "Weapon", "Item", "Character", "Monster", "Documents" };
        int[][] groups =
        {
            new[] { 6, 2, 2, 2, 4 },        // frame, symbol (skill), shield, dash, jump (upward)
            new[] { 1, 1, 2, 7, 4, 1, 1 },  // the weapon groups in their display order
            new[] { 4, 3 },                 // common items, theses (status)
            new[] { 2 },                    // NPCs
            new[] { 2, 2 },                 // monsters, bosses
            new[] { 1, 1, 1 },              // records
        };
        var kindPanels = new Transform[kinds.Length];
        var groupPanels = new GameObject[kinds.Length][];
        for (int k = 0; k < kinds.Length; k++)
        {
            kindPanels[k] = Ui(kinds[k], panels, true).transform;
            groupPanels[k] = new GameObject[groups[k].Length];
            for (int g = 0; g < groups[k].Length; g++)
            {
                groupPanels[k][g] = Ui("Group" + g, kindPanels[k]);
                Transform grid = Ui("Grid", Ui("Viewport", groupPanels[k][g].transform, true).transform, true).transform;
                for (int s = 0; s < groups[k][g]; s++)
                    CollectionSlotUi("Slot" + s, grid);
            }
        }

        // The tabs: six titles (plus the two key hints the page's count leaves out), each kind's sub tabs.
        Transform titles = Ui("Titles", panel.transform, true).transform;
        var titleUnderbars = new GameObject[kinds.Length];
        for (int k = 0; k < kinds.Length; k++)
        {
            int index = k;
            titleUnderbars[k] = Ui("Underbar", Clickable(kinds[k], titles, () => page.Btn_Title(index)).transform);
        }
        Ui("Q", titles, true);
        Ui("E", titles, true);
        var subTitles = new GameObject[kinds.Length];
        var underbars = new GameObject[kinds.Length][];
        Action<int>[] subTabs =
        {
            page.Btn_EquipmentSubTitle, page.Btn_WeaponSubTitle, page.Btn_ItemSubTitle, null, page.Btn_MonsterSubTitle,
            page.Btn_DocumentsSubTitle,
        };
        for (int k = 0; k < kinds.Length; k++)
        {
            subTitles[k] = Ui(kinds[k] + "SubTitle", panel.transform);
            underbars[k] = new GameObject[groups[k].Length];
            for (int g = 0; g < groups[k].Length; g++)
            {
                int kind = k, group = g;
                underbars[k][g] = Ui("Underbar", Clickable("Tab" + g, subTitles[k].transform, () =>
                {
                    if (subTabs[kind] != null)
                        subTabs[kind](group);
                }).transform);
            }
        }

        GameObject infoPanel = Ui("InfoPanel", panel.transform);
        moreInfo.Set("panel", infoPanel)
            .Set("titleText", ItemText("Title", infoPanel.transform))
            .Set("contentText", ItemText("Content", infoPanel.transform));
        Clickable("Close", infoPanel.transform, () => moreInfo.OnOffUI(false));
        Clickable("Close", panel.transform, () => page.Btn_OnOffUI(false));

        unlock.Set("imagePanel_Equipment", kindPanels[0])
            .Set("imagePanel_Weapon", kindPanels[1])
            .Set("imagePanel_Item", kindPanels[2])
            .Set("imagePanel_Character", kindPanels[3])
            .Set("imagePanel_Monster", kindPanels[4])
            .Set("imagePanel_Documents", kindPanels[5]);
        page.Set("title", titles.gameObject)
            .Set("subTitles", subTitles)
            .Set("equipmentSubTitle", subTitles[0])
            .Set("weaponSubTitle", subTitles[1])
            .Set("itemSubTitle", subTitles[2])
            .Set("monsterSubTitle", subTitles[4])
            .Set("documentsSubTitle", subTitles[5])
            .Set("imagePanel_Equipment", groupPanels[0])
            .Set("imagePanel_Weapon", groupPanels[1])
            .Set("imagePanel_Item", groupPanels[2])
            .Set("imagePanel_Character", groupPanels[3])
            .Set("imagePanel_Monster", groupPanels[4])
            .Set("imagePanel_Documents", groupPanels[5])
            .Set("collectionUnlock", unlock)
            .Set("titleUnderbar", titleUnderbars)
            .Set("equipmentUnderbar", underbars[0])
            .Set("weaponUnderbar", underbars[1])
            .Set("itemUnderbar", underbars[2])
            .Set("monsterUnderbar", underbars[4])
            .Set("documentsUnderbar", underbars[5]);
        return root;
    }

    private static void CollectionSlotUi(string _name, Transform _grid)
    {
        GameObject slot = Ui(_name, _grid, true);
        CollectionSlot collectionSlot = slot.AddComponent<CollectionSlot>();
        Transform inner = Ui("Inner", slot.transform, true).transform;
        Picture("Icon", inner);
        ItemText("Text", Ui("Name", inner, true).transform);
        Picture("Glow", inner).color = new Color(1f, 1f, 1f, 0f);
        slot.AddComponent<Button>().onClick.AddListener(() =>
        {
            collectionSlot.AnimStop();
            collectionSlot.OnOffInfoPanel(true);
        });
    }
}
