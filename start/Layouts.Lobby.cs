using System;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

public static partial class Layouts
{
    // Where the lobby's objects stand (x on the lobby ground; the player starts at 0), one and a
    // half apart so that standing at one makes it the nearest to interact with.
    public const float LobbyFrameX = -5f;
    public const float LobbySkillX = -6.5f;
    public const float LobbyNpcX = -8f;
    public const float LobbySignX = -9.5f;
    public const float LobbyRecordX = -11f;
    public const float LobbyDoorX = -12.5f;
    public const float LobbySleepX = -14f;
    public const float LobbyRideX = -15.5f;
    public const float LobbyPadX = -17f;
    public const float LobbyOtherDoorX = -19.5f;
    /// <summary>The shutter wall stands between the lobby and the stage entrance (StageEntranceX).</summary>
    public const float LobbyWallX = -21f;
    /// <summary>The ride's lever stands on the one-way platform (top at y 1.2), over the skill selector.</summary>
    public const float LobbyLeverX = -6.5f;
    public const float LobbyLeverY = 1.7f;

    /// <summary>
    /// The gameplay UI's notices (UIManager.notificationUI) that the shutter wall and the
    /// Interactor's refusals show. Runs before the UI wakes. (The NPC dialogue box and the
    /// documents, UIManager.talkToNpc and ingameDocuments, are built with the items: ItemsUi.)
    /// </summary>
    public static void LobbyUi(Transform _ui, UIManager _manager)
    {
        if (_manager.notificationUI == null)
            _manager.notificationUI = LobbyNotifications(_ui);
    }

    /// <summary>
    /// The lobby's objects under its root: the frame and skill selectors with their selection
    /// panels, the facility NPC, the sign, a record, a door pair, the shutter wall that opens after
    /// the NPC's second talk, the sleep zone, a ridden platform and a jumping pad. Runs before the
    /// lobby wakes.
    /// </summary>
    public static void LobbyObjects(Transform _lobby)
    {
        // The NPC's first talk frames the camera through its framing transposer.
        Transform camera = LobbyChild(_lobby, "VirtualCamera");
        if (camera != null && LobbyChild(camera, "Body") == null)
            Object("Body", camera).AddComponent<CinemachineFramingTransposer>().gameObject.SetActive(true);

        GameObject canvas = Ui("SelectUi", _lobby, true);
        canvas.AddComponent<Canvas>();

        FrameSelector frame = LobbySpot<FrameSelector>("FrameSelector", _lobby, LobbyFrameX, new Vector2(1f, 0.5f));
        SkillSelector skill = LobbySpot<SkillSelector>("SkillSelector", _lobby, LobbySkillX, new Vector2(1f, 0.5f));
        StartFrame frameUi = LobbySelectPanel<StartFrame, SelectStartFrameUI>("StartFrame", canvas.transform, 6, 1, frame, skill,
            () => frame.EndSelect());
        StartSkill skillUi = LobbySelectPanel<StartSkill, SelectStartSkillUI>("StartSkill", canvas.transform, 12, 2, frame, skill,
            () => skill.SelectSkill());
        frame.Set("col2D", frame.GetComponent<Collider2D>())
            .Set("startFrameUI", frameUi)
            .Set("audioController", Sound(frame.gameObject))
            .Set("selectAudio", Sound(Object("SelectSound", frame.transform)))
            .Set("spriteRenderers", SpotSprites(frame.gameObject));
        skill.Set("startSkillUI", skillUi)
            .Set("audioController", Sound(skill.gameObject))
            .Set("selectAudio", Sound(Object("SelectSound", skill.transform)))
            .Set("spriteRenderers", SpotSprites(skill.gameObject));

        InteractorFacilityManagementAI npc = LobbySpot<InteractorFacilityManagementAI>("FacilityNpc", _lobby, LobbyNpcX, new Vector2(0.6f, 1f));
        npc.gameObject.AddComponent<Animator>().runtimeAnimatorController =
            new RuntimeAnimatorController().AddState("StartNPC_Idle").AddState("StartNPC_Talk");
        npc.Set("spriteRenderers", SpotSprites(npc.gameObject));

        SignController sign = LobbySpot<SignController>("Sign", _lobby, LobbySignX, new Vector2(0.6f, 1f));
        sign.Set("spriteRenderers", SpotSprites(sign.gameObject));
        InteractorRandomRecord record = LobbySpot<InteractorRandomRecord>("Record", _lobby, LobbyRecordX, new Vector2(0.5f, 0.5f));
        record.Set("m_Index", 0).Set("spriteRenderers", SpotSprites(record.gameObject));

        DoorController door = LobbySpot<DoorController>("Door", _lobby, LobbyDoorX, new Vector2(0.8f, 1.2f));
        DoorController otherDoor = LobbySpot<DoorController>("OtherDoor", _lobby, LobbyOtherDoorX, new Vector2(0.8f, 1.2f));
        foreach (DoorController each in new[] { door, otherDoor })
        {
            Sound(each.gameObject);
            each.Set("targetDoor", (each == door ? otherDoor : door).transform)
                .Set("spriteRenderers", SpotSprites(each.gameObject))
                .Set("mainBGM", new AssetReference())
                .Set("environmentBGM", new AssetReference());
        }

        LobbyShutterWall(_lobby);
        LobbySleepZone(_lobby);
        LobbyLever(_lobby, LobbyRide(_lobby));
        LobbyPad(_lobby);

        foreach (Component each in new Component[] { frame, skill, npc, sign, record, door, otherDoor })
            ActivateAll(each.transform);
    }

