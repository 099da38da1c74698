using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;
using When = UnityEngine.RuntimeAnimatorController;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

/// <summary>
/// The rooms that MapGenerator puts together: the hall rooms (one layout, RoomDecorations
/// decorations), the special rooms (reward, shop, lab, wave), the boss door and the sealed door.
/// A hall is 30 wide: its floor anchors sit at x = -15 and 15, floor one at y = 0, floor two at y = 6.
/// </summary>
public static partial class Layouts
{
    /// <summary>Decorations per room layout: more than the rooms of a line and its parent line.</summary>
    public const int RoomDecorations = 6;

    public static string RoomKey(int _index) => "Room" + _index;

    /// <summary>The special rooms, by their index in MapGenerator.mapSpecialAssetReference.</summary>
    public static readonly string[] SpecialRooms =
        { "BossDoor", "LowReward", "MiddleReward", "HighReward", "Shop", "Lab", "Wave", "SealedDoor" };

    public static string SpecialRoomKey(int _index) => "SpecialRoom" + SpecialRooms[_index];

    /// <summary>What each hall's spawner spawns: breed codes, their shares in percent, and how many.</summary>
    public const string HallBreeds = "1/9";
    public const string HallShares = "50/50";
    public const int HallMonsters = 2;

    /// <summary>The wave room's breeds: two fixed waves (2 of "1/9" half and half after 0.5 s, then
    /// one great dust, 6, after 1.5 s more) and a random wave (2 drawn 70/30 from "1/9" after 1 s).</summary>
    public const string WaveBreeds = "1/9";

    private static void RegisterRooms()
    {
        HostScene previous = Host.ActiveScene;
        Host.ActiveScene = Host.PrefabScene;
        try
        {
            for (int i = 0; i < RoomDecorations; i++)
                Prefab(RoomKey(i), Room("Room" + i, i, true));
            Prefab(SpecialRoomKey(0), BossDoor());
            for (int i = 1; i <= 6; i++)
                Prefab(SpecialRoomKey(i), SpecialRoom(SpecialRooms[i], i == 6));
            GameObject sealedDoor = Object(SpecialRooms[7]);
            sealedDoor.AddComponent<SpriteRenderer>();
            Prefab(SpecialRoomKey(7), sealedDoor);
        }
        finally
        {
            Host.ActiveScene = previous;
        }
    }

    /// <summary>
    /// A hall: its floor anchors (child 0 the wall, child 1 the opening), the four blocked doors, the
    /// ground, the door socket, the entry trigger that closes the doors, and (when _monsters) the
    /// enemy group with the spawn manager, a spawner and the path-find box.
    /// </summary>
    public static GameObject Room(string _name, int _decoration, bool _monsters)
    {
        GameObject room = Object(_name);
        RoomController controller = room.AddComponent<RoomController>();
        controller.Set("m_DecorationIndex", _decoration)
            .Set("left_Floor_One", Anchor("LeftFloorOne", room.transform, -15f, 0f))
            .Set("left_Floor_Two", Anchor("LeftFloorTwo", room.transform, -15f, 6f))
            .Set("right_Floor_One", Anchor("RightFloorOne", room.transform, 15f, 0f))
            .Set("right_Floor_Two", Anchor("RightFloorTwo", room.transform, 15f, 6f))
            .Set("blockedDoorLeftOne", BlockedDoor("BlockedDoorLeftOne", room.transform, -15f, 0f))
            .Set("blockedDoorLeftTwo", BlockedDoor("BlockedDoorLeftTwo", room.transform, -15f, 6f))
            .Set("blockedDoorRightOne", BlockedDoor("BlockedDoorRightOne", room.transform, 15f, 0f))
            .Set("blockedDoorRightTwo", BlockedDoor("BlockedDoorRightTwo", room.transform, 15f, 6f));
        Ground("Ground", room.transform, new Vector2(0f, -0.5f), new Vector2(30f, 1f));
        Ground("UpperGround", room.transform, new Vector2(0f, 5.5f), new Vector2(30f, 1f), "PlatformGround");

        GameObject socket = Object("DoorSocket", room.transform);
        socket.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        socket.SetActive(true);
        controller.doorTransform = socket.transform;

        GameObject enemies = Object("Enemy", room.transform);
        controller.enemyObj = enemies;
        if (_monsters)
        {
            GameObject pathFind = PathFindBox(enemies.transform, new Vector2(4f, 2f), new Vector2(16f, 4f));
            GameObject manager = Object("SpawnManager", enemies.transform);
            controller.mobLocalSpawnManager = manager.AddComponent<MobLocalSpawnManager>();
            controller.mobLocalSpawnManager.NameSpawnersType1 = "SpawnersType1";
            controller.mobLocalSpawnManager.NameSpawnersType2 = "SpawnersType2";
            manager.SetActive(true);
            GameObject type1 = Object("SpawnersType1", enemies.transform);
            GameObject spawner = Object("Spawner", type1.transform);
            spawner.transform.localPosition = new Vector3(8f, 1f, 0f);
            MonsterSpawnHandler handler = spawner.AddComponent<MonsterSpawnHandler>();
            handler.monsterBreedCode = HallBreeds;
            handler.monsterCountRatio = HallShares;
            handler.maxMonsterCount = HallMonsters;
            handler.connectedController = pathFind.GetComponent<GraphPathFindObjectController>();
            spawner.SetActive(true);
            type1.SetActive(true);
            Object("SpawnersType2", enemies.transform).SetActive(true);

            GameObject entry = Object("Entry", room.transform);
            entry.transform.localPosition = new Vector3(-10f, 2f, 0f);
            BoxCollider2D trigger = entry.AddComponent<BoxCollider2D>();
            trigger.size = new Vector2(2f, 4f);
            trigger.isTrigger = true;
            entry.AddComponent<RoomBlockCollision>().Set("roomController", controller);
            entry.SetActive(true);
        }
        return room;
    }

