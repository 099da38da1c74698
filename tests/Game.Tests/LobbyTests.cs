/*
 * Plays the lobby's objects by walking, key presses, button clicks and frame steps. It then checks
 * player stats, input action maps, animator parameters and the save through GameManager. Dialogue
 * facts work through UIManager.Instance.talkToNpc. Their helpers find the text, the touch panel
 * and the buttons by walking the box's child hierarchy, so those helpers depend on its layout.
 * Some asserts read private fields through Inspector.Get.
 */
using System;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The lobby's frame and skill choice, the facility NPC's dialogue and the shutter it
/// opens, the sign and the record, the door pair, the ridden platform, the jumping pad and the
/// sleep zone, reached by walking and the Interaction key in the lobby loaded as the game loads it.
/// </summary>
public class LobbyTests : World
{
    /// <summary>The Interaction key, pressed for one frame.</summary>
    private void Interact()
    {
        Press("E", 1, 3);
    }

    /// <summary>
    /// Invokes onClick directly, so the button fires even where Flow.Do, which checks visibility,
    /// would not. The frame after it lets the handler's results show.
    /// </summary>
    private static void Click(string _path)
    {
        Script.Find(_path).GetComponent<Button>().onClick.Invoke();
        Frames(1);
    }

    /// <summary>Frames for a dialogue line to type out (the box's textSpeed is 0.2 s).</summary>
    private const int Typed = 20;

    private static TalkToNpc Talk => UIManager.Instance.talkToNpc;

    /// <summary>
    /// Reads the first child of the box's first child; dialogue lines show there as
    /// "&lt;script&gt;_&lt;line&gt;".
    /// </summary>
    private static string TalkText => Talk.transform.GetChild(0).GetChild(0).GetComponent<TMP_Text>().text;

    /// <summary>Lets the typed line finish, then taps the panel for the next line (or the end).</summary>
    private static void NextLine()
    {
        // A tap comes only after the line has had Typed frames to finish typing, so each call
        // moves exactly one line on or ends the talk.
        Frames(Typed);
        TouchPanel().onClick.Invoke();
        Frames(1);
    }

    /// <summary>
    /// Scans the box's direct children for one with a Button whose name contains "Touch", and
    /// throws if none matches.
    /// </summary>
    private static Button TouchPanel()
    {
        Transform box = Talk.transform.GetChild(0);
        for (int i = 0; i < box.childCount; i++)
        {
            if (box.GetChild(i).TryGetComponent(out Button button) && box.GetChild(i).name.Contains("Touch"))
                return button;
        }
        throw new InvalidOperationException("no touch panel");
    }

    [Fact]
    public void ChoosingAFrameAtTheSelectorGivesThePlayerItsStatsAndTakesBackThePreviousFramesWeapons()
    {
        // The callback unlocks frame 4 before the load; frame 1 is chosen first, so its broom
        // (item 50) is held going in.
        LoadLobby(20, 1, () => GameManager.Instance.SaveFrameXMLFile(4, true));
        WalkTo(Layouts.LobbyFrameX, 0.25f);
        // Frame 1 first: it gives its broom, which the next frame takes back.
        ChooseFrame(1);
        Assert.True(Held(50));
        Interact();

        Assert.True(Flow.Active("Lobby/SelectUi/StartFrame/Panel"));
        Assert.False(InputManager.Instance.GetInput.Player.enabled);
        // Four Right clicks, 30 frames apart, turn the selector from slot 0 to slot 4.
        for (int i = 0; i < 4; i++)
        {
            Click("Lobby/SelectUi/StartFrame/Panel/Right");
            Frames(30);
        }
        Assert.True(Flow.Active("Lobby/SelectUi/StartFrame/Panel/Equip"));
        Click("Lobby/SelectUi/StartFrame/Panel/Equip");

        Assert.False(Flow.Active("Lobby/SelectUi/StartFrame/Panel"));
        Assert.True(InputManager.Instance.GetInput.Player.enabled);
        // Frame 4's stats replace the defaults, and health is refilled to the new maximum.
        Assert.Equal(150f, player.defaultHealth);
        Assert.Equal(0.3f, player.resistance);
        Assert.Equal(2f, player.defense);
        Assert.Equal(0.625f, player.damage);
        Assert.Equal(1.2f, player.moveSpeed);
        Assert.Equal(player.MaxHealth, player.Health);
        // Equipping frame 4 takes back frame 1's broom.
        Assert.False(Held(50));
        // The body animator's controller is entry 4 of the player's private animators array,
        // matching the frame index.
        Assert.Same(((RuntimeAnimatorController[])Inspector.Get(player, "animators"))[4],
            player.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController);

        // Reopened, the panel starts again at slot 0 with slot 0's picture.
        Frames(30);
        Interact();
        StartFrame panel = Script.Find("Lobby/SelectUi/StartFrame").GetComponent<StartFrame>();
        Assert.Equal(0, panel.currentSlotNum);
        Assert.Same(((EquipmentImage)Inspector.Get(panel, "itemImage")).image[0], ((Image)Inspector.Get(panel, "itemSlot")).sprite);
    }