    /// <summary>An interactable on the lobby ground: an inactive object with a trigger box at x.</summary>
    private static T LobbySpot<T>(string _name, Transform _parent, float _x, Vector2 _size) where T : Component
    {
        return Spot(_name, _parent, _x, _size).AddComponent<T>();
    }

    private static Transform LobbyChild(Transform _parent, string _name)
    {
        for (int i = 0; i < _parent.childCount; i++)
        {
            if (_parent.GetChild(i).name == _name)
                return _parent.GetChild(i);
        }
        return null;
    }

    /// <summary>The value of a (private) enum field's type with the given number.</summary>
    private static object LobbyEnum(object _target, string _field, int _value)
    {
        for (Type type = _target.GetType(); type != null; type = type.BaseType)
        {
            System.Reflection.FieldInfo info = type.GetField(_field, System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (info != null)
                return Enum.ToObject(info.FieldType, _value);
        }
        throw new MissingFieldException(_target.GetType().Name, _field);
    }

    /// <summary>
    /// A selection panel (StartFrame or StartSkill): child 0 "Panel" (hidden) holds the item slot,
    /// its title and texts, the carousel (SelectStartFrameUI / SelectStartSkillUI, five slots),
    /// and the Left, Right and Equip buttons. Equip commits the choice, then closes the panel.
    /// </summary>
    private static TItem LobbySelectPanel<TItem, TCarousel>(string _name, Transform _canvas, int _count, int _type,
        FrameSelector _frame, SkillSelector _skill, Action _commit)
        where TItem : ChangeStartItemUI where TCarousel : SelectStartOjectUI
    {
        GameObject root = Ui(_name, _canvas, true);
        Transform panel = Ui("Panel", root.transform).transform;
        Image slot = Ui("ItemSlot", panel, true).AddComponent<Image>();
        TextMeshProUGUI title = Label("Title", panel);
        TItem item = root.AddComponent<TItem>();
        GameObject equip = Ui("Equip", panel, true);
        equip.AddComponent<Button>();

        Transform carouselObject = Ui("Carousel", panel, true).transform;
        var slots = new GameObject[5];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Ui("Slot" + i, carouselObject, true);
            slots[i].AddComponent<Image>();
            ((RectTransform)slots[i].transform).anchoredPosition = new Vector2((i - 2) * 200f, 0f);
        }
        Transform info = Ui("Info", carouselObject, true).transform;
        TCarousel carousel = carouselObject.gameObject.AddComponent<TCarousel>();
        carousel.Set("selectPanel", Ui("SelectPanel", carouselObject, true))
            .Set("slot", slots)
            .Set("slotImage", Images(_count).image)
            .Set("title", Label("CarouselTitle", carouselObject))
            .Set("infoTitle", Label("InfoTitle", info))
            .Set("infoItemInfo", Label("InfoText", info))
            .Set("infoPanel", info.gameObject)
            .Set("objectType", LobbyEnum(carousel, "objectType", _type))
            .Set("m_UIMoveSpeed", 0.4f);