    /// <summary>A floor anchor: child 0 the closed wall (shown), child 1 the opening (hidden).</summary>
    private static Transform Anchor(string _name, Transform _room, float _x, float _y)
    {
        GameObject anchor = Object(_name, _room);
        anchor.transform.localPosition = new Vector3(_x, _y, 0f);
        GameObject wall = Object("Wall", anchor.transform);
        wall.AddComponent<SpriteRenderer>();
        wall.SetActive(true);
        GameObject opening = Object("Opening", anchor.transform);
        opening.AddComponent<SpriteRenderer>();
        anchor.SetActive(true);
        return anchor.transform;
    }

    /// <summary>A blocked door, hidden until a floor anchor on its side is joined; "IsOpen" drives it.</summary>
    private static Animator BlockedDoor(string _name, Transform _room, float _x, float _y)
    {
        GameObject door = Object(_name, _room);
        door.transform.localPosition = new Vector3(_x, _y + 1.5f, 0f);
        door.AddComponent<SpriteRenderer>();
        Animator animator = door.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("BlockedDoorOpened", 1f)
            .AddState("BlockedDoorClosed", 1f)
            .AddTransition("BlockedDoorOpened", "BlockedDoorClosed", -1f, When.When("IsOpen", Mode.IfNot))
            .AddTransition("BlockedDoorClosed", "BlockedDoorOpened", -1f, When.When("IsOpen", Mode.If));
        animator.keepAnimatorControllerStateOnDisable = true;
        return animator;
    }

    private static GameObject Ground(string _name, Transform _parent, Vector2 _at, Vector2 _size, string _layer = "Ground")
    {
        GameObject ground = Object(_name, _parent);
        ground.layer = LayerMask.NameToLayer(_layer);
        ground.transform.localPosition = _at;
        BoxCollider2D box = ground.AddComponent<BoxCollider2D>();
        box.size = _size;
        if (_layer == "PlatformGround")
        {
            box.usedByEffector = true;
            ground.AddComponent<PlatformEffector2D>();
        }
        ground.SetActive(true);
        return ground;
    }

    /// <summary>The box a room's monsters search paths in (its scale is the box), with its grid cell.</summary>
    private static GameObject PathFindBox(Transform _parent, Vector2 _at, Vector2 _size)
    {
        GameObject box = Object("PathFind", _parent);
        box.transform.localPosition = _at;
        box.transform.localScale = new Vector3(_size.x, _size.y, 1f);
        GameObject cell = Object("Cell", box.transform);
        cell.transform.localScale = new Vector3(4f, 4f, 1f);
        box.AddComponent<GraphPathFindObjectController>().Cell = cell;
        box.SetActive(true);
        return box;
    }