    [Fact]
    public void TheStartsClickOnALockedFramesHiddenEquipDoesNothing()
    {
        LoadLobby(20);
        WalkTo(Layouts.LobbyFrameX, 0.25f);
        Interact();
        for (int i = 0; i < 4; i++)
        {
            Click("Lobby/SelectUi/StartFrame/Panel/Right");
            Frames(30);
        }
        // Without the save callback, frame 4 is locked and its Equip button is hidden. Flow.Do
        // then logs "Panel/Equip: hidden" instead of clicking, so health stays at the default 100
        // and the panel stays open.
        Assert.False(Flow.Active("Lobby/SelectUi/StartFrame/Panel/Equip"));

        Flow.Do("click Lobby/SelectUi/StartFrame/Panel/Equip");
        Assert.Equal(100f, player.defaultHealth);
        Assert.True(Flow.Active("Lobby/SelectUi/StartFrame/Panel"));
        Assert.Contains("Panel/Equip: hidden", Output.ToString());
    }

    [Fact]
    public void ChoosingASkillAtTheSelectorEquipsIt()
    {
        // The callback unlocks skill 0 before the load, so the selector opens on an equippable
        // skill.
        LoadLobby(20, 1, () => GameManager.Instance.SaveSkillXMLFile(0, true));
        // The player's fourth child holds the skill component.
        EquipmentSkill skill = player.transform.GetChild(3).GetComponent<EquipmentSkill>();
        ArmorAbility armor = EquipmentManager.Instance.Ability.Armor;
        float buff = armor.damagedBuff;
        WalkTo(Layouts.LobbySkillX, 0.25f);
        Interact();

        Assert.True(Flow.Active("Lobby/SelectUi/StartSkill/Panel"));
        Assert.True(Flow.Active("Lobby/SelectUi/StartSkill/Panel/Equip"));
        Click("Lobby/SelectUi/StartSkill/Panel/Equip");

        Assert.False(Flow.Active("Lobby/SelectUi/StartSkill/Panel"));
        Assert.Equal(0, skill.GetCurrentSkill);
        Frames(2);
        // The skill's +0.1 to damagedBuff shows two frames after equipping; the value is compared
        // to 4 decimals.
        Assert.Equal(buff + 0.1f, armor.damagedBuff, 4);
    }