        item.Set("frameSelector", _frame)
            .Set("skillSelector", _skill)
            .Set("itemImage", Images(_count))
            .Set("itemSlot", slot)
            .Set("title", title)
            .Set("equipBtn", equip)
            .Set("mat", new Material(new Shader()))
            .Set("titleLocalizeStringEvent", Localized("TitleText", panel, "Etc", "None"))
            .Set("subTitleLocalizeStringEvent", Localized("SubTitleText", panel, "Etc", "None"))
            .Set("infoLocalizeStringEvent", Localized("InfoText", panel, "Etc", "Close"))
            .Set("currentSlotNum", 0);

        // The scene file's button lists: each arrow turns the carousel and the item slot together.
        Clickable("Left", panel, () => { carousel.LeftBtn(); item.ImageChangeBtn(true); });
        Clickable("Right", panel, () => { carousel.RightBtn(); item.ImageChangeBtn(false); });
        Clickable("InfoToggle", panel, carousel.OnOffInfoPanel);
        Clickable("Close", panel, () => item.OnOffUI(false));
        equip.GetComponent<Button>().onClick.AddListener(() => { _commit(); item.EquipItem(); });
        return item;
    }

    /// <summary>
    /// LobbyDoorController with the shutter wall: its Animator turns "IsOpen", and the shutter (a
    /// solid block between the lobby and the stage entrance) stands while it plays "Closed".
    /// </summary>
    private static void LobbyShutterWall(Transform _lobby)
    {
        GameObject wall = Object("ShutterWall", _lobby);
        Block("Shutter", wall.transform, "Ground", new Vector2(LobbyWallX, 2f), new Vector2(0.5f, 4f));
        Animator animator = wall.AddComponent<Animator>();
        // The shutter is open unless LobbyDoorController closes it (NPC progress below 2).
        animator.runtimeAnimatorController = new RuntimeAnimatorController()
            .DefaultBool("IsOpen", true)
            .AddState("Closed").AddState("Open")
            .AddActive("Closed", "Shutter")
            .AddTransition("Closed", "Open", -1f, RuntimeAnimatorController.When("IsOpen", Mode.If))
            .AddTransition("Open", "Closed", -1f, RuntimeAnimatorController.When("IsOpen", Mode.IfNot));
        wall.SetActive(true);

        GameObject controller = Object("LobbyDoor", _lobby);
        controller.AddComponent<LobbyDoorController>()
            .Set("wallAnimator", animator)
            .Set("audioController", Sound(controller));
        controller.SetActive(true);
    }

    /// <summary>
    /// LobbySleepZoneController: a bed (a trigger box to interact with) with a thin one-way floor
    /// across its middle that it seats the player on.
    /// </summary>
    private static void LobbySleepZone(Transform _lobby)
    {
        LobbySleepZoneController zone = LobbySpot<LobbySleepZoneController>("SleepZone", _lobby, LobbySleepX, new Vector2(1.2f, 0.4f));
        BoxCollider2D floor = Block("Floor", zone.transform, "PlayerOnly", zone.transform.position, new Vector2(1.2f, 0.02f));
        floor.usedByEffector = true;
        floor.gameObject.AddComponent<PlatformEffector2D>();
        zone.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("Idle").AddState("Sleep")
            .AddTransition("Idle", "Sleep", -1f, RuntimeAnimatorController.When("Activate", Mode.If))
            .AddTransition("Sleep", "Idle", -1f, RuntimeAnimatorController.When("Activate", Mode.IfNot));
        zone.Set("spriteRenderers", SpotSprites(zone.gameObject))
            .Set("animator", zone.GetComponent<Animator>())
            .Set("floorCol2D", floor);
        zone.gameObject.SetActive(true);
    }

