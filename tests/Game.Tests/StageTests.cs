/*
 * Play-mode tests drive the game frame by frame through the Host and Flow helpers, simulating keys
 * and the mouse, and check stages, halls, monsters, doors and the special rooms. ToStage goes from
 * the title through the lobby into stage 0. MapOnItsOwn loads only a stage's map, the monster
 * managers and a bare player body, for tests that need no gameplay scene. Helpers such as Hall,
 * MonstersOf, Child and Under locate objects by their place in the hierarchy. Enter, StandAt,
 * FireAt and TalkThrough act as the player would, with enough waiting frames for the interaction
 * cooldowns the tests rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class StageTests : World
{
    /// <summary>
    /// The map and the monster runtime on their own: the monster managers and UnionFactorsEdit (with
    /// a bare player body far off) in the bootstrap scene, and a stage (0) loaded as its map alone.
    /// </summary>
    private GameObject MapOnItsOwn(int _stage = 0)
    {
        // Each call boots the game anew, so one test can call this once per stage (as the
        // six-stage test does), and it reaches the title before any scene is faded in.
        Boot();
        Flow.ToTitle();
        GameObject player = Layouts.Object("Player", null, "Player");
        player.layer = LayerMask.NameToLayer("Player");
        // Parked at x = -500, far from every map, with gravity off so it neither falls nor wanders
        // into a room while the map wakes.
        player.transform.position = new Vector3(-500f, 0f, 0f);
        player.AddComponent<Rigidbody2D>().gravityScale = 0f;
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<AudioListener>();
        player.SetActive(true);
        Layouts.MonsterManagers();
        GameObject edit = Layouts.Object("UnionFactorsEdit");
        UnionFactorsEdit factors = edit.AddComponent<UnionFactorsEdit>();
        // The edit component is handed the player, its collider and its rigidbody before the
        // monster tables are filled and before it is activated.
        factors.Setplayer = player;
        factors.playerCol = player.GetComponent<Collider2D>();
        factors.playerRigid = player.GetComponent<Rigidbody2D>();
        Layouts.MonsterTables(factors);
        edit.SetActive(true);
        // The stage's scene key is registered to build just its map, so the fade below loads that
        // map rather than the full gameplay scene.
        Catalog.RegisterScene(Layouts.StageKey(_stage), () => Layouts.StageMap(_stage));
        // Without the gameplay scene, the rooms' parts that need its player, UI and equipment (the
        // magnetic fields, the shop, the locks) log their errors as they wake; the map goes on.
        Host.RethrowErrors = false;
        // The fade is started first; the wait then needs the stage loaded and the fade finished
        // before the two settling frames run and errors are rethrown again.
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, _stage);
        Flow.RunUntil(() => Flow.Loaded(Layouts.StageKey(_stage)) && GameManager.Instance.IsSceneFadeIn == false);
        Frames(2);
        Host.RethrowErrors = true;
        return player;
    }

    private static List<RoomController> Halls(string _scene)
    {
        // Only direct children of the scene's Map node that carry a RoomController count as halls;
        // the special rooms, which have none, are left out.
        Transform map = Script.Find(_scene + "/Map").transform;
        var halls = new List<RoomController>();
        for (int i = 0; i < map.childCount; i++)
        {
            if (map.GetChild(i).TryGetComponent(out RoomController hall))
                halls.Add(hall);
        }
        return halls;
    }

    private static List<GameObject> Live(int _breed)
    {
        // Every live monster whose breed matches, as GameObjects, for example Live(1) for the
        // scraps and Live(101) for the cell dusts.
        return Host.All<MonsterController>().Where(m => m.mobIdentity.selectForBreed == _breed).Select(m => m.gameObject).ToList();
    }

    /// <summary>From the title to the lobby (its facility manager talked to twice, so the shutter is
    /// open), then through the lobby's stage entrance (walk left to it, E) into stage 0, its fade done.</summary>
    private Player ToStage()
    {
        // The saved facility-management value of 2 stands for the two talks, so the lobby's
        // shutter is already open when the lobby loads.
        Boot();
        Flow.ToTitle();
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 2);
        EnterLobby(() => Flow.Loaded("Main3") && GameManager.Instance.IsSceneFadeIn == false);
        Key("A", true);
        // Holds A until the player is within 0.1 to the right of the entrance's x; the wait is
        // bounded by 600 frames.
        Flow.RunUntil(() => player.transform.position.x < Layouts.StageEntranceX + 0.1f, 600);
        Key("A", false);
        // E is pressed only after A is released, so the player stands at the entrance when it
        // interacts.
        Flow.Press("E");
        Flow.RunUntil(() => Flow.Loaded("Stage0") && GameManager.Instance.IsSceneFadeIn == false, 600);
        // Returns the player field inherited from World, which the lobby entry has set.
        return player;
    }

    private static void WalkRightTo(Player _player, float _x)
    {
        // The position is checked once per frame, so the player can end up slightly past _x before
        // D is released.
        Key("D", true);
        Flow.RunUntil(() => _player.transform.position.x > _x, 600);
        Key("D", false);
    }

    private static RoomController Hall(int _line, int _hall) =>
        Host.All<RoomController>().Single(r => r.LineLevel == _line && r.HallLevel == _hall);

    /// <summary>
    /// Reads a door field by name through Inspector; the cast throws if the field does not hold an
    /// Animator.
    /// </summary>
    private static Animator BlockedDoor(RoomController _hall, string _field) => (Animator)Inspector.Get(_hall, _field);

    private static List<MonsterController> MonstersOf(RoomController _hall) =>
        Host.All<MonsterController>().Where(m => Under(m.transform, _hall.transform)).ToList();

    private static Transform Child(Transform _parent, string _name) =>
        Enumerable.Range(0, _parent.childCount).Select(_parent.GetChild).Single(c => c.name == _name);

    private static bool Under(Transform _child, Transform _parent)
    {
        // The walk starts at _child itself, so a transform counts as under itself; it stops at the
        // scene root, where parent is null.
        for (Transform t = _child; t != null; t = t.parent)
        {
            if (t == _parent)
                return true;
        }
        return false;
    }

    /// <summary>Aims at the first monster left in the hall and holds the fire button until none is left (R when the rounds run out).</summary>
    private static void ShootAll(RoomController _hall, int _most = 900)
    {
        // MonstersOf is evaluated again each pass, so the target moves on to the next monster once
        // the first one is gone; _most caps the frames.
        for (int i = 0; i < _most && MonstersOf(_hall).Count > 0; i++)
        {
            FireAt(MonstersOf(_hall)[0].transform.position);
        }
        // FireAt leaves the button held between frames, so it is released here before the hall is
        // checked.
        UnityEngine.InputSystem.Mouse.current.SetButton("left", false);
        Assert.Empty(MonstersOf(_hall));
    }

    /// <summary>One frame of fire at a point (R instead when the rounds have run out).</summary>
    private static void FireAt(Vector3 _world)
    {
        // The world point becomes a screen point for the aiming cursor; only its x and y are used.
        Vector3 at = Camera.main.WorldToScreenPoint(_world);
        UnityEngine.InputSystem.Mouse.current.SetPosition(new Vector2(at.x, at.y));
        // The button is held only while the weapon has rounds; with none left it is released, and
        // R is pressed in the same frame to reload.
        UnityEngine.InputSystem.Mouse.current.SetButton("left", EquipmentManager.Instance.WeaponDevice.bulletCount > 0);
        if (EquipmentManager.Instance.WeaponDevice.bulletCount == 0)
            Flow.Press("R");
        // Exactly one frame runs per call, so callers decide how many frames they spend through
        // their loop bounds.
        Host.RunFrame();
    }

    [Fact]
    public void TheLobbyEntranceLoadsStageZeroWhoseMapIsBuiltAndWhoseFadeEnds()
    {
        Player player = ToStage();

        Assert.Contains("scene loaded: Stage0", Output.ToString());
        // Stage index 0 shows as scene level 1.
        Assert.Equal(1, GameManager.Instance.SceneLevel);
        // Vector2Comparer allows 0.05 of difference, so small physics settling does not fail the
        // start position check.
        Assert.Equal(Layouts.StageStart, (Vector2)player.transform.position, new Vector2Comparer());
        // Seven distinct line levels, the same count the map test checks in detail.
        Assert.Equal(7, Halls("Stage0").Select(h => h.LineLevel).Distinct().Count());
        string first = Hall(1, 0).name;
        // The first hall is at x = 30, which matches the 30-per-field spacing that the map test
        // checks (field 1 × 30).
        Assert.StartsWith("Stage0/Map/" + first + ": active=True position=(30, 0)", Script.Show("Stage0/Map/" + first));
        // The first hall's monsters wait at its spawner.
        Assert.Equal(new[] { 1, 9 }, MonstersOf(Hall(1, 0)).Select(m => m.mobIdentity.selectForBreed).OrderBy(b => b));
        // A hall whose floor two joins the next one shows the moving platform at that edge.
        Assert.Contains(Halls("Stage0"), h => new[] { "movingPlatformLeft", "movingPlatformRight" }.Any(f => ((GameObject)Inspector.Get(h, f)).activeSelf));
    }

    [Fact]
    public void EnteringAHallClosesItsDoorsItsMonstersComeAndHurtThePlayerAndClearingItOpensThem()
    {
        Player player = ToStage();
        RoomController hall = Hall(1, 0);
        Animator entryDoor = BlockedDoor(hall, "blockedDoorLeftOne");
        // The entry door is active and its IsOpen flag is set before the player enters, so the
        // closed state later comes from entering.
        Assert.True(entryDoor.gameObject.activeSelf);
        // Open until the hall closes it: the player walks through.
        Assert.True(entryDoor.GetBool("IsOpen"));
        // Names the animator's current state; Single throws if it is in neither the closed nor the
        // opened state, for instance mid-transition.
        string State() => new[] { "BlockedDoorClosed", "BlockedDoorOpened" }.Single(s => entryDoor.GetCurrentAnimatorStateInfo(0).IsName(s));
        Assert.Equal("BlockedDoorOpened", State());

        // x = 31 is just past the first hall's position of 30, which is enough to trigger its
        // closing.
        WalkRightTo(player, 31f);
        Assert.False(entryDoor.GetBool("IsOpen"));
        // IsOpen flips at once, but the animator needs a couple of frames to reach the closed
        // state and to show the Block collider.
        Frames(2);
        Assert.Equal("BlockedDoorClosed", State());
        Assert.True(Child(entryDoor.transform, "Block").gameObject.activeSelf);
        // The halls after it get their monsters now.
        Assert.Equal(2, MonstersOf(Hall(1, 1)).Count);

        MonsterController scrap = MonstersOf(hall).Single(m => m.mobIdentity.selectForBreed == 1);
        float scrapStart = scrap.transform.position.x;
        // Waits until the player has been hurt, with 900 frames allowed, and then checks that the
        // scrap saw the player and moved more than one unit to the left toward it.
        Flow.RunUntil(() => player.Health < player.MaxHealth, 900);
        Assert.True(scrap.isPlayerInSight);
        Assert.True(scrap.transform.position.x < scrapStart - 1f);

        // The closed door behind the player stops it.
        Key("A", true);
        // 300 frames of walking left would carry an unblocked player far past the door; the range
        // check shows it stopped between 0.5 and 1 to the right of the door.
        Frames(300);
        Key("A", false);
        Assert.InRange(player.transform.position.x, entryDoor.transform.position.x + 0.5f, entryDoor.transform.position.x + 1f);
        // Moves three units past the door first, so the shooting happens inside the hall and away
        // from the door.
        WalkRightTo(player, entryDoor.transform.position.x + 3f);
        ShootAll(hall);
        // The hall's spawn manager deactivating marks the hall as cleared; the two frames after it
        // let the door animator and the Block react.
        Flow.RunUntil(() => hall.mobLocalSpawnManager.gameObject.activeSelf == false, 300);
        Frames(2);
        Assert.True(entryDoor.GetBool("IsOpen"));
        Assert.False(Child(entryDoor.transform, "Block").gameObject.activeSelf);
    }

    [Fact]
    public void AHallComeIntoOnFloorTwoAwayFromItsLeftEndClosesFillsTheNextAndOpensOnceCleared()
    {
        Player player = ToStage();
        // Entering hall (1, 0) fills hall (1, 1), so hall (1, 1) holds its two monsters here while
        // hall (1, 2) is still empty.
        WalkRightTo(player, 31f);
        RoomController hall = Hall(1, 1), next = Hall(1, 2);
        Assert.Equal(2, MonstersOf(hall).Count);
        Assert.Empty(MonstersOf(next));
        // Only the doors that are active for this hall are kept, so hall layouts with fewer door
        // sides still pass.
        Animator[] doors = new[] { "blockedDoorLeftOne", "blockedDoorLeftTwo", "blockedDoorRightOne", "blockedDoorRightTwo" }
            .Select(f => BlockedDoor(hall, f)).Where(d => d.gameObject.activeSelf).ToArray();

        // On floor two, then down through it (S + Space), four units left of the hall's middle.
        StandAt(player, hall.transform.position + new Vector3(-4f, 6.5f, 0f));
        // S is held while Space is pressed, which drops the player through floor two; the y check
        // below shows it ended near the hall's floor.
        Key("S", true);
        Frames(10);
        Press("Space", 2, 30);
        Key("S", false);
        Assert.True(player.transform.position.y < hall.transform.position.y + 1f);
        // Coming in from above, away from the left end, closes every active door just as a side
        // entry does, and fills the next hall.
        Assert.All(doors, d => Assert.False(d.GetBool("IsOpen")));
        Assert.Equal(2, MonstersOf(next).Count);

        ShootAll(hall);
        Flow.RunUntil(() => hall.mobLocalSpawnManager.gameObject.activeSelf == false, 300);
        // Once the hall is cleared, every door that was closed is open again.
        Assert.All(doors, d => Assert.True(d.GetBool("IsOpen")));
    }

    [Fact]
    public void AShotMonsterLosesHealthAndAtZeroUnlocksItsEntryDropsMoneyPlaysItsDeathAndGoesBackToItsPool()
    {
        Player player = ToStage();
        RoomController hall = Hall(1, 0);
        WalkRightTo(player, 31f);
        MonsterController scrap = MonstersOf(hall).Single(m => m.mobIdentity.selectForBreed == 1);
        Animator animator = scrap.GetComponent<Animator>();
        Assert.False(GameManager.Instance.GetUnlockCollectionXML(Collection.Monster, 0));
        List<ConsumableItemObject> dropsBefore = Host.All<ConsumableItemObject>().ToList();

        bool sawDeathClip = false;
        // The lowest HP seen is tracked because the current HP may be reset once the monster
        // returns to its pool, so only the minimum proves it reached zero.
        float lowest = scrap.refCollector.getCurHP;
        // Ends when the scrap deactivates (back in its pool) or after 600 frames.
        for (int i = 0; i < 600 && scrap.gameObject.activeSelf; i++)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(scrap.transform.position);
            UnityEngine.InputSystem.Mouse.current.SetPosition(new Vector2(at.x, at.y));
            // Fire stops as soon as HP reaches zero, so no extra shots hit after the death.
            UnityEngine.InputSystem.Mouse.current.SetButton("left", !scrap.refCollector.isMobHpZero);
            Host.RunFrame();
            lowest = Mathf.Min(lowest, scrap.refCollector.getCurHP);
            // The controller null check guards against reading a state from an animator that has
            // no controller.
            if (animator.runtimeAnimatorController != null && animator.GetCurrentAnimatorStateInfo(0).IsName("LightScrapsDeathAnim"))
                sawDeathClip = true;
            // Whenever drops have appeared after death, the collection entry must already be
            // unlocked, which shows the unlock comes no later than the drops.
            if (scrap.refCollector.isMobHpZero && Host.All<ConsumableItemObject>().Count() > dropsBefore.Count)
                Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Monster, 0));
        }
        UnityEngine.InputSystem.Mouse.current.SetButton("left", false);

        Assert.True(lowest <= 0f);
        Assert.True(sawDeathClip);
        Assert.False(scrap.gameObject.activeSelf);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Monster, 0));
        // Its drops: its two small moneys and, by its lists' chances, a big and a middle one and a potion.
        Assert.Equal(new[] { "BigMoney(Clone)", "HealthPotion(Clone)", "MiddleMoney(Clone)", "SmallMoney(Clone)", "SmallMoney(Clone)" }, Host.All<ConsumableItemObject>().Except(dropsBefore).Select(c => c.transform.parent.name).OrderBy(n => n));
        Assert.Contains(scrap.gameObject, MonsterCreatureManager.dictnaryAllQueue[1]);
        // A pooled monster is parented back under the shared mobs container that UnionFactorRead
        // names.
        Assert.Equal(UnionFactorRead.INCLUDES_GAMEOB_MOBS, scrap.transform.parent.name);
    }

    [Fact]
    public void AMonsterShotDeadDuringItsKnockbackComesOutOfItsPoolWhereItIsSpawned()
    {
        WalkRightTo(ToStage(), 31f);
        ShootAll(Hall(1, 0));
        // After hall (1, 0) is cleared, its scrap is the one breed-1 object in the pool, so the
        // Spawn below reuses the scrap that was killed.
        Flow.RunUntil(() => MonsterCreatureManager.dictnaryAllQueue[1].Count == 1, 300);

        GameObject scrap = MonsterCreatureManager.Spawn(1, new Vector2(98f, 7f));
        Frames(5);
        // Five frames after spawning, the reused scrap is still within one unit of the x it was
        // spawned at, so no leftover knockback moves it.
        Assert.InRange(scrap.transform.position.x, 97f, 99f);
    }

    [Fact]
    public void AMonsterSpawnedOnALaterStageGrowsByEveryStagePastItsKindsStart()
    {
        ToStage();
        // SceneLevel is set directly, and each spawn reads the level in force when Spawn is
        // called.
        GameManager.Instance.SceneLevel = 1;
        MonsterController first = MonsterCreatureManager.Spawn(1, new Vector2(98f, 7f)).GetComponent<MonsterController>();
        Frames(5);
        float health = first.mobLevelStat.curHp;

        // Stage 3 is two stages past the scrap's start (stage 1): two bonuses.
        GameManager.Instance.SceneLevel = 3;
        MonsterController third = MonsterCreatureManager.Spawn(1, new Vector2(100f, 7f)).GetComponent<MonsterController>();
        Frames(5);
        // The growth is linear in stages. For example, if the first scrap has 50 HP and
        // bonusHpPerStage is 10, the one spawned at level 3 has 50 + 2 × 10 = 70.
        Assert.Equal(health + 2 * MobGrowStatCollect.GetGrowStats(third.mobLevelStat.mobStatCode).bonusHpPerStage, third.mobLevelStat.curHp);
    }

    [Fact]
    public void KilledMonstersDropPotionsAndMoreMoneyByTheirListsChancesBesideTheirSmallMoney()
    {
        Player player = ToStage();
        List<ConsumableItemObject> before = Host.All<ConsumableItemObject>().ToList();
        for (int i = 0; i < 20; i++)
        {
            // Each scrap is spawned 6 to the left of and 1 above the player, and is given 30
            // frames to settle before the 1000 damage kills it.
            GameObject scrap = MonsterCreatureManager.Spawn(1, (Vector2)player.transform.position + new Vector2(-6f, 1f));
            Frames(30);
            MobLevelStatCollect.MobHurtFunc(scrap, 1000f, 1f);
            // Waits until that scrap is back in its pool before the next one is spawned, so the
            // pool can reuse it.
            Flow.RunUntil(() => !scrap.activeSelf, 120);
        }
        ILookup<string, ConsumableItemObject> drops = Host.All<ConsumableItemObject>().Except(before).ToLookup(c => c.transform.parent.name);
        // Every kill drops two small moneys, so 20 kills give exactly 40; the other drops come by
        // chance, and each only needs to appear at least once over the 20 kills.
        Assert.Equal(40, drops["SmallMoney(Clone)"].Count());
        Assert.NotEmpty(drops["HealthPotion(Clone)"]);
        Assert.NotEmpty(drops["BarrierPotion(Clone)"]);
        Assert.NotEmpty(drops["MiddleMoney(Clone)"]);
    }

    [Fact]
    public void TheWaveRoomsDoorTakesThePlayerInItsWavesComeForItAndTheGreatDustLeavesTwoCellDusts()
    {
        Player player = ToStage();
        // The wave room's entrance is found as the socket whose first child is named WaveDoor.
        Transform socket = Halls("Stage0").Select(h => h.doorTransform).First(t => t.childCount > 0 && t.GetChild(0).name == "WaveDoor");
        GameObject door = socket.GetChild(0).gameObject;
        // Its hall cleared, the door shows (RoomController does this); the player goes through it.
        door.SetActive(true);
        player.transform.position = door.transform.position;
        Frames(5);
        Flow.Press("E");
        // The wave handler does not exist until the door has taken the player in, so its first
        // appearance marks the arrival.
        Flow.RunUntil(() => Host.All<MonsterWaveHandler>().Any(), 120);
        MonsterWaveHandler waves = Host.All<MonsterWaveHandler>().Single();
        // The player lands within one unit of the Arrival marker, a sibling of the wave handler
        // under the room's inside.
        Assert.True(Vector2.Distance(player.transform.position, Child(waves.transform.parent, "Arrival").position) < 1f);

        // The five monsters of the waves become children of the handler.
        Flow.RunUntil(() => waves.transform.childCount == 5, 300);
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(waves.transform.GetChild(i).GetComponent<MonsterController>().isPlayerInSight));
        Flow.RunUntil(() => player.Health < player.MaxHealth, 900);

        // The great dust of the second fixed wave, killed, summons two cell dusts (MonsterCreatureManager,
        // key 101, their breed), which killed go back to that pool.
        GameObject great = Live(6).Single();
        Vector2 at = great.transform.position;
        MobLevelStatCollect.MobHurtFunc(great, 1000f, 1f);
        // One frame after the killing blow, the two cell dusts (breed 101) are live, within 0.6 of
        // where the great dust stood, and already see the player.
        Frames(1);
        List<GameObject> cells = Live(101);
        Assert.Equal(2, cells.Count);
        Assert.All(cells, c => Assert.True(Vector2.Distance(at, c.transform.position) < 0.6f));
        Assert.All(cells, c => Assert.True(c.GetComponent<MonsterController>().isPlayerInSight));
        Flow.RunUntil(() => great.activeSelf == false, 120);
        // RemoveMob sends each cell back without a kill, and the pool keyed 101 then holds exactly
        // these cells, in the same order as Live returned them.
        cells.ForEach(MobLevelStatCollect.RemoveMob);
        Flow.RunUntil(() => cells.All(c => !c.activeSelf), 300);
        Assert.Equal(cells, MonsterCreatureManager.dictnaryAllQueue[101]);
    }

    [Fact]
    public void TheBossDoorLeadsToBossSceneZero()
    {
        Player player = ToStage();
        InteractiveLoadScene bossDoor = Host.All<RoomController>().Select(h => h.doorTransform)
            .Where(t => t.childCount > 0).Select(t => t.GetChild(0).GetComponent<InteractiveLoadScene>()).First(d => d != null);
        Assert.Equal(SceneMode.Boss, bossDoor.SceneMode);
        Assert.Equal(0, bossDoor.SceneIndex);
        // The door is woken by hand in place of its hall being cleared.
        bossDoor.gameObject.SetActive(true);
        player.transform.position = bossDoor.transform.position;
        Frames(5);
        Flow.Press("E");
        Flow.RunUntil(() => Flow.Loaded("Boss0"), 200);
        // The stage scene is unloaded when the boss scene loads.
        Assert.False(Flow.Loaded("Stage0"));
        Assert.Equal(SceneMode.Boss, GameManager.Instance.SceneMode);
    }

    private class Vector2Comparer : IEqualityComparer<Vector2>
    {
        /// <summary>
        /// Equality within 0.05; a tolerance like this cannot be made to agree with per-value
        /// hashes.
        /// </summary>
        public bool Equals(Vector2 _a, Vector2 _b) => Vector2.Distance(_a, _b) < 0.05f;
        /// <summary>
        /// A constant hash keeps any two values that compare equal in the same bucket; Assert.Equal
        /// uses only Equals.
        /// </summary>
        public int GetHashCode(Vector2 _v) => 0;
    }

    [Fact]
    public void TheMapHasSevenLinesOfTwoOrThreeHallsAndPlacesEachSpecialRoomOnce()
    {
        MapOnItsOwn();
        List<RoomController> halls = Halls("Stage0");

        // Line levels run from 1 to 7 with no gaps.
        Assert.Equal(Enumerable.Range(1, 7), halls.Select(h => h.LineLevel).Distinct().OrderBy(l => l));
        foreach (IGrouping<int, RoomController> line in halls.GroupBy(h => h.LineLevel))
        {
            Assert.InRange(line.Count(), 2, 3);
            // Within a line, hall levels run 0, 1, … in the order the halls appear under Map, and
            // only the last hall is the end of its line.
            Assert.Equal(Enumerable.Range(0, line.Count()), line.Select(h => h.HallLevel));
            Assert.Equal(new[] { line.Last() }, line.Where(h => h.EndOfLine));
        }
        // Each hall joins the one before it (or the parent line's end, or the spawn room) 30 to the right.
        foreach (RoomController hall in halls)
            Assert.Equal(0f, (hall.transform.position.x - 30f * hall.FieldLevel) % 1f, 3);

        Transform map = Script.Find("Stage0/Map").transform;
        var specials = new List<string>();
        for (int i = 0; i < map.childCount; i++)
        {
            // Map children without a RoomController are the special rooms; "(Clone)" is stripped
            // so that the prefab names can be counted.
            if (map.GetChild(i).GetComponent<RoomController>() == null)
                specials.Add(map.GetChild(i).name.Replace("(Clone)", ""));
        }
        Assert.Single(specials, "LowReward");
        Assert.Single(specials, "HighReward");
        Assert.Equal(2, specials.Count(s => s == "Shop"));
        Assert.Equal(2, specials.Count(s => s == "Lab"));
        Assert.Equal(2, specials.Count(s => s == "Wave"));
        Assert.InRange(specials.Count(s => s == "MiddleReward"), 2, 3);

        // Each special room's door hangs on its own hall's socket; the four outer ends get the boss doors.
        var sockets = halls.Select(h => h.doorTransform).Where(t => t.childCount > 0).ToList();
        Assert.All(sockets, s => Assert.Equal(1, s.childCount));
        // Every special room except one has its door on a hall socket, and the fourth term adds
        // the four line-end doors; the remaining special door is on the spawn room's socket,
        // checked below. For example, with 2 middle rewards there are 10 specials and 13 sockets.
        Assert.Equal(specials.Count - 1 + 4, sockets.Count);
        var bossDoors = sockets.Select(s => s.GetChild(0).GetComponent<InteractiveLoadScene>()).Where(d => d != null).ToList();
        Assert.Equal(2, bossDoors.Count);
        Assert.All(bossDoors, d => Assert.True(d.SceneMode == SceneMode.Boss && d.SceneIndex == 0));
        var ends = halls.Where(h => h.LineLevel >= 4 && h.EndOfLine).Select(h => h.doorTransform.GetChild(0).name).ToList();
        Assert.Equal(new[] { "BossDoor", "BossDoor", "SealedDoor", "SealedDoor" }, ends.Select(n => n.Replace("(Clone)", "")).OrderBy(n => n));
        Assert.Equal(1, Script.Find("Stage0/SpawnRoom/DoorSocket").transform.childCount);
        // Loading the map by itself also finishes its fade.
        Assert.False(GameManager.Instance.IsSceneFadeIn);
    }

    [Fact]
    public void TheStateChainTakesTheFirstBlockWhoseConditionHoldsAndAllowsEverythingWhenNoneDoes()
    {
        var blocks = new StateBlock[3];
        // Three blocks are built from the number array, each covering two states, to match the
        // two-entry state array below.
        MobStateLinkedlist.IntlStateBlockArrayBasedNumbersArray(blocks, new[] { 0, 0, 1, 0, 0, 1 }, 2);
        bool first = false, second = false;
        MobStateLinkedlist.LinkConditionInBlock(blocks[0], () => first);
        MobStateLinkedlist.LinkConditionInBlock(blocks[1], () => second);
        // The blocks are chained 0 → 1 → 2, and the search starts from blocks[0] each time.
        MobStateLinkedlist.LinkStateBlockToStateBlock(blocks[0], blocks[1]);
        MobStateLinkedlist.LinkStateBlockToStateBlock(blocks[1], blocks[2]);
        var state = new bool[2];

        // Block 2 has no condition of its own (never true), so with neither earlier one it allows all.
        MobStateLinkedlist.ExplorationStateLinkedList(ref blocks[0], ref state);
        Assert.Equal(new[] { true, true }, state);
        second = true;
        // With only the second condition true, block 1's states are written; once the first
        // condition is also true, block 0 comes earlier in the chain and takes over.
        MobStateLinkedlist.ExplorationStateLinkedList(ref blocks[0], ref state);
        Assert.Equal(new[] { true, false }, state);
        first = true;
        MobStateLinkedlist.ExplorationStateLinkedList(ref blocks[0], ref state);
        Assert.Equal(new[] { false, false }, state);
    }

    [Fact]
    public void AMonsterSeesThePlayerInFrontWithinItsRangeAndSensesItCloseBehind()
    {
        GameObject player = MapOnItsOwn();
        // The map-only setup holds one scrap (breed 1), in the first hall.
        GameObject scrap = Live(1).Single();
        MonsterController controller = scrap.GetComponent<MonsterController>();
        Vector3 at = scrap.transform.position;

        // Facing left (rotation 180): the player 6 behind it, out of sensing distance, stays unseen.
        scrap.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        // The y offset of 0.2 keeps the player slightly above the scrap's position, in both
        // checks.
        player.transform.position = at + new Vector3(6f, 0.2f, 0f);
        Frames(10);
        Assert.False(controller.isPlayerInSight);

        player.transform.position = at + new Vector3(-6f, 0.2f, 0f);
        Frames(10);
        Assert.True(controller.isPlayerInSight);
        // Once seen, the player's position becomes the monster's current target.
        Assert.Equal((Vector2)player.transform.position, controller.refCollector.getCurTargetPosition);
    }

    [Fact]
    public void TheAirSearchAsksEveryFifthOfASecondWhenGroundBlocksTheWay()
    {
        GameObject player = MapOnItsOwn();
        MonsterController drone = Live(9).Single().GetComponent<MonsterController>();
        MobAllRefObjectsCollect refs = drone.refCollector;

        // The drone tracks the player across its room's path box; the way is open.
        Transform box = refs.connectedPathFindScript.transform;
        // Turning off the drone's physics keeps it where it is placed, so only the path check
        // changes between the two measurements.
        drone.GetComponent<Rigidbody2D>().simulated = false;
        drone.transform.position = box.position + new Vector3(4f, 0.5f, 0f);
        player.transform.position = box.position + new Vector3(-4f, 0.5f, 0f);
        refs.p_enableTrack = true;
        // The air search is built by hand around the drone's references, so isReady can be polled
        // once per frame.
        var air = new PathSearchOnAir(refs);
        int Asked(int _frames)
        {
            int asked = 0;
            for (int i = 0; i < _frames; i++)
            {
                Frames(1);
                if (air.isReady())
                    asked++;
            }
            return asked;
        }
        // With nothing between them, no search is asked for during 60 frames.
        Assert.Equal(0, Asked(60));

        // A wall between them: asked once each time the 0.2 s cool-down has run (12 frames), not between.
        GameObject wall = Layouts.Object("Wall");
        wall.layer = LayerMask.NameToLayer("Ground");
        wall.transform.position = box.position + new Vector3(0f, 0.5f, 0f);
        // A 0.5 by 6 collider on the Ground layer, at the box's middle, blocks the straight line
        // between the drone and the player.
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 6f);
        wall.SetActive(true);
        // 60 frames at 12 frames per 0.2 s cool-down give 60 / 12 = 5 requests.
        Assert.Equal(5, Asked(60));
    }

    [Fact]
    public void MonsterProjectileAndEffectCodesReachTheirHandlersAndReturnToTheirPools()
    {
        MapOnItsOwn();
        var shot = new StrMobExtrnPrjc { code = 1103101, damage = 6f, Speed = 6.6f, startPoint = new Vector2(-300f, 5f), targetPoint = new Vector2(-310f, 5f) };
        // The projectile is taken from the projectile manager's pool for its code and placed at
        // its start point under the shared projectile container.
        GameObject missile = MonsterPrjctManager.ShotPrjc(1103101, shot);
        Assert.NotNull(missile.GetComponent<MissileHandlerDrone>());
        Assert.True(missile.activeSelf);
        Assert.Equal(new Vector2(-300f, 5f), (Vector2)missile.transform.position);
        Assert.Equal("AllMobprojectiles", missile.transform.parent.name);

        var burst = new StrMobExtrnEfc { code = 1103101, duration = 0.5f, point = new Vector2(-300f, 2f) };
        GameObject effect = MonsterEffectManager.RunExternalEfc(1103101, burst);
        Assert.NotNull(effect.GetComponent<mEfcHndlrUnion>());
        Assert.Equal(new Vector2(-300f, 2f), (Vector2)effect.transform.position);
        // 40 frames is longer than the effect's 0.5 s duration, so by then the effect has ended
        // and been returned.
        Frames(40);
        Assert.False(effect.activeSelf);
        // The returned effect is at the front of its code's pool, and the next request for that
        // code reuses the same object.
        Assert.Same(effect, MonsterEffectManager.dicAllExternalEfc[1103101].Peek());
        Assert.Same(effect, MonsterEffectManager.RunExternalEfc(1103101, burst));
    }

    [Fact]
    public void TheWaveRoomSpawnsItsFixedWavesByShareAndItsRandomWaveByWeight()
    {
        MapOnItsOwn();
        MonsterWaveHandler waves = Script.Find("Stage0/Map/Wave(Clone)/Inside/Waves").GetComponent<MonsterWaveHandler>();
        // The waves start when the handler is activated by hand, just as the wave door does when
        // it takes the player in.
        waves.gameObject.SetActive(true);
        List<int> Breeds() => Enumerable.Range(0, waves.transform.childCount)
            .Select(i => waves.transform.GetChild(i).GetComponent<MonsterController>().mobIdentity.selectForBreed).OrderBy(b => b).ToList();

        // Nothing has spawned after 20 frames; the first fixed wave has arrived by 40 frames.
        Frames(20);
        Assert.Empty(Breeds());
        Frames(20);
        // 0.5 s: the first fixed wave, "1/9" at "50/50" of 2.
        Assert.Equal(new[] { 1, 9 }, Breeds());
        // Each check comes 60 more frames after the previous one; the random wave adds two
        // monsters, both of breed 1 or 9, bringing the count to 4.
        Frames(60);
        // 1.5 s: the random wave, 2 drawn from "1/9" weighted 70/30.
        Assert.Equal(4, Breeds().Count);
        Assert.All(Breeds(), b => Assert.Contains(b, new[] { 1, 9 }));
        Frames(60);
        // 2 s: the second fixed wave, one great dust.
        Assert.Equal(5, Breeds().Count);
        Assert.Equal(1, Breeds().Count(b => b == 6));
        // The handler has not ended while its spawned monsters are still alive.
        Assert.False(waves.isEnd);

        // Drawn to the player far off on their left, they stop at the room's wall, on its ground.
        Frames(600);
        Transform inside = waves.transform.parent;
        Assert.All(Enumerable.Range(0, waves.transform.childCount).Select(i => waves.transform.GetChild(i).position),
            p => Assert.True(p.x > inside.position.x - 15f && p.y > inside.position.y, p.ToString()));
    }

    [Fact]
    public void OverTheSixStagesEveryKindOfTheTablesSpawnsInTheHallsOrTheWaveRooms()
    {
        var spawned = new HashSet<int>();
        for (int stage = 0; stage < Layouts.StageSceneCount; stage++)
        {
            // Each stage is loaded by itself through a fresh boot; the set of breeds spawned
            // carries over from one stage to the next.
            MapOnItsOwn(stage);
            // Each hall's spawners run (as the hall before it closes on the player), each wave room's waves (as its door wakes them).
            foreach (RoomController hall in Halls(Layouts.StageKey(stage)))
                hall.mobLocalSpawnManager.RunAllSpawner();
            Transform map = Script.Find(Layouts.StageKey(stage) + "/Map").transform;
            foreach (Transform room in Enumerable.Range(0, map.childCount).Select(map.GetChild).Where(r => r.name == "Wave(Clone)"))
                Child(Child(room, "Inside"), "Waves").gameObject.SetActive(true);
            // 200 frames let the spawns and the waves' timed spawns appear before the breeds are
            // collected.
            Frames(200);
            spawned.UnionWith(Host.All<MonsterController>().Select(m => m.mobIdentity.selectForBreed));
        }
        // The kinds of the tables and the dust colonies: every one.
        int[] kinds = UnionFactorRead.mobsDictionary.Keys.Where(k => k > 0 && k < 100 || k >= 500).ToArray();
        // The count pins the table at 49 kinds, so a change in the table fails here.
        Assert.Equal(49, kinds.Length);
        Assert.Empty(kinds.Except(spawned));
    }

    // ------------------------------------------------------------------ the rooms' parts

    /// <summary>The entrance doors hung on the halls' and the spawn room's sockets, by name ("LowRewardDoor"...).</summary>
    private static List<GameObject> Doors(string _name) => Host.All<RoomController>().Select(h => h.doorTransform)
        .Where(t => t.childCount > 0 && t.GetChild(0).name == _name).Select(t => t.GetChild(0).gameObject).ToList();

    /// <summary>Shows a special room's entrance door (its hall cleared), stands the player at it and
    /// goes through (E, once the Interactor's 0.4 s between uses has run out there); returns the
    /// room's inside once the player has arrived there.</summary>
    private static Transform Enter(Player _player, GameObject _door)
    {
        // The door is woken by hand in place of clearing its hall.
        _door.SetActive(true);
        _player.transform.position = _door.transform.position;
        // 30 frames outlast the Interactor's 0.4 s between uses (about 24 frames at 60 per second)
        // before E is pressed.
        Frames(30);
        Flow.Press("E");
        // The arrival point is the door controller's targetDoor, read by field name; its parent is
        // the room's inside, which is returned.
        Transform spot = ((Transform)Inspector.Get(_door.GetComponent<DoorController>(), "targetDoor"));
        Flow.RunUntil(() => Vector2.Distance(_player.transform.position, spot.position) < 1f, 120);
        Frames(30);
        return spot.parent;
    }

    /// <summary>Stands the player (still) at a point of a room, long enough for the Interactor's 0.4 s between uses.</summary>
    private static void StandAt(Player _player, Vector3 _at)
    {
        _player.transform.position = _at;
        // Stopping the rigidbody keeps the placed player from sliding away from the point it was
        // moved to.
        _player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Frames(30);
    }

    private static GameObject Reward(Transform _under) =>
        Host.All<ItemRegistration>().Select(i => i.gameObject).SingleOrDefault(i => Under(i.transform, _under));

    [Fact]
    public void TheLowRewardRoomsDoorWakesItsSpawnerWhichPutsOutItsItem()
    {
        Player player = ToStage();
        GameObject door = Doors("LowRewardDoor").Single();
        Transform inside = Enter(player, door);
        Transform spawner = Child(inside, "Reward");
        Assert.True(spawner.gameObject.activeSelf);
        GameObject item = Reward(inside);
        // The spawned item is a clone of the reward item's prefab, placed exactly at the spawner's
        // position.
        Assert.Equal(Layouts.ItemKey(Layouts.RewardItemCode) + "(Clone)", item.name);
        Assert.Equal((Vector2)spawner.position, (Vector2)item.transform.position);
    }

    private static TalkToNpc Talk => UIManager.Instance.talkToNpc;

    /// <summary>Taps through the open talk (each line typed out first) until it closes.</summary>
    private static void TalkThrough()
    {
        // Each tap comes 20 frames after the previous one, so the line is typed out before the
        // next tap; after 40 taps the loop stops and the assert reports a talk that never closed.
        for (int i = 0; i < 40 && Talk.UIEnabled; i++)
        {
            Frames(20);
            Flow.Do("click UI/Talk/Panel/TouchPanel");
        }
        Frames(2);
        Assert.False(Talk.UIEnabled);
    }

    [Fact]
    public void TheMiddleRewardRoomGivesItsSkillWhileLockedAndAPotionOnceItIsUnlocked()
    {
        Player player = ToStage();
        List<GameObject> doors = Doors("MiddleRewardDoor");
        Transform first = Enter(player, doors[0]);
        // While the skill is locked, the first middle reward room offers the skill as an unlock
        // object.
        GameObject skill = Host.All<InteractorUnlockItemObject>().Select(u => u.gameObject).Single(u => Under(u.transform, first));
        Assert.Equal("RewardSkill(Clone)", skill.name);
        StandAt(player, skill.transform.position);
        Flow.Press("E");
        // Taking the skill is confirmed through the saved skill state, not through the scene.
        Flow.RunUntil(() => GameManager.Instance.LoadSkillXMLFile(Layouts.RewardSkillIndex), 120);
        // The player's get-item clip (0.5 s) holds the Interactor.
        Frames(60);

        // The next middle reward room, entered with the skill unlocked, puts out a health potion instead.
        Transform second = Enter(player, doors[1]);
        Assert.DoesNotContain(Host.All<InteractorUnlockItemObject>(), u => Under(u.transform, second));
        // The potion is found through its item component, and its parent's name is the clone's.
        GameObject potion = Host.All<ConsumableItemObject>().Select(c => c.transform.parent.gameObject).Single(c => Under(c.transform, second));
        Assert.Equal("HealthPotion(Clone)", potion.name);
        // activeInHierarchy also requires the room's parents to be active, not just the potion
        // itself.
        Assert.True(potion.activeInHierarchy);
    }

    /// <summary>A lock of the high reward room (entered) and whether it has opened: its locked face
    /// gone, its unlocked face shown with the reward its spawner put out.</summary>
    private static Transform Lock(Transform _inside, string _name) => Child(_inside, _name);

    private static bool Opened(Transform _lock) =>
        !Child(_lock, "Locked").gameObject.activeSelf && Child(_lock, "Unlocked").gameObject.activeSelf && Reward(_lock) != null;

    private static void ShootAt(Transform _target, Func<bool> _until)
    {
        // Fires one frame at a time until the condition holds, or for at most 600 frames, and then
        // releases the button.
        for (int i = 0; i < 600 && !_until(); i++)
        {
            FireAt(_target.position);
        }
        UnityEngine.InputSystem.Mouse.current.SetButton("left", false);
        Frames(2);
    }

    [Fact]
    public void TheHighRewardRoomsHitLocksOpenWhenShotDownAndPutOutTheirRewards()
    {
        Player player = ToStage();
        Transform inside = Enter(player, Doors("HighRewardDoor").Single());
        foreach (string name in new[] { "DamageLock", "WeaponLock" })
        {
            Transform target = Lock(inside, name);
            Assert.False(Opened(target));
            // The player stands three units to the left of each lock and fires at it.
            StandAt(player, target.position + new Vector3(-3f, 0f, 0f));
            ShootAt(target, () => Opened(target));
            Assert.True(Opened(target), name);
            // An opened lock's collider is turned off, so further shots pass through it.
            Assert.False(target.GetComponent<Collider2D>().enabled);
        }
    }

    [Fact]
    public void TheHighRewardRoomsDashLocksOpenOnlyToADashInsideThem()
    {
        Player player = ToStage();
        Transform inside = Enter(player, Doors("HighRewardDoor").Single());
        foreach (string name in new[] { "DashLock", "DashUpwardLock" })
        {
            Transform target = Lock(inside, name);
            StandAt(player, target.position);
            // Standing in the lock for another 30 frames does not open it; only the dash does.
            Frames(30);
            Assert.False(Opened(target), name);
            Flow.Press("LeftShift");
            Frames(10);
            Assert.True(Opened(target), name);
            // 120 frames let the dash finish before the next lock is tested.
            Frames(120);
        }
    }

    [Fact]
    public void TheHighRewardRoomsUseLocksOpenToTheRightWeaponItemOrSkill()
    {
        Player player = ToStage();
        Transform inside = Enter(player, Doors("HighRewardDoor").Single());

        // Weapon 0, the start's, is held: the lock opens to the Interaction key.
        Transform weapon = Lock(inside, "WeaponUseLock");
        StandAt(player, weapon.position);
        // The starting weapon 0 is held, so E alone opens the weapon lock.
        Flow.Press("E");
        Frames(5);
        Assert.True(Opened(weapon));

        // The skill lock wants skill 0 chosen.
        Transform skill = Lock(inside, "SkillLock");
        StandAt(player, skill.position);
        Flow.Press("E");
        Frames(5);
        Assert.False(Opened(skill));
        // The skill holder is taken as the player's fourth child by index, so this depends on the
        // player's child order.
        player.transform.GetChild(3).GetComponent<EquipmentSkill>().SelectSkill(0);
        Frames(30);
        Flow.Press("E");
        Frames(5);
        Assert.True(Opened(skill));

        // The item lock wants the reward item held: the low reward room's.
        Transform item = Lock(inside, "ItemLock");
        GameObject spawner = Child(item, "Reward").gameObject;
        StandAt(player, item.position);
        Flow.Press("E");
        Frames(5);
        // Without the reward item held, E leaves the item lock's spawner inactive.
        Assert.False(spawner.activeSelf);
        Transform low = Enter(player, Doors("LowRewardDoor").Single());
        StandAt(player, Reward(low).transform.position);
        Flow.Press("E");
        // The low reward item is taken, and its code entering the drop table's item dictionary
        // confirms it is held; the 60 frames after let the get-item clip end.
        Flow.RunUntil(() => DropTableManager.Instance.itemDic.ContainsKey(Layouts.RewardItemCode), 120);
        Frames(60);
        // StandAt moves the player straight back to the high reward room's item lock, without
        // walking there.
        StandAt(player, item.position);
        Flow.Press("E");
        Frames(5);
        Assert.True(spawner.activeSelf);
        Assert.NotNull(Reward(item));
    }

    [Fact]
    public void TheShopRoomsDoorStartsItsNpcsFirstTalkAndItsNpcSellsARandomWeaponAndADamageRaise()
    {
        Player player = ToStage();
        Transform inside = Enter(player, Doors("ShopDoor").First());
        AddressableGoldNPCSpawner npc = Child(inside, "ShopNpc").GetComponent<AddressableGoldNPCSpawner>();
        Flow.RunUntil(() => Talk.UIEnabled, 120);
        // During the first talk the camera follows the NPC; after the talk it goes back to the
        // player, and the saved shop value becomes 1.
        Assert.Same(npc.transform, player.cinemachineVirtualCamera.Follow);
        TalkThrough();
        Assert.Equal(1, GameManager.Instance.LoadAIXMLFile(AIType.Shop));
        Flow.RunUntil(() => player.cinemachineVirtualCamera.Follow == player.transform, 60);

        player.Gold = 200;
        float damage = player.amplifyDamage;
        int changers = Host.All<SwitchEquipment>().Count();
        StandAt(player, npc.transform.position);
        Flow.Press("E");
        Frames(20);
        Flow.Do("click UI/Talk/Panel/Buttons/Shop");
        // Slots 0 to 2 are bought in turn, each click followed by 5 frames.
        for (int i = 0; i < 3; i++)
        {
            Flow.Do("click UI/Shop/Panel/Slot" + i);
            Frames(5);
        }
        // Item 1 (40), the random weapon and the damage raise (60 each).
        Assert.Equal(40, player.Gold);
        Assert.Equal(damage + 0.1f, player.amplifyDamage, 3);
        // The random weapon adds one equipment changer, and both bought stand objects are gone
        // from the scene.
        Assert.Equal(changers + 1, Host.All<SwitchEquipment>().Count());
        Assert.Empty(Host.All<ShopStatusItemObject>());
        Assert.Empty(Host.All<ShopRandomWeaponObject>());
    }

    [Fact]
    public void TheShopRoomsGoldStandSellsItsItemForItsShownPrice()
    {
        Player player = ToStage();
        Transform inside = Enter(player, Doors("ShopDoor").First());
        TalkThrough();
        AddressableGoldSpawner stand = Host.All<AddressableGoldSpawner>().First(s => Under(s.transform, inside));
        // The price shown on the stand is parsed as its integer value; int.Parse throws if the
        // text is not an integer.
        int price = int.Parse(Child(stand.transform, "Price").GetComponent<TMPro.TMP_Text>().text);
        // The stand's item is the registered item at the stand's x, within 0.01.
        ItemRegistration item = Host.All<ItemRegistration>().Single(i => Math.Abs(i.transform.position.x - stand.transform.position.x) < 0.01f);
        Collider2D box = item.GetComponent<Collider2D>();

        // Short of the price, E buys nothing; with it, the price is paid and the item can be taken.
        player.Gold = price - 1;
        StandAt(player, stand.transform.position);
        Flow.Press("E");
        Frames(30);
        Assert.Equal(price - 1, player.Gold);
        // An item not yet bought keeps its collider off, so it cannot be picked up.
        Assert.False(box.enabled);
        player.Gold = price;
        Flow.Press("E");
        Frames(30);
        Assert.Equal(0, player.Gold);
        Assert.True(box.enabled);
        Flow.Press("E");
        // Taking it destroys the item, which Unity's overloaded null comparison reports as null.
        Flow.RunUntil(() => item == null, 60);
    }

    [Fact]
    public void TheShopRoomsConverterTakesHealthAndDropsMoney()
    {
        Player player = ToStage();
        Transform inside = Enter(player, Doors("ShopDoor").First());
        TalkThrough();
        Transform converter = Child(inside, "Converter");
        Assert.Equal(Layouts.ConverterHealth.ToString(), Child(converter, "Health").GetComponent<TMPro.TMP_Text>().text);
        // Only drops active in the hierarchy are counted, so pooled inactive ones do not add to
        // the count.
        int drops = Host.All<ConsumableItemObject>().Count(c => c.gameObject.activeInHierarchy);
        float health = player.Health;
        StandAt(player, converter.position);
        Flow.Press("E");
        Frames(2);
        Assert.Equal(health - Layouts.ConverterHealth, player.Health);
        // Using the converter once takes the shown amount of health and drops at least two new
        // active items.
        Assert.True(Host.All<ConsumableItemObject>().Count(c => c.gameObject.activeInHierarchy) >= drops + 2);
    }

    [Fact]
    public void AHallsTurretSellsOnlyForItsPriceAndThenShootsTheNearestMonster()
    {
        Player player = ToStage();
        GoldAutomaticAttackTurret turret = Host.All<GoldAutomaticAttackTurret>().First();
        Assert.Equal(Layouts.TurretGold.ToString(), Child(turret.transform, "Price").GetComponent<TMPro.TMP_Text>().text);

        // Short of its price, E buys nothing; with it, the price is paid once.
        player.Gold = Layouts.TurretGold - 1;
        StandAt(player, turret.transform.position);
        Flow.Press("E");
        Frames(30);
        Assert.Equal(Layouts.TurretGold - 1, player.Gold);
        player.Gold = Layouts.TurretGold + 5;
        Flow.Press("E");
        // The price is taken off at once, so paying with TurretGold + 5 leaves 5.
        Assert.Equal(5, player.Gold);

        // A monster within its reach is shot.
        MonsterController mob = MonsterCreatureManager.Spawn(1, (Vector2)turret.transform.position + new Vector2(4f, 0.5f)).GetComponent<MonsterController>();
        Frames(30);
        float health = mob.mobLevelStat.curHp;
        Flow.RunUntil(() => mob.mobLevelStat.curHp < health, 120);
    }

    [Fact]
    public void AClearedHallsMagneticFieldGrowsWhileThePlayerIsAwayAndHurtsWhenItComesBack()
    {
        Player player = ToStage();
        RoomController hall = Hall(1, 0);
        WalkRightTo(player, 31f);
        ShootAll(hall);
        Flow.RunUntil(() => hall.mobLocalSpawnManager.gameObject.activeSelf == false, 300);
        Transform field = Child(Child(hall.transform, "Fields"), "MagneticField");
        GameObject effect = Child(field, "Effect").gameObject;
        // The field's effect stays hidden as long as the player is still in the cleared hall.
        Assert.False(effect.activeSelf);

        Key("A", true);
        // Walking left to x < 13 and then waiting 150 frames is long enough for the field's effect
        // to appear while the player is away.
        Flow.RunUntil(() => player.transform.position.x < 13f, 600);
        Key("A", false);
        Frames(150);
        Assert.True(effect.activeSelf);

        float health = player.Health;
        WalkRightTo(player, 18f);
        // Walking back to x = 18 brings the player into the field, which hurts it within 120
        // frames and shows the cracked-screen image.
        Flow.RunUntil(() => player.Health < health, 120);
        Assert.True(Flow.Active("UI/BrokenScreen/Image"));
        // The cracked screen fades out and hides, before the next hit.
        Flow.RunUntil(() => !Flow.Active("UI/BrokenScreen/Image"), 70);
    }

    [Fact]
    public void AHallsMovingPlatformCarriesThePlayerUpToFloorTwo()
    {
        Player player = ToStage();
        AutomaticMovingObject platform = Host.All<AutomaticMovingObject>().First();
        // Waits until the platform is at the bottom of its path (local y below 0.2) before the
        // player is placed on it.
        Flow.RunUntil(() => platform.transform.localPosition.y < 0.2f, 600);
        StandAt(player, platform.transform.position + new Vector3(0f, 0.6f, 0f));
        // Standing 0.6 above the platform makes the player a child of it, so the platform carries
        // the player as it moves.
        Flow.RunUntil(() => player.transform.parent == platform.transform, 120);
        // Near the top of its path (local y above 5.9), the player is still parented to the
        // platform and above it.
        Flow.RunUntil(() => platform.transform.localPosition.y > 5.9f, 600);
        Assert.Same(platform.transform, player.transform.parent);
        Assert.True(player.transform.position.y > platform.transform.position.y);
    }

    [Fact]
    public void AHallsLauncherThrowsThePlayerAlongItsPointsUpToFloorTwo()
    {
        Player player = ToStage();
        InteractorJumpingObject launcher = Host.All<InteractorJumpingObject>().First();
        Transform last = Child(launcher.transform, "Point2");
        StandAt(player, launcher.transform.position);
        Flow.Press("E");
        Frames(70);
        // After 70 frames the player's x matches Point2's x to one decimal place, and it is more
        // than 6 above the hall, on floor two.
        Assert.Equal(last.position.x, player.transform.position.x, 1);
        Assert.True(player.transform.position.y > launcher.transform.parent.position.y + 6f);
    }

    [Fact]
    public void TheSecondStagesResearcherShowsForItsFirstTalkOnceItsFadeEnds()
    {
        Boot();
        Flow.ToTitle();
        // A facility-management value of 1 (compared with 2 in ToStage) is the state under which
        // this stage's researcher still shows.
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 1);
        EnterLobby(() => Flow.Loaded("Main3") && GameManager.Instance.IsSceneFadeIn == false);
        // The stage is faded in directly from the lobby, without walking to the entrance.
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, Layouts.StageResearcherStage);
        Flow.RunUntil(() => Flow.Loaded(Layouts.StageKey(Layouts.StageResearcherStage)) && Talk.UIEnabled, 600);
        Transform holder = Script.Find("Stage1/StageResearcher").transform;
        Assert.True(Child(holder, "Researcher").gameObject.activeSelf);
        Assert.Same(holder, player.cinemachineVirtualCamera.Follow);
        // While the talk is open the camera follows the researcher's holder, and movement
        // activation stays at 0.
        Assert.Equal(0, EquipmentManager.Instance.Ability.Move.moveActivation);

        TalkThrough();
        Assert.True(GameManager.Instance.LoadResearcherXMLFile(Researcher.Stage));
        Assert.False(Child(holder, "Researcher").gameObject.activeSelf);
        Assert.Same(player.transform, player.cinemachineVirtualCamera.Follow);
        // 130 frames after the talk ends, movement activation has been raised to 1.
        Frames(130);
        Assert.Equal(1, EquipmentManager.Instance.Ability.Move.moveActivation);
    }
}
