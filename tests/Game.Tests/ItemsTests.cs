/*
 * Drives the lobby scene through World's helpers to check the item jobs end to end, then calls the
 * managers directly to check the rules under those jobs. Each fact loads the lobby first. It may
 * pass a save callback that writes the save file before the load. The asserts read shared state
 * from three singletons: GameManager's save lookups, EquipmentManager's ability and devices, and
 * DropTableManager's itemDic. Job facts act through keys, walking and clicks, and check scene
 * paths and text. Rule facts register item stacks with Hold and read the ability fields those
 * stacks change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using Xunit;

/// <summary>
/// The inventory, the equipment changer, the item on the ground, the pick-ups, the shop,
/// the unlock reward and the collection in the lobby, loaded with the gameplay scene as the game
/// loads them; then the rules those jobs rest on.
/// </summary>
public class ItemsTests : World
{
    /// <summary>
    /// Path of the collection UI under its terminal; the tests prefix "Lobby/" to reach it in the
    /// scene.
    /// </summary>
    private const string Collection = "CollectionTerminal/CollectionUI";
    /// <summary>
    /// Root whose Equipment and Item children each hold a Group0 grid; the collection fact builds
    /// its slot paths from it.
    /// </summary>
    private const string Slots = Collection + "/Panel/Body/Panels";

    /// <summary>
    /// Script.Find can return null or throw ArgumentException for a missing path, and both count as
    /// absent here. Asserts on removed objects, such as a picked-up item or a decomposed changer,
    /// therefore hold either way.
    /// </summary>
    private static bool Exists(string _path)
    {
        try
        {
            return Script.Find(_path) != null;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Shorthand for the singleton whose save reads and writes most asserts here check.
    /// </summary>
    private static GameManager Game => GameManager.Instance;

    // ------------------------------------------------------------------ jobs

    [Fact]
    public void TheEquipmentKeyOpensTheInventoryThePageKeysAndArrowsTurnItsPagesAndItCloses()
    {
        LoadLobby();
        InventoryUiPage inventory = Script.Find("UI/Inventory").GetComponent<InventoryUiPage>();

        // The first Tab opens the inventory on the Items page and turns off the Player action map;
        // the last Tab in this fact closes it and turns the map back on.
        Press("Tab", 2, 3);
        Assert.True(Flow.Active("UI/Inventory/Panel"));
        Assert.False(InputManager.Instance.GetInput.Player.enabled);
        Assert.True(Flow.Active("UI/Inventory/Panel/Pages/Items"));

        // E turns one page forward (0 to 1, Status). Q turns back and wraps, so two presses from 1
        // go 1 to 0 to 2.
        Press("E", 2, 3);
        Assert.Equal(1, inventory.inventoryPage);
        Assert.True(Flow.Active("UI/Inventory/Panel/Pages/Status"));
        Assert.False(Flow.Active("UI/Inventory/Panel/Pages/Items"));
        Press("Q", 2, 3);
        Press("Q", 2, 3);
        Assert.Equal(2, inventory.inventoryPage);
        Assert.True(Flow.Active("UI/Inventory/Panel/Pages/Equipment"));
        // The arrows wrap both ways over the three pages: Right goes from 2 to 0 and Left from 0
        // to 2.
        Flow.Do("click UI/Inventory/Panel/Right");
        Assert.Equal(0, inventory.inventoryPage);
        Flow.Do("click UI/Inventory/Panel/Left");
        Assert.Equal(2, inventory.inventoryPage);
        // The current tab's title is drawn opaque white; Tab2 is the Equipment tab reached above.
        Assert.Equal(new Color(1f, 1f, 1f, 1f), Script.Find("UI/Inventory/Panel/Tabs/Tab2/Title").GetComponent<TMP_Text>().color);

        Press("Tab", 2, 3);
        Assert.False(Flow.Active("UI/Inventory/Panel"));
        Assert.True(InputManager.Instance.GetInput.Player.enabled);
    }

    [Fact]
    public void InteractingWithTheChangerSwapsTheDeviceShowsItInTheInventoryAndMarksTheCollection()
    {
        // The callback writes the dash as unlocked before the scene loads, so the lobby starts
        // with a dash changer and no weapon or shield changer.
        LoadLobby(_save: () => Game.SaveEquipmentXMLFile(UnlockEquipment.Dash, true));
        // Upward entry 2 starts locked, so the swap is what must set both its unlock and confirm
        // flags.
        Assert.False(Game.GetUnlockCollectionXML(global::Collection.Upward, 2));
        // The unlocked dash's StartEquipmentSpawner put its changer out (one that does not decompose).
        SwitchEquipment dashChanger = Script.Find("Lobby/DashChanger(Clone)").GetComponent<SwitchEquipment>();
        Assert.Equal(Layouts.LobbyDashSpawnX, dashChanger.transform.position.x, 3);
        Assert.False(dashChanger.GetDecompose);
        Assert.False(Exists("Lobby/WeaponChanger(Clone)"));
        Assert.False(Exists("Lobby/ShieldChanger(Clone)"));

        WalkTo(Layouts.LobbyChangerX);
        // Standing at the changer shows its info panel, titled with the index of the device it
        // holds.
        Assert.Equal("2", Flow.Text("UI/DropItemInfo/Panel/Title"));
        Press("E", 2, 3);
        Frames(5);

        // After the swap the player's upward device is index 2 (Fly). The changer now holds index
        // 0, the device taken off, and its info title changes from "2" to "0".
        Assert.Equal(2, EquipmentManager.Instance.GetEquipmentIndex(EquipmentType.UpwardDevice));
        Assert.Equal(UpwardType.Fly, EquipmentManager.Instance.UpwardDevice.upwardType);
        Assert.True(Game.GetUnlockCollectionXML(global::Collection.Upward, 2));
        Assert.True(Game.GetConfirmCollectionXML(global::Collection.Upward, 2));
        // The changer now holds the device left behind, and the inventory's jump slot shows the new one.
        Assert.Equal(0, Script.Find("Lobby/UpwardChanger").GetComponent<SwitchEquipment>().GetInteractorIndex);
        Assert.Equal("0", Flow.Text("UI/DropItemInfo/Panel/Title"));
        // Tab opens the inventory, and two E presses reach the Equipment page (0 to 1 to 2).
        // Selecting Slot1 shows the jump device's localized name table and its index "2".
        Press("Tab", 2, 3);
        Press("E", 2, 3);
        Press("E", 2, 3);
        Flow.Do("click UI/Inventory/Panel/Pages/Equipment/Slot1");
        Assert.True(Flow.Active("UI/Inventory/Panel/Pages/Equipment/Slot1/Item"));
        Assert.Equal("Equipment_JumpName", Script.Find("UI/Inventory/Panel/Pages/Equipment/Title").GetComponent<LocalizeStringEvent>().StringReference.TableReference);
        Assert.Equal("2", Flow.Text("UI/Inventory/Panel/Pages/Equipment/Title"));
    }

    [Fact]
    public void HoldingInteractionOnTheChangerDecomposesIt()
    {
        LoadLobby();
        WalkTo(Layouts.LobbyChangerX);
        // The press swaps (the changer then holds the old device); held for a second, it decomposes.
        Key("E", true);
        Frames(30);
        Assert.Equal(2, EquipmentManager.Instance.GetEquipmentIndex(EquipmentType.UpwardDevice));
        Frames(45);
        Key("E", false);
        Frames(10);

        // The changer is gone and its decompose spawner's drop lies in its place.
        Assert.False(Exists("Lobby/UpwardChanger"));
        Assert.True(Exists("Lobby/DecomposeDrop(Clone)"));
        // Decomposing consumes only the changer; the device equipped by the swap stays.
        Assert.Equal(2, EquipmentManager.Instance.GetEquipmentIndex(EquipmentType.UpwardDevice));
    }

    [Fact]
    public void InteractingWithTheItemRegistersItAppliesItsAbilityAndMarksTheCollection()
    {
        LoadLobby();
        // Max health is 100 before the pick-up, so any change below comes from the item.
        Assert.Equal("100 / 100", Flow.Text("UI/HUD/Status/HpText"));

        WalkTo(Layouts.LobbyItemX);
        // The ground item's info panel shows its item code, 0.
        Assert.Equal("0", Flow.Text("UI/DropItemInfo/Panel/Title"));
        Press("E", 2, 3);
        Frames(5);

        // The pick-up registers code 0 in itemDic with count 1 and removes the ground object.
        Assert.True(DropTableManager.Instance.itemDic.ContainsKey(0));
        Assert.Equal(1, DropTableManager.Instance.itemDic[0].m_count);
        Assert.False(Exists("Lobby/Item"));
        // Its ability adds 20 to armor plusHP, so max health is 100 + 20 = 120. Current health
        // rises with it, and the HUD reads "120 / 120".
        Assert.Equal(20f, EquipmentManager.Instance.Ability.Armor.plusHP);
        Assert.Equal(120f, player.MaxHealth);
        Assert.Equal("120 / 120", Flow.Text("UI/HUD/Status/HpText"));
        Assert.Equal("1", Flow.Text("UI/Inventory/Panel/Pages/Items/Slots/Slot0/Count/Number"));
        Assert.True(Game.GetUnlockCollectionXML(global::Collection.Item, 0));
        Assert.True(Game.GetConfirmCollectionXML(global::Collection.Item, 0));
        // The pick-up ends: the player can act again.
        Frames(60);
        Assert.True(player.GetComponent<Interactor>().isInteract);
    }

    [Fact]
    public void WalkingOverTheMoneyAndHealthPickupsRaisesTheShownGoldAndTheHealthBar()
    {
        LoadLobby();
        // Only a drop below 100 is checked, so the fact holds whatever the hit's final damage is.
        player.HitDetection(40f);
        float hurt = player.Health;
        Assert.True(hurt < 100f);
        Assert.Equal(0, player.Gold);

        WalkTo(Layouts.LobbyPickupX - 0.5f);
        // After the walk, 60 frames pass for the pick-ups to act. Gold then reads 100 and health
        // reads hurt + 30: a player left at 60 would show "90 / 100". No ConsumableItemObject
        // remains.
        Frames(60);

        Assert.Equal(100, player.Gold);
        Assert.Equal("100", Flow.Text("UI/HUD/Money/MoneyPanel/MoneyText"));
        Assert.Equal(hurt + 30f, player.Health);
        Assert.Equal((hurt + 30f) + " / 100", Flow.Text("UI/HUD/Status/HpText"));
        Assert.Empty(Host.All<ConsumableItemObject>());
    }

    [Fact]
    public void TheShopNpcSellsForTheShownGoldSpawnsTheGoodAndRefusesWhatTheGoldCannotPay()
    {
        // Writes shop progress 1 into the save before the load.
        LoadLobby(_save: () => Game.SaveAIXMLFile(AIType.Shop, 1));
        // Collects 100 gold first, so one good (50) is affordable and another (500) is not.
        WalkTo(Layouts.LobbyPickupX - 0.5f);
        Frames(60);
        Assert.Equal(100, player.Gold);

        WalkTo(Layouts.LobbyShopX);
        Press("E", 2, 3);
        Frames(20);
        Assert.True(Flow.Active("UI/Talk/Panel/Buttons/Shop"));
        Flow.Do("click UI/Talk/Panel/Buttons/Shop");
        Assert.True(Flow.Active("UI/Shop/Panel"));
        // Slots are found by their price text instead of a fixed index.
        int cheap = Slot(50), dear = Slot(500);
        Assert.Equal("50", Flow.Text("UI/Shop/Panel/Slot" + cheap + "/Price"));

        // The 500 good costs more than the 100 held, so gold, the dash lock and the slot's
        // sold-out state all stay as they were.
        Flow.Do("click UI/Shop/Panel/Slot" + dear);
        Frames(5);
        Assert.Equal(100, player.Gold);
        Assert.False(Game.LoadEquipmentXMLFile(UnlockEquipment.Dash));
        Assert.False(Script.Find("UI/Shop/Panel/Slot" + dear).GetComponent<ShopUISlotAnim>().isSoldOut);

        // The 50 good leaves 100 - 50 = 50 gold, shown on the HUD, and marks its slot sold out.
        Flow.Do("click UI/Shop/Panel/Slot" + cheap);
        Frames(5);
        Assert.Equal(50, player.Gold);
        Assert.Equal("50", Flow.Text("UI/HUD/Money/MoneyPanel/MoneyText"));
        Assert.True(Script.Find("UI/Shop/Panel/Slot" + cheap).GetComponent<ShopUISlotAnim>().isSoldOut);
        // The good (the first status unlock) was spawned and unlocked itself.
        Assert.True(Game.LoadStatusXMLFile(0));
        Assert.True(Flow.Active("UI/UnlockItem/Mask"));

        Flow.Do("click UI/Shop/Panel/Close");
        // Closing the shop gives the Player action map back.
        Assert.True(InputManager.Instance.GetInput.Player.enabled);
    }

    /// <summary>The shop slot showing the good of this price.</summary>
    private static int Slot(int _price)
    {
        // Checks the three shop slots in order and throws when no slot shows the price, so a
        // missing good fails the fact.
        for (int i = 0; i < 3; i++)
        {
            if (Flow.Text("UI/Shop/Panel/Slot" + i + "/Price") == _price.ToString())
                return i;
        }
        throw new InvalidOperationException("no good at " + _price);
    }

    [Fact]
    public void TheUnlockRewardShowsTheBannerAndWritesTheSaveFilesUnlockFlag()
    {
        LoadLobby();
        Assert.False(Game.LoadFrameXMLFile(1));
        Assert.False(Flow.Active("UI/UnlockItem/Mask"));

        WalkTo(Layouts.LobbyUnlockX);
        // One press unlocks at once: the banner, the frame's save flag and its collection flag are
        // all set without stepping frames.
        Press("E", 2, 3);

        Assert.True(Flow.Active("UI/UnlockItem/Mask"));
        Assert.Equal("Frame_Title", Script.Find("UI/UnlockItem/Mask/Title").GetComponent<LocalizeStringEvent>().StringReference.TableReference);
        Assert.True(Game.LoadFrameXMLFile(1));
        Assert.True(Game.GetUnlockCollectionXML(global::Collection.Frame, 1));
        // The reward object is gone after 20 frames, and the banner stays until about 350 frames
        // in all.
        Frames(20);
        Assert.False(Exists("Lobby/UnlockReward"));
        Frames(330);
        Assert.False(Flow.Active("UI/UnlockItem/Mask"));
    }

    [Fact]
    public void TheCollectionShowsTheEntriesUnlockedSoFarAndViewingOneClearsItsConfirmFlag()
    {
        LoadLobby();
        // Unlocks frame 1 and item 0 first, so each collection tab has exactly one entry to show
        // as unlocked.
        WalkTo(Layouts.LobbyUnlockX);
        Press("E", 2, 3);
        WalkTo(Layouts.LobbyItemX);
        Press("E", 2, 3);
        Frames(60);

        Flow.Do("click Lobby/CollectionTerminal/Open");
        string frames = "Lobby/" + Slots + "/Equipment/Group0/Viewport/Grid/";
        Assert.True(Flow.Active("Lobby/" + Collection + "/Panel"));
        // Unlocked slots show a white icon and a name, and locked slots a black icon; the slot's
        // unlock field agrees.
        Assert.Equal(Color.white, Script.Find(frames + "Slot1/Inner/Icon").GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal("1", Flow.Text(frames + "Slot1/Inner/Name/Text"));
        Assert.Equal(Color.black, Script.Find(frames + "Slot2/Inner/Icon").GetComponent<UnityEngine.UI.Image>().color);
        Assert.True(Script.Find(frames + "Slot1").GetComponent<CollectionSlot>().unlock);

        // Switching to the Item tab makes its grid active.
        Flow.Do("click Lobby/" + Collection + "/Panel/Titles/Item");
        string items = "Lobby/" + Slots + "/Item/Group0/Viewport/Grid/";
        Assert.True(Flow.Active(items + "Slot0"));
        Assert.Equal(Color.white, Script.Find(items + "Slot0/Inner/Icon").GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.black, Script.Find(items + "Slot1/Inner/Icon").GetComponent<UnityEngine.UI.Image>().color);

        // Unlocking sets the confirm flag, and viewing the slot clears it for that entry only;
        // frame 1's flag stays set.
        Assert.True(Game.GetConfirmCollectionXML(global::Collection.Item, 0));
        Flow.Do("click " + items + "Slot0");
        Assert.False(Game.GetConfirmCollectionXML(global::Collection.Item, 0));
        Assert.True(Game.GetConfirmCollectionXML(global::Collection.Frame, 1));
    }

    // ------------------------------------------------------------------ rules

    /// <summary>Adds an item stack to the inventory as ItemRegistration does.</summary>
    private static ItemObject Hold(int _code, int _count, params Item[] _items)
    {
        // The template caps the stack at three; AddCount returns false past that.
        var template = new ItemObject { itemCode = _code, limitCount = 3, items = _items };
        var held = new ItemObject();
        // The empty object is registered under the code first, then filled from the template and
        // counted up. AddCount applies a passive item's effect, which is why the ability reads
        // change right after Hold.
        DropTableManager.Instance.itemDic.Add(_code, held);
        held.DeepCopy(template);
        // Each AddCount adds one to the count; _count 0 leaves a registered stack with no count.
        for (int i = 0; i < _count; i++)
            held.AddCount();
        return held;
    }

    [Fact]
    public void AnItemActsOnItsActivationAndDeactivationFlagsWithinItsLimitAndHoldTimers()
    {
        LoadLobby();
        ArmorAbility armor = EquipmentManager.Instance.Ability.Armor;
        // +10 health on each dash, at most once per 3 s, for 2 s; +5 defense while dashing.
        Hold(10, 1, new Item
        {
            activate = Activate.Active_Dash, affect = ItemAffect.PlusHP, floatValue = new[] { 10f }, duplicatePerCount = 2,
            itemLimitTime = ItemLimitTime.Private, limitTime = 3f, itemHoldTime = ItemHoldTime.Private, holdTime = 2f,
        });
        // Item 11 adds 5 defense when a dash starts and takes it back when the dash ends.
        Hold(11, 1, new Item
        {
            activate = Activate.Active_Dash, deactivate = Deactivate.Deactive_Dash, affect = ItemAffect.Defense,
            floatValue = new[] { 5f }, duplicatePerCount = 1,
        });
        // Three passive items at +1 each give plusHP 3. A fourth AddCount hits the limit of 3,
        // returns false and changes nothing.
        Hold(12, 3, new Item { activate = Activate.Passive, affect = ItemAffect.PlusHP, floatValue = new[] { 1f }, duplicatePerCount = 1 });
        Assert.Equal(3f, armor.plusHP);
        Assert.False(DropTableManager.Instance.itemDic[12].AddCount());
        Assert.Equal(3f, armor.plusHP);

        // The dash fires both items: item 10 gives 3 + 10 = 13 and item 11 gives 5 defense.
        // Releasing and waiting 30 frames ends the dash and removes the defense.
        Key("LeftShift", true);
        Frames(2);
        Assert.Equal(13f, armor.plusHP);
        Assert.Equal(5f, armor.defense);
        Key("LeftShift", false);
        Frames(30);
        Assert.Equal(0f, armor.defense);

        // The dash is ready again after its second; the limit timer still refuses the effect.
        Frames(45);
        Press("LeftShift", 2, 3);
        Assert.Equal(13f, armor.plusHP);
        // The hold timer runs out at 2 s and takes the effect back; after 3 s a dash gives it again.
        Frames(60);
        Assert.Equal(3f, armor.plusHP);
        Frames(60);
        Press("LeftShift", 2, 3);
        Assert.Equal(13f, armor.plusHP);
    }

    [Fact]
    public void APassiveItemAppliesItsAffectToTheAbilityPerItemHeldAndTakesItBack()
    {
        LoadLobby();
        ItemAbility ability = EquipmentManager.Instance.Ability;
        // Each affect is paired with a reader of the field it changes. The MoveSpeed reader sums
        // two fields, both of which the affect raises.
        var kinds = new (ItemAffect affect, Func<float> read)[]
        {
            (ItemAffect.PlusHP, () => ability.Armor.plusHP),
            (ItemAffect.Defense, () => ability.Armor.defense),
            (ItemAffect.MoveSpeed, () => ability.Move.base_MoveSpeed + ability.Move.base_MaxSpeed),
            (ItemAffect.UpwardCount, () => ability.Upward.maxUpwardCount),
            (ItemAffect.DashCount, () => ability.Dash.maxDashCount),
            (ItemAffect.ShieldCount, () => ability.Shield.maxShieldCount),
        };
        // Two items at 2 each give 2 × 2 = 4. MoveSpeed adds 4 to each of its two fields, so its
        // reader gains 8.
        float[] expected = { 4f, 4f, 8f, 4f, 4f, 4f };
        for (int i = 0; i < kinds.Length; i++)
        {
            float before = kinds[i].read();
            ItemObject held = Hold(20 + i, 2, new Item { activate = Activate.Passive, affect = kinds[i].affect, floatValue = new[] { 2f }, duplicatePerCount = 1 });
            Assert.Equal(before + expected[i], kinds[i].read());
            // Removing both counts takes the effect back to the value before, and removes the code
            // from itemDic.
            held.RemoveCount(2);
            Assert.Equal(before, kinds[i].read());
            Assert.False(DropTableManager.Instance.itemDic.ContainsKey(20 + i));
        }
    }

    [Fact]
    public void ShopPricesMarkedByStageAreMultipliedByTheSceneLevel()
    {
        LoadLobby(_save: () => Game.SaveAIXMLFile(AIType.Shop, 1));
        // SceneLevel is set after the load but before the shop opens, so the prices shown are
        // figured at level 3.
        Game.SceneLevel = 3;
        WalkTo(Layouts.LobbyShopX);
        Press("E", 2, 3);
        Frames(20);
        Flow.Do("click UI/Talk/Panel/Buttons/Shop");

        // The prices are sorted as strings, so "120" sorts before "50". The 50 and 500 seen at
        // level 1 are unchanged, and the third slot reads 120.
        var shown = Enumerable.Range(0, 3).Select(i => Flow.Text("UI/Shop/Panel/Slot" + i + "/Price")).OrderBy(p => p).ToArray();
        Assert.Equal(new[] { "120", "50", "500" }, shown);
    }

    [Fact]
    public void TheWeaponGradeDrawStaysWithinTheStagesChancesAndBoundsAndUniqueItemsComeOnce()
    {
        LoadLobby();
        DropTableManager drops = DropTableManager.Instance;
        var drawn = new HashSet<int>();
        // Three hundred draws make each allowed grade near certain to appear. The fact compares
        // whole sets, so a missing grade fails as surely as an extra one.
        for (int i = 0; i < 300; i++)
            drawn.Add(drops.GetWeaponGrade(0, 0, 3));
        // Stage 0 gives grade 3 no chance.
        Assert.Equal(new HashSet<int> { 0, 1, 2 }, drawn);
        drawn.Clear();
        for (int i = 0; i < 300; i++)
            drawn.Add(drops.GetWeaponGrade(7, 1, 2));
        // A level past the last stage uses the last one; the bounds trim the grades.
        Assert.Equal(new HashSet<int> { 1, 2 }, drawn);
        // Equal lower and upper bounds of 3 leave grade 3 as the only result.
        Assert.Equal(3, drops.GetWeaponGrade(1, 3, 3));

        // A unique item spawns once: the first ask for 5 is true and the next is false.
        // ChangeUniqueItemHashSet(5, true) makes it available again, and shop goods keyed by name
        // follow the same once-only rule.
        Assert.True(drops.IsSpawnUniqueItem(5));
        Assert.False(drops.IsSpawnUniqueItem(5));
        Assert.False(drops.IsSpawnUniqueItem(6));
        drops.ChangeUniqueItemHashSet(5, true);
        Assert.True(drops.IsSpawnUniqueItem(5));
        Assert.True(drops.IsShopUniqueItem("good"));
        Assert.False(drops.IsShopUniqueItem("good"));
    }
}
