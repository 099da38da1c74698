using System.Collections.Generic;
using StandIn;
using TMPro;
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

    /// <summary>A stage's hall of a decoration: each stage has its own halls (their spawners' breeds).</summary>
    public static string RoomKey(int _stage, int _index) => StageKey(_stage) + "Room" + _index;

    /// <summary>The special rooms, by their index in MapGenerator.mapSpecialAssetReference.</summary>
    public static readonly string[] SpecialRooms =
        { "BossDoor", "LowReward", "MiddleReward", "HighReward", "Shop", "Lab", "Wave", "SealedDoor" };

    /// <summary>The wave room's index among the special rooms: each stage has its own (its waves' breeds).</summary>
    public const int WaveRoom = 6;

    public static string SpecialRoomKey(int _stage, int _index) =>
        (_index == WaveRoom ? StageKey(_stage) : "") + "SpecialRoom" + SpecialRooms[_index];

    /// <summary>
    /// What each stage's halls spawn, by decoration: two breed codes, their shares in percent, and how
    /// many. With the wave rooms' (WaveBreeds), every kind of the monster tables spawns in some stage:
    /// the scrap and the drone in stage 0; the scraps, the normal dust, the dust colonies (500 to 503)
    /// and two robots in stage 1; the robots, turrets and drones in stage 2; the burnt robots, the pots
    /// and the cinders in stage 3; the statues in stages 4 and 5, with the ghosts in stage 5.
    /// </summary>
    public static readonly string[][] HallBreeds =
    {
        new[] { "1/9", "1/9", "1/9", "1/9", "1/9", "1/9" },
        new[] { "2/5", "3/20", "21/25", "7/10", "500/501", "502/503" },
        new[] { "8/11", "12/19", "28/13", "14/15", "17/27", "30/7" },
        new[] { "16/26", "18/29", "22/16", "23/26", "24/29", "18/22" },
        new[] { "31/32", "33/34", "35/36", "37/31", "32/33", "34/35" },
        new[] { "38/39", "40/42", "43/45", "41/44", "38/41", "39/44" },
    };
    public const string HallShares = "50/50";
    public const int HallMonsters = 2;

    /// <summary>Each stage's wave room: two fixed waves (2 of the first breeds half and half after
    /// 0.5 s, then one of the second after 1.5 s more) and a random wave (2 drawn 70/30 from the
    /// last breeds after 1 s). Stage 0's second wave is the great dust, 6, which dying leaves two cell dusts.</summary>
    public static readonly (string first, string second, string random)[] WaveBreeds =
    {
        ("1/9", "6", "1/9"),
        ("2/7", "3", "5/20"),
        ("11/17", "8", "12/30"),
        ("16/22", "18", "26/29"),
        ("31/34", "33", "36/37"),
        ("41/43", "44", "40/42"),
    };

    private static void RegisterRooms()
    {
        InPrefabScene(() =>
        {
            for (int stage = 0; stage < StageSceneCount; stage++)
            {
                for (int i = 0; i < RoomDecorations; i++)
                    Prefab(RoomKey(stage, i), HallParts(Room("Room" + i, i, HallBreeds[stage][i]), i));
                Prefab(SpecialRoomKey(stage, WaveRoom), SpecialRoom(SpecialRooms[WaveRoom], WaveBreeds[stage]));
            }
            Prefab(SpecialRoomKey(0, 0), BossDoor());
            for (int i = 1; i < WaveRoom; i++)
                Prefab(SpecialRoomKey(0, i), SpecialRoomParts(SpecialRoom(SpecialRooms[i], null), i));
            GameObject sealedDoor = Object(SpecialRooms[7]);
            sealedDoor.AddComponent<SpriteRenderer>();
            Prefab(SpecialRoomKey(0, 7), sealedDoor);
        });
    }

    /// <summary>
    /// A hall: its floor anchors (child 0 the wall, child 1 the opening), the four blocked doors, the
    /// two moving platforms up to a joined floor two (movingPlatformLeft and Right), the ground, the
    /// door socket, the entry trigger that closes the doors, and (given breeds) the enemy group with
    /// the spawn manager, a spawner of the breeds given and the path-find box.
    /// </summary>
    public static GameObject Room(string _name, int _decoration, string _breeds)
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
            .Set("blockedDoorRightTwo", BlockedDoor("BlockedDoorRightTwo", room.transform, 15f, 6f))
            .Set("movingPlatformLeft", MovingPlatform(room.transform, -HallSidePlatformX, false))
            .Set("movingPlatformRight", MovingPlatform(room.transform, HallSidePlatformX, false));
        Ground("Ground", room.transform, new Vector2(0f, -0.5f), new Vector2(30f, 1f));
        Ground("UpperGround", room.transform, new Vector2(0f, 5.5f), new Vector2(30f, 1f), "PlatformGround");

        GameObject socket = Object("DoorSocket", room.transform);
        socket.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        socket.SetActive(true);
        controller.doorTransform = socket.transform;

        GameObject enemies = Object("Enemy", room.transform);
        controller.enemyObj = enemies;
        if (_breeds != null)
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
            handler.monsterBreedCode = _breeds;
            handler.monsterCountRatio = HallShares;
            handler.maxMonsterCount = HallMonsters;
            handler.connectedController = pathFind.GetComponent<GraphPathFindObjectController>();
            spawner.SetActive(true);
            type1.SetActive(true);
            Object("SpawnersType2", enemies.transform).SetActive(true);

            // Inside the doors, over both floors: it catches the player coming in by either floor, from either side.
            GameObject entry = Object("Entry", room.transform);
            entry.transform.localPosition = new Vector3(0f, 4f, 0f);
            BoxCollider2D trigger = entry.AddComponent<BoxCollider2D>();
            trigger.size = new Vector2(26f, 8f);
            trigger.isTrigger = true;
            entry.AddComponent<RoomBlockCollision>().Set("roomController", controller);
            entry.SetActive(true);
        }
        return room;
    }

    /// <summary>The box that closes a room's edge on a floor: a floor's height above its anchor.</summary>
    private static readonly Vector2 EdgeAt = new Vector2(0f, 2.5f), EdgeSize = new Vector2(1f, 5f);

    /// <summary>A floor anchor: child 0 the closed wall (shown, solid over the floor's height), child 1 the opening (hidden).</summary>
    private static Transform Anchor(string _name, Transform _room, float _x, float _y)
    {
        GameObject anchor = Object(_name, _room);
        anchor.transform.localPosition = new Vector3(_x, _y, 0f);
        Ground("Wall", anchor.transform, EdgeAt, EdgeSize).AddComponent<SpriteRenderer>();
        GameObject opening = Object("Opening", anchor.transform);
        opening.AddComponent<SpriteRenderer>();
        anchor.SetActive(true);
        return anchor.transform;
    }

    /// <summary>
    /// A blocked door, hidden until a floor anchor on its side is joined; "IsOpen" drives it: open
    /// until its room closes it, and closed its "Block" (solid over the floor's height) stands in the way.
    /// </summary>
    private static Animator BlockedDoor(string _name, Transform _room, float _x, float _y)
    {
        GameObject door = Object(_name, _room);
        door.transform.localPosition = new Vector3(_x, _y + 1.5f, 0f);
        door.AddComponent<SpriteRenderer>();
        Ground("Block", door.transform, EdgeAt - new Vector2(0f, 1.5f), EdgeSize).SetActive(false);
        Animator animator = door.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController()
            .DefaultBool("IsOpen", true)
            .AddState("BlockedDoorOpened", 1f)
            .AddState("BlockedDoorClosed", 1f)
            .AddActive("BlockedDoorClosed", "Block")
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
    public static GameObject PathFindBox(Transform _parent, Vector2 _at, Vector2 _size)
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
    /// hall's door socket), child 1 the room itself with its ground, its walls and arrival spot; the wave room
    /// also has its wave handler (its waves' breeds given), started when the player comes in through the door.
    /// </summary>
    private static GameObject SpecialRoom(string _name, (string first, string second, string random)? _waves)
    {
        GameObject room = Object(_name);
        GameObject entrance = Object("Entrance", room.transform);
        GameObject inside = Object("Inside", room.transform);
        Ground("Ground", inside.transform, new Vector2(0f, -0.5f), new Vector2(30f, 1f));
        // Its walls, high enough that its flying monsters stay in too.
        Ground("LeftWall", inside.transform, new Vector2(-15f, 10f), new Vector2(1f, 20f));
        Ground("RightWall", inside.transform, new Vector2(15f, 10f), new Vector2(1f, 20f));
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

        if (_waves != null)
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
                new strFixedWave { mobFixedBreedCode = _waves.Value.first, mobFixedRatioCode = "50/50", fixedSpawnWaitngCode = 0.5f, maxMonsterCount = 2 },
                new strFixedWave { mobFixedBreedCode = _waves.Value.second, mobFixedRatioCode = "100", fixedSpawnWaitngCode = 1.5f, maxMonsterCount = 1 },
            };
            handler.randomedWaveInforms = new[]
            {
                new strRandomWave { mobBreedCode = _waves.Value.random, mobRandomCode = "70/30", SpawnWaitngCode = 1f, maxMonsterCount = 2 },
            };
            handler.m_ExitDoor = exit;
            handler.blackFog = fog.transform;
            handler.exitAudio = Sound(waves);
            doorController.Set("activateObject", waves);
        }
        return room;
    }

    // ------------------------------------------------------------------ the rooms' parts

    /// <summary>Where the parts of the halls and special rooms stand (local x in their room).</summary>
    public const float HallDeviceX = -5f;
    public const float HallSidePlatformX = 12.5f;
    public const float ShopRoomNpcX = -4f;
    public const float ShopRoomConverterX = 2f;
    public static readonly float[] ShopRoomStandX = { 4.5f, 7f };
    public const float RewardX = 0f;
    public static readonly float[] LockX = { -8f, -5.5f, -3f, -0.5f, 2f, 4.5f, 7f };

    /// <summary>The health the shop room's converter takes for its gold.</summary>
    public const float ConverterHealth = 20f;

    /// <summary>The items (item codes) the shop room's gold stands offer, and their price.</summary>
    public static readonly int[] StandItems = { 0, 1, 3 };
    public const int StandGold = 30;

    /// <summary>The skill the middle reward room offers while it is locked.</summary>
    public const int RewardSkillIndex = 1;

    /// <summary>The reward prefabs the reward rooms spawn: the skill unlock and the potion given in its place.</summary>
    private static void RegisterRewardPrefabs()
    {
        Catalog.RegisterPrefab("RewardSkill", UnlockReward<InteractorUnlockItemObject>("RewardSkill", null, "Skill", RewardSkillIndex).gameObject);
        Catalog.RegisterPrefab("RewardPotion", ConsumablePrefab("HealthPotion"));
    }

    /// <summary>
    /// A hall's parts: its magnetic field (RoomMagneticField, under "Fields" so that its grandparent
    /// is the room); decoration 1 adds a moving platform up to floor two (AutomaticMovingObject),
    /// decoration 2 a launcher that throws the player up there (InteractorJumpingObject), decoration 3
    /// a turret for sale (GoldAutomaticAttackTurret).
    /// </summary>
    private static GameObject HallParts(GameObject _room, int _decoration)
    {
        GameObject fields = Object("Fields", _room.transform);
        GameObject field = Object("MagneticField", fields.transform);
        field.transform.localPosition = new Vector3(0f, 5.5f, 0f);
        BoxCollider2D area = field.AddComponent<BoxCollider2D>();
        area.size = new Vector2(29f, 11f);
        area.isTrigger = true;
        GameObject effect = Object("Effect", field.transform);
        SpriteRenderer fog = Object("Fog", effect.transform).AddComponent<SpriteRenderer>();
        fog.color = new Color(1f, 1f, 1f, 0f);
        fog.gameObject.SetActive(true);
        field.AddComponent<RoomMagneticField>()
            .Set("effectObject", effect)
            .Set("effectFogSprite", fog);
        field.SetActive(true);
        fields.SetActive(true);

        if (_decoration == 1)
            MovingPlatform(_room.transform, HallDeviceX, true);
        if (_decoration == 2)
            Launcher(_room.transform);
        if (_decoration == 3)
            Turret(_room.transform);
        return _room;
    }

    /// <summary>The price of a hall's turret.</summary>
    public const int TurretGold = 30;

    /// <summary>
    /// GoldAutomaticAttackTurret: a turret on the hall's ground that the player buys for TurretGold
    /// (its price shown above it); bought, it fires at the nearest monster within 10 every half second.
    /// </summary>
    private static void Turret(Transform _room)
    {
        GameObject turret = Object("Turret", _room);
        turret.transform.localPosition = new Vector3(HallDeviceX, 0.5f, 0f);
        SpriteRenderer[] sprites = Interactable(turret);
        GameObject muzzle = Object("Muzzle", turret.transform);
        muzzle.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        GameObject price = Object("Price", turret.transform);
        price.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        ShopFieldGoldUIObject priceUi = price.AddComponent<ShopFieldGoldUIObject>().Set("text", price.AddComponent<TextMeshPro>());
        var bullets = new BulletGroup
        {
            bulletPosition = muzzle.transform,
            bulletDamage = 10f,
            defaultBulletDamage = 10f,
            countPerAttack = 1,
            bulletSpeed = 20f,
            isBulletRange = true,
            bulletRange = 10f,
            startPointReduction = 0.5f,
            endPointReduction = 1f,
        };
        Animator animator = turret.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController().AddState("TeamTurret_Idle").AddState("TeamTurret_TurnOn");
        turret.AddComponent<GoldAutomaticAttackTurret>()
            .Set("spriteRenderers", sprites)
            .Set("gold", TurretGold)
            .Set("shopFieldGoldUIObject", priceUi)
            .Set("delayTime", 0.5f)
            .Set("animator", animator)
            .Set("layerMask", (LayerMask)LayerMask.GetMask("Monster", "Enemy"))
            .Set("bulletGroup", bullets)
            .Set("interactorAudio", turret.GetComponent<AudioController>())
            .Set("attackAudio", PunchSound(turret.transform))
            .Set("particle", muzzle.AddComponent<ParticleSystem>());
        ActivateAll(turret.transform);
    }

    /// <summary>
    /// AutomaticMovingObject: a platform (a one-way floor, its top at the object's y, and a trigger
    /// just above it) going from the ground up to floor two and back. A hall has one by each edge,
    /// hidden until RoomController shows it for a floor two joined on that side.
    /// </summary>
    private static GameObject MovingPlatform(Transform _room, float _x, bool _active)
    {
        GameObject platform = Object("MovingPlatform", _room);
        platform.transform.localPosition = new Vector3(_x, 0.1f, 0f);
        BoxCollider2D above = platform.AddComponent<BoxCollider2D>();
        above.size = new Vector2(2f, 0.3f);
        above.offset = new Vector2(0f, 0.15f);
        above.isTrigger = true;
        platform.AddComponent<SpriteRenderer>();
        GameObject floor = Ground("Floor", platform.transform, new Vector2(0f, -0.1f), new Vector2(2f, 0.2f), "PlatformGround");
        platform.AddComponent<AutomaticMovingObject>()
            .Set("waypoints", new[] { new Vector3(_x, 0.1f, 0f), new Vector3(_x, 6f, 0f) })
            .Set("durations", new[] { 1f, 2f })
            .Set("delayTimes", new[] { 2f, 2f })
            .Set("objectCol2D", (Collider2D)floor.GetComponent<BoxCollider2D>());
        platform.SetActive(_active);
        return platform;
    }

    /// <summary>InteractorJumpingObject: a launcher on the ground throwing the player along three points up onto floor two.</summary>
    private static void Launcher(Transform _room)
    {
        GameObject launcher = Object("Launcher", _room);
        launcher.transform.localPosition = new Vector3(HallDeviceX, 0.5f, 0f);
        SpriteRenderer[] sprites = Interactable(launcher);
        var points = new Transform[3];
        Vector2[] at = { new Vector2(0f, 0.5f), new Vector2(1.5f, 5f), new Vector2(3f, 6.5f) };
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Object("Point" + i, launcher.transform).transform;
            points[i].localPosition = at[i];
            points[i].gameObject.SetActive(true);
        }
        launcher.AddComponent<InteractorJumpingObject>()
            .Set("spriteRenderers", sprites)
            .Set("ease", DG.Tweening.Ease.Linear)
            .Set("wayPointTransform", points)
            .Set("duration", 1f)
            .Set("direction", 1);
        launcher.SetActive(true);
    }

    /// <summary>
    /// What a special room holds inside: the low reward room an item spawner (AddressableSpawner),
    /// the middle one the skill spawner (AddressableSkillSpawner), both woken by the entrance door
    /// when the player comes in; the high one the locked rewards (the Specific* locks); the shop its
    /// NPC (whose first talk the entrance door starts), the gold stands it restocks (woken by the
    /// door too) and the health-to-gold converter.
    /// </summary>
    private static GameObject SpecialRoomParts(GameObject _room, int _index)
    {
        Transform inside = _room.transform.GetChild(1);
        DoorController door = _room.transform.GetChild(0).GetChild(0).GetComponent<DoorController>();
        switch (SpecialRooms[_index])
        {
            case "LowReward":
                door.Set("activateObject", RewardSpawner("Reward", inside, RewardX, false));
                break;
            case "MiddleReward":
                GameObject skill = Object("SkillReward", inside);
                skill.transform.localPosition = new Vector3(RewardX, 0.5f, 0f);
                skill.AddComponent<AddressableSkillSpawner>()
                    .Set("parentTransform", skill.transform)
                    .Set("spawnPoint", skill.transform)
                    .Set("consumableAsset", new AssetReference("RewardPotion"))
                    .Set("skillAsset", new AssetReference("RewardSkill"))
                    .Set("skillIndex", RewardSkillIndex);
                door.Set("activateObject", skill);
                break;
            case "HighReward":
                RewardLocks(inside);
                break;
            case "Shop":
                GameObject stands = Object("GoldStands", inside);
                var spawners = new AddressableGoldSpawner[ShopRoomStandX.Length];
                for (int i = 0; i < spawners.Length; i++)
                    spawners[i] = GoldStand(stands.transform, ShopRoomStandX[i]);
                door.Set("isShopEnter", true).Set("npcSpawner", ShopNpc(inside, ShopRoomNpcX, StageShopGoods, spawners))
                    .Set("activateObject", stands);
                Converter(inside);
                break;
        }
        return _room;
    }

    /// <summary>The item the reward spawners put out (the item lock wants it held).</summary>
    public const int RewardItemCode = 2;

    /// <summary>An AddressableSpawner at x that spawns the reward item beside itself each time it wakes.</summary>
    private static GameObject RewardSpawner(string _name, Transform _parent, float _x, bool _active)
    {
        GameObject spawner = Object(_name, _parent);
        spawner.transform.localPosition = new Vector3(_x, 0.5f, 0f);
        spawner.AddComponent<AddressableSpawner>()
            .Set("parentTransform", spawner.transform)
            .Set("spawnPoint", spawner.transform)
            .Set("spawnAssets", new List<SpawnAsset> { new SpawnAsset { asset = new AssetReference(ItemKey(RewardItemCode)), percentage = 1f } });
        spawner.SetActive(_active);
        return spawner;
    }

    /// <summary>
    /// The high reward room's locked rewards, each a lock over a hidden reward spawner: hit it
    /// (SpecificDamageSpawner), dash through it (SpecificDashSpawner), dash with dash device 0
    /// (SpecificDashUpwardSpawner), use it holding weapon 0 (SpecificInteractorWeaponSpawner) or
    /// the reward item (SpecificItemSpawner) or with skill 0 chosen (SpecificSkillSpawner), shoot it with
    /// weapon 0 (SpecificWeaponSpawner).
    /// </summary>
    private static void RewardLocks(Transform _inside)
    {
        Lock<SpecificDamageSpawner>("DamageLock", _inside, LockX[0], true).Set("health", 30f);
        Lock<SpecificDashSpawner>("DashLock", _inside, LockX[1], false);
        Lock<SpecificDashUpwardSpawner>("DashUpwardLock", _inside, LockX[2], false)
            .Set("dashCode", 0)
            .Set("upwardCode", UpwardDevices.Length);
        SpecificInteractorWeaponSpawner weaponUse = Lock<SpecificInteractorWeaponSpawner>("WeaponUseLock", _inside, LockX[3], false)
            .Set("weaponCode", new[] { 0 });
        weaponUse.Set("spriteRenderers", SpotSprites(weaponUse.gameObject));
        Lock<SpecificWeaponSpawner>("WeaponLock", _inside, LockX[6], true)
            .Set("weaponCode", new[] { 0 })
            .Set("health", 30f);

        GameObject item = Spot("ItemLock", _inside, LockX[4], new Vector2(0.6f, 1f));
        item.AddComponent<SpecificItemSpawner>()
            .Set("itemCode", new[] { RewardItemCode })
            .Set("spawner", RewardSpawner("Reward", item.transform, 0f, false))
            .Set("spriteRenderers", SpotSprites(item));
        item.SetActive(true);

        GameObject skill = Spot("SkillLock", _inside, LockX[5], new Vector2(0.6f, 1f));
        SpecificSkillSpawner skillLock = skill.AddComponent<SpecificSkillSpawner>()
            .Set("skillIndex", 0)
            .Set("spriteRenderers", SpotSprites(skill));
        LockFaces(skillLock, "m_LockImage", "m_UnlockImage");
        skill.SetActive(true);
    }

    /// <summary>
    /// A lock at x: a trigger box (on the monster layer with its HitSensor when it is hit), its
    /// shown "Locked" face and its hidden "Unlocked" one holding a reward spawner.
    /// </summary>
    private static T Lock<T>(string _name, Transform _inside, float _x, bool _hit) where T : MonoBehaviour
    {
        GameObject holder = Spot(_name, _inside, _x, new Vector2(1f, 1.5f));
        if (_hit)
        {
            holder.layer = Layer("Monster");
            holder.AddComponent<HitSensor>()
                .Set("hitObject", holder)
                .Set("objectType", ObjectType.Object)
                .Set("isHit", true)
                .Set("isKnockBack", false);
        }
        T component = holder.AddComponent<T>().Set("col2D", (Collider2D)holder.GetComponent<BoxCollider2D>());
        LockFaces(component, "m_LockObject", "m_UnlockObject");
        holder.SetActive(true);
        return component;
    }

    private static void LockFaces(MonoBehaviour _lock, string _locked, string _unlocked)
    {
        GameObject locked = Object("Locked", _lock.transform);
        locked.transform.localPosition = Vector3.zero;
        locked.AddComponent<SpriteRenderer>();
        locked.SetActive(true);
        GameObject unlocked = Object("Unlocked", _lock.transform);
        unlocked.transform.localPosition = Vector3.zero;
        RewardSpawner("Reward", unlocked.transform, 0f, true);
        _lock.Set(_locked, locked).Set(_unlocked, unlocked);
    }

    /// <summary>
    /// AddressableGoldSpawner: a stand showing one of StandItems at random above it with its price
    /// (StandGold give or take 5, 10 more a scene level past the first); the Interaction key buys it,
    /// and the shop NPC's restock draws again at a stand not bought from.
    /// </summary>
    private static AddressableGoldSpawner GoldStand(Transform _parent, float _x)
    {
        GameObject stand = Spot("GoldStand", _parent, _x, new Vector2(0.8f, 1f));
        GameObject point = Object("SpawnPoint", stand.transform);
        point.transform.localPosition = new Vector3(0f, 0.8f, 0f);
        GameObject price = Object("Price", stand.transform);
        price.transform.localPosition = new Vector3(0f, 1.8f, 0f);
        var goods = new List<GoldSpawnAsset>();
        foreach (int code in StandItems)
            goods.Add(new GoldSpawnAsset { asset = new AssetReference(ItemKey(code)), gold = StandGold, percentage = 1f / StandItems.Length });
        AddressableGoldSpawner spawner = stand.AddComponent<AddressableGoldSpawner>()
            .Set("spriteRenderers", SpotSprites(stand))
            .Set("parentTransform", stand.transform)
            .Set("spawnPoint", point.transform)
            .Set("shopFieldGoldUIObject", price.AddComponent<ShopFieldGoldUIObject>().Set("text", price.AddComponent<TextMeshPro>()))
            .Set("randomGold", 5)
            .Set("goldToSceneLevel", 10)
            .Set("goldSpawnAssets", goods);
        ActivateAll(stand.transform);
        return spawner;
    }

    /// <summary>HealthToGoldConverter: ConverterHealth of health for money (always 2-3 small, sometimes middle or big).</summary>
    private static void Converter(Transform _inside)
    {
        GameObject converter = Spot("Converter", _inside, ShopRoomConverterX, new Vector2(0.8f, 1.2f));
        Sound(converter);
        GameObject point = Object("SpawnPoint", converter.transform);
        point.transform.localPosition = new Vector3(0f, 1f, 0f);
        point.SetActive(true);
        GameObject label = Object("Health", converter.transform);
        TMPro.TextMeshPro text = label.AddComponent<TMPro.TextMeshPro>();
        label.SetActive(true);
        converter.AddComponent<HealthToGoldConverter>()
            .Set("spawnPoint", point.transform)
            .Set("spriteRenderers", SpotSprites(converter))
            .Set("health", ConverterHealth)
            .Set("healthUI", text)
            .Set("smallPercentage", 1f)
            .Set("smallMinCount", 2)
            .Set("smallMaxCount", 3)
            .Set("middlePercentage", 0.3f)
            .Set("middleMinCount", 1)
            .Set("middleMaxCount", 1)
            .Set("bigPercentage", 0.05f)
            .Set("bigMinCount", 1)
            .Set("bigMaxCount", 1);
        converter.SetActive(true);
    }
}