    /// <summary>An interactable's body: a sprite and a trigger on the Interactable layer, with its sound.</summary>
    private static SpriteRenderer[] Interactable(GameObject _holder)
    {
        _holder.layer = LayerMask.NameToLayer("Default");
        BoxCollider2D box = _holder.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.5f, 2f);
        box.isTrigger = true;
        Sound(_holder);
        return new[] { _holder.AddComponent<SpriteRenderer>() };
    }

    /// <summary>An AudioController that plays the one sound the start registers.</summary>
    private static AudioController Sound(GameObject _holder)
    {
        return _holder.AddComponent<AudioController>()
            .Set("audioReference", new[] { new AssetReference(UiSoundKey) })
            .Set("volume", 1f)
            .Set("pitch", 1f);
    }

    /// <summary>The boss door (special 0): MapGenerator sets its scene mode and index.</summary>
    private static GameObject BossDoor()
    {
        GameObject door = Object(SpecialRooms[0]);
        SpriteRenderer[] sprites = Interactable(door);
        door.AddComponent<InteractiveLoadScene>()
            .Set("spriteRenderers", sprites)
            .Set("audioController", door.GetComponent<AudioController>());
        return door;
    }

    /// <summary>
    /// A special room: child 0 holds the entrance door (child 0 of it, moved by MapGenerator onto a
    /// hall's door socket), child 1 the room itself with its ground and arrival spot; the wave room
    /// also has its wave handler, started when the player comes in through the door.
    /// </summary>
    private static GameObject SpecialRoom(string _name, bool _wave)
    {
        GameObject room = Object(_name);
        GameObject entrance = Object("Entrance", room.transform);
        GameObject inside = Object("Inside", room.transform);
        Ground("Ground", inside.transform, new Vector2(0f, -0.5f), new Vector2(30f, 1f));
        GameObject spot = Object("Arrival", inside.transform);
        spot.transform.localPosition = new Vector3(-12f, 1f, 0f);
        spot.SetActive(true);

        GameObject door = Object(_name + "Door", entrance.transform);
        SpriteRenderer[] sprites = Interactable(door);
        DoorController doorController = door.AddComponent<DoorController>()
            .Set("targetDoor", spot.transform)
            .Set("spriteRenderers", sprites)
            .Set("mainBGM", new AssetReference())
            .Set("environmentBGM", new AssetReference());
        entrance.SetActive(true);

        if (_wave)
        {
            GameObject pathFind = PathFindBox(inside.transform, new Vector2(4f, 2f), new Vector2(16f, 4f));
            GameObject exit = Object("ExitDoor", inside.transform);
            exit.transform.localPosition = new Vector3(12f, 1f, 0f);
            exit.AddComponent<SpriteRenderer>();
            GameObject fog = Object("BlackFog", inside.transform);
            fog.AddComponent<SpriteRenderer>();
            fog.SetActive(true);
            GameObject waves = Object("Waves", inside.transform);
            waves.transform.localPosition = new Vector3(4f, 1f, 0f);
            MonsterWaveHandler handler = waves.AddComponent<MonsterWaveHandler>();
            handler.connectedController = pathFind.GetComponent<GraphPathFindObjectController>();
            handler.fixedWaveInform = new[]
            {
                new strFixedWave { mobFixedBreedCode = WaveBreeds, mobFixedRatioCode = "50/50", fixedSpawnWaitngCode = 0.5f, maxMonsterCount = 2 },
                new strFixedWave { mobFixedBreedCode = "6", mobFixedRatioCode = "100", fixedSpawnWaitngCode = 1.5f, maxMonsterCount = 1 },
            };
            handler.randomedWaveInforms = new[]
            {
                new strRandomWave { mobBreedCode = WaveBreeds, mobRandomCode = "70/30", SpawnWaitngCode = 1f, maxMonsterCount = 2 },
            };
            handler.m_ExitDoor = exit;
            handler.blackFog = fog.transform;
            handler.exitAudio = Sound(waves);
            doorController.Set("activateObject", waves);
        }
        return room;
    }
}