    /// <summary>
    /// InteractorMovingObject: a car (trigger box to interact with) on the ground with a thin
    /// one-way floor, moving between its two stops (local positions under "Ride").
    /// </summary>
    private static InteractorMovingObject LobbyRide(Transform _lobby)
    {
        GameObject ride = Object("Ride", _lobby);
        ride.transform.position = new Vector3(LobbyRideX, 0f, 0f);
        GameObject car = Object("Car", ride.transform);
        car.transform.localPosition = new Vector3(0f, 0.1f, 0f);
        BoxCollider2D box = car.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.5f, 1f);
        box.offset = new Vector2(0f, 0.5f);
        box.isTrigger = true;
        SpriteRenderer sprite = car.AddComponent<SpriteRenderer>();

        GameObject floor = Object("Floor", car.transform);
        floor.transform.localPosition = Vector3.zero;
        floor.layer = Layer("PlayerOnly");
        BoxCollider2D floorBox = floor.AddComponent<BoxCollider2D>();
        floorBox.size = new Vector2(1.5f, 0.02f);
        floorBox.usedByEffector = true;
        PlatformEffector2D effector = floor.AddComponent<PlatformEffector2D>();
        floor.SetActive(true);

        InteractorMovingObject moving = car.AddComponent<InteractorMovingObject>()
            .Set("spriteRenderers", new[] { sprite })
            .Set("currentPos", 0)
            .Set("moveTime", 1f)
            .Set("arrivalPos", new System.Collections.Generic.List<Vector2> { new Vector2(0f, 0.1f), new Vector2(0f, 4f) })
            .Set("ignoreTime", 0.5f)
            .Set("defaultColor", Color.white)
            .Set("ignoreColor", new Color(1f, 1f, 1f, 0.5f))
            .Set("movingObject", car.transform)
            .Set("floorCol2D", floorBox)
            .Set("floorPlatform2D", effector)
            .Set("spriteRenderer", sprite);
        car.SetActive(true);
        ride.SetActive(true);
        return moving;
    }

    /// <summary>InteractorCallMovingObject: a lever on the one-way platform that calls the ride's car down to its first stop.</summary>
    private static void LobbyLever(Transform _lobby, InteractorMovingObject _car)
    {
        GameObject lever = Spot("Lever", _lobby, LobbyLeverX, new Vector2(0.3f, 1f));
        lever.transform.position = new Vector3(LobbyLeverX, LobbyLeverY, 0f);
        lever.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("LeverIdle").AddState("LeverAction", 0.5f);
        lever.AddComponent<InteractorCallMovingObject>()
            .Set("spriteRenderers", SpotSprites(lever))
            .Set("interactorMovingObject", _car)
            .Set("index", 0);
        lever.SetActive(true);
    }

    /// <summary>TriggerJumpingObject: a pad on the ground throwing what enters it 4 units up.</summary>
    private static void LobbyPad(Transform _lobby)
    {
        GameObject pad = Object("JumpingPad", _lobby);
        pad.transform.position = new Vector3(LobbyPadX, 0.1f, 0f);
        BoxCollider2D box = pad.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 0.2f);
        box.isTrigger = true;
        pad.AddComponent<TriggerJumpingObject>()
            .Set("jumpPower", 4f)
            .Set("duration", 0.5f)
            .Set("callBackTime", 0.3f);
        pad.SetActive(true);
    }

    /// <summary>NotificationUI with three notice panels (Image, child 0 a localized text), hidden.</summary>
    private static NotificationUI LobbyNotifications(Transform _ui)
    {
        GameObject root = Ui("Notification", _ui, true);
        var panels = new GameObject[3];
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i] = Ui("Panel" + i, root.transform);
            panels[i].AddComponent<Image>();
            Localized("Text", panels[i].transform, "Notification", "shutter");
        }
        return root.AddComponent<NotificationUI>().Set("panels", panels);
    }
}