    [Fact]
    public void TheNpcTalksSavesItsProgressAndItsSecondTalkOpensTheShutter()
    {
        LoadLobby(20, 0);
        // With progress 0 the NPC opens its first talk by itself within 70 frames.
        Frames(70);
        Assert.True(Talk.UIEnabled);
        Assert.Equal("0_0", TalkText);
        NextLine();
        // The tap starts the next line typing, so right after it the text is not yet the full
        // "0_1"; Typed frames later it is.
        Assert.NotEqual("0_1", TalkText);
        Frames(Typed);
        Assert.Equal("0_1", TalkText);
        // Ten more taps end the first script; the box closes and FacilityManagement progress is
        // saved as 1.
        for (int i = 1; i <= 10; i++)
            NextLine();
        Assert.False(Talk.UIEnabled);
        Assert.Equal(1, GameManager.Instance.LoadAIXMLFile(AIType.FacilityManagement));
        Frames(130);
        // The NPC's collection entry is unlocked only some time after the talk ends, hence the 130
        // frames.
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.NPC, (int)Researcher.Lobby));

        Animator wall = Script.Find("Lobby/ShutterWall").GetComponent<Animator>();
        Assert.False(wall.GetBool("IsOpen"));
        WalkTo(Layouts.LobbyNpcX, 0.25f);
        Interact();
        Assert.True(Talk.UIEnabled);
        // The second talk takes 23 taps. Its end saves progress 2, sets the shutter's IsOpen and
        // posts the "shutter" notification.
        for (int i = 0; i <= 22; i++)
            NextLine();
        Assert.False(Talk.UIEnabled);
        Frames(2);
        Assert.Equal(2, GameManager.Instance.LoadAIXMLFile(AIType.FacilityManagement));
        Assert.True(wall.GetBool("IsOpen"));
        Assert.True(Flow.Active("UI/Notification/Panel0"));
        Assert.Equal("shutter", Flow.Text("UI/Notification/Panel0/Text"));
    }

    [Fact]
    public void TheSignShowsItsTextAndTheRecordUnlocksItsDocument()
    {
        LoadLobby(20);
        WalkTo(Layouts.LobbySignX, 0.25f);
        Interact();
        Assert.True(Talk.UIEnabled);
        Frames(Typed);
        Assert.Equal("0_0", TalkText);
        NextLine();
        Assert.False(Talk.UIEnabled);

        WalkTo(Layouts.LobbyRecordX, 0.25f);
        Interact();
        Assert.True(UIManager.Instance.ingameDocuments.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Flow.Active("UI/Documents/Panel/Document0"));
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Record, 0));
        Assert.True(GameManager.Instance.GetConfirmCollectionXML(Collection.Record, 0));
    }

    [Fact]
    public void ADoorFadesTheHallAndPutsThePlayerAtItsPair()
    {
        LoadLobby(20);
        WalkTo(Layouts.LobbyDoorX, 0.25f);
        Interact();
        Image fade = Script.Find("Canvas/HallFade").GetComponent<Image>();
        Frames(8);
        Assert.True(GameManager.Instance.HallFadeIn);
        // Eight frames in, the fade is under way, so its alpha lies strictly between clear and
        // opaque.
        Assert.InRange(fade.color.a, 0.1f, 0.99f);
        Frames(60);
        // After the fade the player stands at the paired door, and the fade object is off again.
        Assert.Equal(Layouts.LobbyOtherDoorX, body.position.x, 1);
        Assert.False(fade.gameObject.activeSelf);
        Assert.False(GameManager.Instance.HallFadeIn);
    }

    [Fact]
    public void TheRiddenPlatformTakesTheKeysCarriesThePlayerUpAndQuitLeavesIt()
    {
        LoadLobby(20);
        WalkTo(Layouts.LobbyRideX, 0.25f);
        Interact();
        PlayerAction input = InputManager.Instance.GetInput;
        Transform car = Script.Find("Lobby/Ride/Car").transform;
        // Riding parents the player under the car and swaps the Player movement keys for the RIO
        // map.
        Assert.Equal(car, player.transform.parent);
        Assert.False(input.Player.Right.enabled);
        Assert.True(input.RIO.enabled);

        // E sends the car up to local y 4 within 80 frames. Arriving puts the player between 4 and
        // 5 and hands the Player keys back.
        Press("E", 1, 3);
        Frames(80);
        Assert.Equal(4f, car.localPosition.y, 2);
        Assert.InRange(body.position.y, 4f, 5f);
        Assert.True(input.Player.Right.enabled);
        Assert.False(input.RIO.enabled);

        Interact();
        Assert.True(input.RIO.enabled);
        // Interacting again takes the RIO keys; Q quits, unparents the player and leaves it at the
        // ride's x.
        Press("Q", 1, 3);
        Assert.True(input.Player.Right.enabled);
        Assert.False(input.RIO.enabled);
        Assert.NotEqual(car, player.transform.parent);
        Assert.Equal(Layouts.LobbyRideX, body.position.x, 1);
    }

    [Fact]
    public void TheLeverOnThePlatformCallsTheRiddenCarBackDown()
    {
        LoadLobby(20);
        Transform car = Script.Find("Lobby/Ride/Car").transform;
        // CallObject(1) sends the car up, and RunUntil gives it up to 120 frames to reach y 4.
        car.GetComponent<InteractorMovingObject>().CallObject(1);
        Flow.RunUntil(() => car.localPosition.y > 3.99f, 120);

        // The player is placed at the lever directly and given 30 frames to settle before
        // interacting.
        body.position = new Vector2(Layouts.LobbyLeverX, Layouts.LobbyLeverY);
        Frames(30);
        Interact();
        Assert.True(Script.Find("Lobby/Lever").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LeverAction"));
        Flow.RunUntil(() => car.localPosition.y < 0.11f, 120);
    }

    [Fact]
    public void TheJumpingPadThrowsThePlayerUp()
    {
        LoadLobby(20);
        // The player starts 1.5 right of the pad and walks left onto it; the highest y over 60
        // frames must be 3 to 5 above the start.
        WalkTo(Layouts.LobbyPadX + 1.5f, 0.25f);
        float ground = body.position.y;
        Keyboard.current.SetKey("A", true);
        float peak = ground;
        for (int i = 0; i < 60; i++)
        {
            Frames(1);
            peak = Math.Max(peak, body.position.y);
        }
        Keyboard.current.SetKey("A", false);
        Assert.InRange(peak, ground + 3f, ground + 5f);
    }

    [Fact]
    public void TheSleepZoneSeatsThePlayerAndActivateGetsItUp()
    {
        LoadLobby(20);
        WalkTo(Layouts.LobbySleepX, 0.25f);
        Interact();
        // Its floor holds the seated player.
        float seat = body.position.y;
        Frames(60);
        Assert.Equal(seat, body.position.y, 2);
        PlayerAction input = InputManager.Instance.GetInput;
        Animator zone = Script.Find("Lobby/SleepZone").GetComponent<Animator>();
        Assert.True(zone.GetBool("Activate"));
        Assert.False(input.Player.enabled);
        Assert.True(input.RIO.enabled);
        Assert.False(InputManager.Instance.IsInputPlayer);

        // The options, opened and closed while seated, give back the seat's keys, not the player's.
        Press("Escape", 1, 1);
        Assert.False(input.RIO.enabled);
        Press("Escape", 1, 1);
        Assert.True(input.RIO.enabled);
        Assert.False(input.Player.enabled);

        // E gets the player up: Activate is cleared and the Player keys come back.
        Press("E", 1, 3);
        Assert.False(zone.GetBool("Activate"));
        Assert.True(input.Player.enabled);
        Assert.False(input.RIO.enabled);
        Assert.True(InputManager.Instance.IsInputPlayer);
    }

    /// <summary>Whether the player holds the item (registered in DropTableManager with a count).</summary>
    private static bool Held(int _item)
    {
        // True only for an item registered with a count above zero, so a registered but emptied
        // stack counts as not held.
        return DropTableManager.Instance.itemDic.TryGetValue(_item, out ItemObject item) && item.m_count > 0;
    }

    /// <summary>Opens the frame selector, turns the slot right n times and equips it.</summary>
    private void ChooseFrame(int _rights)
    {
        // Interact opens the selector from the frame position. The 30 frames let the turn finish
        // before Equip is clicked.
        Interact();
        Assert.True(Flow.Active("Lobby/SelectUi/StartFrame/Panel"));
        for (int i = 0; i < _rights; i++)
            Click("Lobby/SelectUi/StartFrame/Panel/Right");
        Frames(30);
        Click("Lobby/SelectUi/StartFrame/Panel/Equip");
        // A granted weapon's pick-up holds the Interactor for a moment.
        Frames(60);
    }

    [Fact]
    public void FrameOnesItemFillsTheBarrier()
    {
        LoadLobby(20, 1, () => GameManager.Instance.SaveFrameXMLFile(1, true));
        WalkTo(Layouts.LobbyFrameX, 0.25f);
        Assert.Equal(0f, player.Barrier);
        ChooseFrame(1);
        // Frame 1 grants the barrier item, which fills the barrier to 30; the HUD appends it as
        // "(+30 )".
        Assert.True(Held(Layouts.BarrierItemCode));
        Assert.Equal(30f, player.Barrier, 3);
        Assert.Equal("120 / 120 (+30 )", Flow.Text("UI/HUD/Status/HpText"));
    }

    [Fact]
    public void FrameTwosCountLetsTheUpwardRiseAgainInTheAirOnceItsRiseWindowIsOver()
    {
        LoadLobby(20, 1, () => GameManager.Instance.SaveFrameXMLFile(2, true));
        WalkTo(Layouts.LobbyFrameX, 0.25f);
        ChooseFrame(2);
        // Out from under the platform.
        Press("D", 29, 30);
        float ground = body.position.y;
        // A full jump outlasts its rise window (power x 0.045 s); pressed again on the way down, it
        // rises again.
        Press("Space", (int)(EquipmentManager.Instance.UpwardDevice.UpwardPower * 0.045f * 60f) + 4, 3);
        float falling = body.position.y;
        Assert.True(falling > ground + 1f);
        Press("Space", 2, 10);
        Assert.True(body.position.y > falling + 1f);
        // After the rise in the air, the device's upwardCount reads 1.
        Assert.Equal(1, EquipmentManager.Instance.UpwardDevice.upwardCount);
    }

    [Fact]
    public void TheNpcPicksItsScriptBySavedProgressAndARandomOnePastThree()
    {
        LoadLobby(20, 2);
        // Loaded at progress 2, the shutter is already open and no notification is shown.
        Assert.True(Script.Find("Lobby/ShutterWall").GetComponent<Animator>().GetBool("IsOpen"));
        Assert.False(Flow.Active("UI/Notification/Panel0"));
        WalkTo(Layouts.LobbyNpcX, 0.25f);
        Interact();
        Frames(Typed);
        Assert.Equal("2_0", TalkText);
        NextLine();
        NextLine();
        Assert.False(Talk.UIEnabled);
        // Script 2 has two lines. Its end writes 3, read straight from the private save XML's
        // FacilityManagementAI node; a missing document parses as -1 and fails.
        Assert.Equal(3, int.Parse(Inspector.Get(GameManager.Instance, "xmlDocument") is System.Xml.XmlDocument document
            ? document.SelectSingleNode("PlayerData/NPCAIScript/FacilityManagementAI").InnerText : "-1"));

        var seen = new System.Collections.Generic.HashSet<int>();
        // Past 3, loading returns a random script from 3 to 14. Two hundred draws must see all 12
        // of them.
        for (int i = 0; i < 200; i++)
        {
            int script = GameManager.Instance.LoadAIXMLFile(AIType.FacilityManagement);
            Assert.InRange(script, 3, 14);
            seen.Add(script);
        }
        Assert.Equal(12, seen.Count);
        Frames(30);
        Interact();
        Frames(Typed);
        string[] first = TalkText.Split('_');
        Assert.InRange(int.Parse(first[0]), 3, 14);
        Assert.Equal("0", first[1]);

        GameManager.Instance.SaveAIXMLFile(AIType.Shop, 4);
        // Shop progress 4 loads at random from 3 to 8, while progress 1 loads back exactly.
        for (int i = 0; i < 50; i++)
            Assert.InRange(GameManager.Instance.LoadAIXMLFile(AIType.Shop), 3, 8);
        GameManager.Instance.SaveAIXMLFile(AIType.Shop, 1);
        Assert.Equal(1, GameManager.Instance.LoadAIXMLFile(AIType.Shop));
    }

    /// <summary>A button of the dialogue box (under its "Buttons").</summary>
    private static GameObject TalkButton(string _name)
    {
        // Searches the box's grandchildren for an exact name with a Button, and throws if none
        // matches.
        Transform box = Talk.transform.GetChild(0);
        for (int i = 0; i < box.childCount; i++)
        {
            Transform child = box.GetChild(i);
            for (int j = 0; j < child.childCount; j++)
            {
                if (child.GetChild(j).name == _name && child.GetChild(j).TryGetComponent(out Button _))
                    return child.GetChild(j).gameObject;
            }
        }
        throw new InvalidOperationException("no button " + _name);
    }

    /// <summary>
    /// Uses activeInHierarchy, so a button under a hidden parent counts as hidden.
    /// </summary>
    private static bool ButtonShown(string _name) => TalkButton(_name).activeInHierarchy;

    private static void ClickTalkButton(string _name)
    {
        TalkButton(_name).GetComponent<Button>().onClick.Invoke();
        Frames(1);
    }

    [Fact]
    public void TalkToNpcModesEndTheirTalkInTheirOwnWay()
    {
        LoadLobby(20);

        // Teleport: the last line keeps the box open and shows the teleport and exit buttons.
        Talk.SetProgress = 0;
        // SetProgress before OnOffUI picks the script: 0 here, so the lines run "0_0" to "0_2".
        Talk.OnOffUI(true, ConversationMode.Teleport);
        NextLine();
        NextLine();
        Frames(Typed);
        Assert.Equal("0_2", TalkText);
        Assert.True(ButtonShown("Teleport"));
        Assert.True(ButtonShown("Exit"));
        NextLine();
        Assert.True(Talk.UIEnabled);
        ClickTalkButton("Exit");
        Assert.False(Talk.UIEnabled);

        // Shop, met before: the greeting with talk, shop and exit; closing at once saves nothing,
        // talking to the end raises the shop's progress.
        Talk.SetProgress = 1;
        Talk.OnOffUI(true, ConversationMode.ShopMode);
        Frames(Typed);
        Assert.Equal("shopstart", TalkText);
        Assert.True(ButtonShown("Talk") && ButtonShown("Shop") && ButtonShown("Exit"));
        ClickTalkButton("Exit");
        // Exiting at the greeting writes nothing, so shop progress loads as 0.
        Assert.Equal(0, GameManager.Instance.LoadAIXMLFile(AIType.Shop));
        Talk.SetProgress = 1;
        Talk.OnOffUI(true, ConversationMode.ShopMode);
        Frames(Typed);
        ClickTalkButton("Talk");
        // Seven taps run the shop talk to its end, which saves shop progress 2.
        for (int i = 0; i <= 6; i++)
            NextLine();
        Assert.False(Talk.UIEnabled);
        Assert.Equal(2, GameManager.Instance.LoadAIXMLFile(AIType.Shop));

        // Stage two: its end saves the researcher met, by progress.
        Talk.SetProgress = 1;
        Talk.OnOffUI(true, ConversationMode.StageTwoMode);
        ClickTalkButton("Exit");
        // At progress 1 the end marks only the Boss researcher as met, not Stage.
        Assert.True(GameManager.Instance.LoadResearcherXMLFile(Researcher.Boss));
        Assert.False(GameManager.Instance.LoadResearcherXMLFile(Researcher.Stage));
    }

    [Fact]
    public void TheClosedShutterStopsThePlayerAndOpenLetsItOnToTheGroundsLeftEnd()
    {
        LoadLobby(20);
        Key("A", true);
        // Holding A for 300 frames stops the player half a unit right of the closed shutter's x.
        Frames(300);
        Assert.Equal(Layouts.LobbyWallX + 0.5f, body.position.x, 2);

        // Saving progress 2 while the key is still held opens the shutter without a reload.
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 2);
        Frames(100);
        Key("A", false);
        // Against the wall at the ground's left end (x -24).
        Assert.Equal(-23.75f, body.position.x, 2);
        Assert.Equal(0.49f, body.position.y, 2);
    }
}
