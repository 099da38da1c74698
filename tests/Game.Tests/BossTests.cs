using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>
/// Issue 10: the boss scenes loaded as the game loads them (from the lobby, through GameManager),
/// each boss's intro, a pattern, its death and rewards; then the rules they rest on.
/// </summary>
public class BossTests : World
{
    /// <summary>Boots, loads the lobby as the game does, then the boss scene _index.</summary>
    private void LoadBoss(int _index)
    {
        Boot();
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 1);
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        for (int i = 0; i < 600 && (GameManager.Instance.IsSceneFadeIn || EquipmentManager.Instance == null || !EquipmentManager.Instance.IsInstantiateComplete); i++)
            Frames(1);
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, _index);
        Flow.RunUntil(() => Flow.Loaded(Layouts.BossKey(_index)) && GameManager.Instance.IsSceneFadeIn == false, 600);
    }

    private static MonsterController Boss(string _name) => GameObject.Find(_name).GetComponent<MonsterController>();

    private static HitSensor Sensor(MonsterController _boss)
    {
        return Enumerable.Range(0, _boss.transform.childCount).Select(_boss.transform.GetChild)
            .Select(c => c.GetComponent<HitSensor>()).First(h => h != null);
    }

    private static void AimAt(Vector2 _world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(_world.x, _world.y, 0f));
        Mouse.current.SetPosition(new Vector2(screen.x, screen.y));
    }

    [Fact]
    public void TheResearcherIntroShowsItsHealthItAttacksAndBothPhasesDieIntoRewardsAndTheExit()
    {
        LoadBoss(1);
        MonsterController first = Boss("ResearcherPhase1");
        Assert.Equal(Layouts.BossArenaStart.x, player.transform.position.x, 2);
        Assert.False(Flow.Active("BossUI/Bar"));

        // The talk first (a fresh save): the intro waits for it to close.
        Frames(60);
        Assert.True(UIManager.Instance.talkToNpc.UIEnabled);
        UIManager.Instance.talkToNpc.Btn_TurnOffUI();
        Frames(30);
        Assert.True(Flow.Active("BossUI/Bar"));
        Assert.Equal(900f, first.mobLevelStat.curHp);

        // It picks its patterns: something other than idle plays within a few seconds.
        Animator animator = first.GetComponent<Animator>();
        bool attacked = false;
        for (int i = 0; i < 600 && !attacked; i++)
        {
            Frames(1);
            attacked = animator.GetCurrentAnimatorStateInfo(0).IsName("ClipIdle") == false;
        }
        Assert.True(attacked);

        // A shot of the player's weapon lowers its health, and the bar follows.
        Flow.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("ClipIdle"));
        AimAt(first.transform.position);
        Mouse.current.SetButton("left", true);
        Flow.RunUntil(() => first.mobLevelStat.curHp < 900f, 60);
        Mouse.current.SetButton("left", false);

        // Down to its floor it rests (healing), and only while it rests can it be killed: then phase
        // 2 wakes, with the full bar again.
        HitSensor firstSensor = Sensor(first);
        firstSensor.Hit(10000f);
        Assert.Equal(200f, first.mobLevelStat.curHp);
        Flow.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("ClipRest"), 600);
        firstSensor.Hit(10000f);
        MonsterController second = GameObject.Find("Researcher").transform.GetChild(1).GetComponent<MonsterController>();
        Flow.RunUntil(() => second.gameObject.activeSelf && second.isOverValueInitialzaion, 300);
        Frames(5);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(1100f, second.mobLevelStat.curHp);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 1));

        // Far from it, once its 17 s are up, phase 2 sweeps the floor with its laser too.
        float health = player.Health;
        Flow.RunUntil(() => Flow.Active("Researcher/ResearcherPhase2/Laser"), 1500);
        Assert.Equal("ClipAttackType03", Current(second.GetComponent<Animator>()));
        Flow.RunUntil(() => player.Health < health, 30);
        Flow.RunUntil(() => Current(second.GetComponent<Animator>()) == "ClipIdle", 120);

        // Phase 2 at its last 0.1 dies from idle: its death effect, the four rewards, the exit door.
        Assert.Null(GameObject.Find("ExitDoor"));
        Sensor(second).Hit(10000f);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Assert.Contains(Host.All<mEfcHndlrUnion>(), e => e.name.StartsWith("BossDeath2"));
        Frames(2);
        Assert.Equal(4, Host.All<ItemRegistration>().Count(i => i.transform.position.y > 0.5f && i.transform.position.x > 0f));
        Frames(60);
        Assert.False(Flow.Active("BossUI/Bar"));
    }

    [Fact]
    public void TheTrafficWarderWalksUpAttacksAndDiesIntoRewardsTheCollectionAndTheExit()
    {
        LoadBoss(2);
        MonsterController warder = Boss("TrafficWarder");
        Animator animator = Script.Find("TrafficWarder/Body").GetComponent<Animator>();
        Assert.True(Flow.Active("BossUI/Bar"));
        Assert.Equal(3300f, warder.mobLevelStat.curHp);

        // It walks up to the player and strikes.
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 300);
        Assert.True(warder.transform.position.x < Layouts.BossPoint.x - 4f);

        // Shot down: its death clip, the four rewards, the boss collection's entry 2, the exit door.
        Sensor(warder).Hit(10000f);
        Flow.RunUntil(() => Current(animator) == "ClipEliteTrafficWrderDeath", 30);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 300);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 2));
        Frames(2);
        Assert.Equal(4, Host.All<ItemRegistration>().Count());
        Assert.Equal(SceneMode.Stage, GameObject.Find("ExitDoor").GetComponent<InteractiveLoadScene>().SceneMode);
        Assert.Equal(3, GameObject.Find("ExitDoor").GetComponent<InteractiveLoadScene>().SceneIndex);
    }

    [Fact]
    public void BelowAThirdOfItsHealthTheTrafficWarderLightsAllThreeBansOnceAndTheyGoOutAfterTenSeconds()
    {
        LoadBoss(2);
        MonsterController warder = Boss("TrafficWarder");
        Animator animator = Script.Find("TrafficWarder/Body").GetComponent<Animator>();
        warder.mobLevelStat.curHp = 900f;

        Flow.RunUntil(() => Current(animator).Contains("AtckTp4"), 900);
        Assert.Equal("ClipEliteTrafficWrderAtckTp4rby", Current(animator));
        Flow.RunUntil(() => Current(animator).Contains("Idle"), 120);
        Assert.True(Flow.Active("Player/DebuffEffects/RedLight"));
        Assert.True(Flow.Active("Player/DebuffEffects/BlueLight"));
        Assert.True(Flow.Active("Player/DebuffEffects/YellowLight"));
        // (Shot down now, so that no other ban follows.)
        Sensor(warder).Hit(10000f);
        Frames(500);
        Assert.True(Flow.Active("Player/DebuffEffects/RedLight"));
        Frames(120);
        Assert.False(Flow.Active("Player/DebuffEffects/RedLight"));
        Assert.False(Flow.Active("Player/DebuffEffects/BlueLight"));
        Assert.False(Flow.Active("Player/DebuffEffects/YellowLight"));
    }

    [Fact]
    public void NearTheTrafficWarderSwingsLeapsBansAndFallsAsTheirCooldownsEndAndFromAfarItRoars()
    {
        LoadBoss(2);
        GameObject warder = GameObject.Find("TrafficWarder");
        Animator animator = Script.Find("TrafficWarder/Body").GetComponent<Animator>();

        // The player within 5: the swing first (the shortest cooldown), the leap while it cools
        // down, a ban once the 6 s of the bans are up, the fall after its 8.5 s; never the roar.
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 300);
        Assert.Equal("ClipEliteTrafficWrderAtckTp2", Current(animator));
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 900 && !seen.Contains("ClipEliteTrafficWrderAtckTp5"); i++)
        {
            Frames(1);
            seen.Add(Current(animator));
        }
        Assert.Contains("ClipEliteTrafficWrderAtckTp1", seen);
        Assert.Contains(seen, s => s.StartsWith("ClipEliteTrafficWrderAtckTp4"));
        Assert.Contains("ClipEliteTrafficWrderAtckTp5", seen);
        Assert.DoesNotContain("ClipEliteTrafficWrderAtckTp3", seen);
        Assert.Empty(Host.All<PrjctEliteTrfcWrdrTp1>());

        // Over 5 away, its 8 s up: the roar, its shots flying.
        Flow.RunUntil(() => Current(animator) == "ClipEliteTrafficWrderIdle", 120);
        player.transform.position = new Vector3(warder.transform.position.x + (warder.transform.position.x < 0f ? 12f : -12f), 0.5f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 120);
        Assert.Equal("ClipEliteTrafficWrderAtckTp3", Current(animator));
        Flow.RunUntil(() => Host.All<PrjctEliteTrfcWrdrTp1>().Any(), 90);
    }

    [Fact]
    public void TheGuardianFiresItsPatternsAndDiesIntoTheCollectionAndTheExit()
    {
        LoadBoss(4);
        MonsterController guardian = Boss("Guardian");
        Animator animator = Script.Find("Guardian/Body").GetComponent<Animator>();
        Assert.True(Flow.Active("BossUI/Bar"));
        Assert.Equal(5000f, guardian.mobLevelStat.curHp);

        // Its patterns fire shots at the player.
        Flow.RunUntil(() => Host.All<PrjctEliteGuardianTp1>().Any() || Host.All<PrjctEliteGuardianTp2>().Any() || Host.All<PrjctEliteGuardianTp3>().Any(), 600);

        Sensor(guardian).Hit(10000f);
        Flow.RunUntil(() => Current(animator) == "ClipEliteGuardianDeath", 30);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 300);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 4));
        Frames(2);
        Assert.Equal(4, Host.All<ItemRegistration>().Count());
    }

    [Fact]
    public void TheGuardianSpraysNearCatchesAndShocksWalkingUpAndDrillsFromAStandstillAfar()
    {
        LoadBoss(4);
        GameObject guardian = GameObject.Find("Guardian");
        Animator animator = Script.Find("Guardian/Body").GetComponent<Animator>();

        // Standing by the player (within 3.5): the spread, its shots out while its muzzle flash shows.
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 600);
        Assert.Equal("ClipEliteGuardianAtckTp3", Current(animator));
        Assert.False(Flow.Active("Guardian/Body/Hand/MuzzleTp3"));
        Flow.RunUntil(() => Host.All<PrjctEliteGuardianTp3>().Any(), 60);
        Assert.True(Flow.Active("Guardian/Body/Hand/MuzzleTp3"));
        Flow.RunUntil(() => Current(animator) == "ClipEliteGuardianIdle", 120);

        // Walking up to the player (within 5): the catch, its box at the hand once the hand shows;
        // then, within 2.5, the shock throws the player back.
        player.transform.position = new Vector3(guardian.transform.position.x - 2.4f, 0.5f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 60);
        Assert.Equal("ClipEliteGuardianAtckTp4", Current(animator));
        Assert.Empty(Host.All<DmgBoxHndlrGuardianTp1>());
        Flow.RunUntil(() => Host.All<DmgBoxHndlrGuardianTp1>().Any(), 60);
        Assert.True(Flow.Active("Guardian/Body/HandTp4"));
        Frames(2);
        Assert.Equal(Script.Find("Guardian/Body/HandTp4").transform.position.x, Host.All<DmgBoxHndlrGuardianTp1>().Single().transform.position.x, 2);
        float x = player.transform.position.x;
        Flow.RunUntil(() => Current(animator) == "ClipEliteGuardianAtckTp5", 120);
        Flow.RunUntil(() => player.transform.position.x < x - 1f, 60);
        Flow.RunUntil(() => Current(animator) == "ClipEliteGuardianIdle", 120);

        // Over 4 away, from a standstill: the drill, a bullet as its muzzle flashes.
        player.transform.position = new Vector3(guardian.transform.position.x - 4.2f, 0.5f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 60);
        Assert.Equal("ClipEliteGuardianAtckTp1", Current(animator));
        Assert.Empty(Host.All<PrjctEliteGuardianTp1>());
        Flow.RunUntil(() => Flow.Active("Guardian/Body/Gun/MuzzleTp1"), 60);
        Flow.RunUntil(() => Host.All<PrjctEliteGuardianTp1>().Any(), 3);
    }

    [Fact]
    public void TheTransporterGrabsThePlayerInItsIntroFiresVolleysAndDiesIntoTheExit()
    {
        LoadBoss(3);
        MonsterController transporter = Boss("Transporter");
        Animator animator = transporter.GetComponent<Animator>();

        // Below its intro area: the intro plays, the block closes behind it, the bar shows.
        Flow.RunUntil(() => Current(animator) == "ClipTransprtrIntro", 60);
        Assert.False(Flow.Active("BossUI/Bar"));
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 300);
        Assert.True(Flow.Active("Block"));
        Assert.Equal(4500f, transporter.mobLevelStat.curHp);

        // Its non-stop volleys.
        Flow.RunUntil(() => Host.All<PrjctBossTransprtrTp1>().Any(), 600);

        // Brought down to its last 0.1, it dies once idle.
        Sensor(transporter).Hit(10000f);
        Assert.Equal(0.1f, transporter.mobLevelStat.curHp);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 3));
        Frames(2);
        Assert.Equal(4, Host.All<ItemRegistration>().Count());
    }

    [Fact]
    public void TheScrapTumorRisesSpitsRaisesHandsAndDiesIntoTheExit()
    {
        LoadBoss(0);
        MonsterController tumor = Boss("ScrapTumor");
        Animator animator = tumor.GetComponent<Animator>();

        // Its intro, then the bar.
        Assert.Equal("ClipScrapTumorIntro", Current(animator));
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        Assert.Equal(900f, tumor.mobLevelStat.curHp);

        // Hands come up from the floor and it spits.
        Flow.RunUntil(() => Host.All<PrjctBossScrapTumor>().Any(), 200);
        Flow.RunUntil(() => Host.All<PrjctSmallScrapTumorTp1>().Any(), 900);

        Sensor(tumor).Hit(10000f);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 0));
        Assert.Empty(Host.All<PrjctBossScrapTumor>());
    }

    [Fact]
    public void TheScrapWallHoldsItsPartsHealthAndGoesWithItsLastPart()
    {
        LoadBoss(0);
        MonsterController wall = Boss("ScrapWall");
        MonsterController[] parts = Enumerable.Range(0, 3).Select(i => Boss("ScrapPart" + i)).ToArray();

        // Its health is its three parts' (100 each); the player nearby wakes the parts.
        Flow.RunUntil(() => wall.mobLevelStat.curHp == 300f, 60);
        Flow.RunUntil(() => parts.All(p => Current(p.GetComponent<Animator>()) == "ClipIntroScrapPartial"), 60);
        // Standing, the parts are a wall of ground: the player walking right stops at it.
        Keyboard.current.SetKey("D", true);
        Frames(120);
        Keyboard.current.SetKey("D", false);
        Assert.InRange(player.transform.position.x, Layouts.ScrapWallX - 2f, Layouts.ScrapWallX - 0.7f);

        // Each part shot down takes its share, through its death clip; the last takes the wall.
        Sensor(parts[0]).Hit(1000f);
        Flow.RunUntil(() => wall.mobLevelStat.curHp == 200f, 10);
        Flow.RunUntil(() => Current(parts[0].GetComponent<Animator>()) == "ClipDeathScrapPartial", 10);
        Flow.RunUntil(() => parts[0].gameObject.activeSelf == false, 120);
        Assert.True(wall.gameObject.activeSelf);
        Sensor(parts[1]).Hit(1000f);
        Sensor(parts[2]).Hit(1000f);
        Flow.RunUntil(() => wall.gameObject.activeSelf == false, 120);
        Assert.True(Boss("ScrapTumor").gameObject.activeSelf);
    }

    [Fact]
    public void TheResearcherDropsOnThePlayersSideOrCentreLasersFromAfarAndRestsOnlyAtItsHealthFloor()
    {
        // The player right of it, left of it, under it: its first pattern is the drop of that side.
        foreach ((float x, string clip, bool far) in new[] { (9f, "ClipAttackType02", true), (-1f, "ClipAttackType01", true), (4.5f, "ClipAttackType06", false) })
        {
            LoadResearcherMet();
            MonsterController first = Boss("ResearcherPhase1");
            Animator animator = first.GetComponent<Animator>();
            player.transform.position = new Vector3(x, 0.5f, 0f);
            Flow.RunUntil(() => Current(animator) != "ClipWait" && Current(animator) != "ClipIdle", 300);
            Assert.Equal(clip, Current(animator));

            // Over 2 away, once its 4 s are up, its laser sweeps the floor and hits the player; never
            // with the player under it.
            float health = player.Health;
            for (int i = 0; i < 300 && !Flow.Active("Researcher/ResearcherPhase1/Laser"); i++)
                Frames(1);
            Assert.Equal(far, Flow.Active("Researcher/ResearcherPhase1/Laser"));
            if (far)
                Flow.RunUntil(() => player.Health < health, 30);

            // At its floor it rests instead, whatever the side.
            Flow.RunUntil(() => Current(animator) == "ClipIdle", 300);
            Sensor(first).Hit(10000f);
            Flow.RunUntil(() => Current(animator) != "ClipIdle", 300);
            Assert.Equal("ClipRest", Current(animator));
        }
    }

    /// <summary>The Researcher's scene with its talk had before: its intro starts a second after the load.</summary>
    private void LoadResearcherMet()
    {
        Boot();
        GameManager.Instance.SaveResearcherXMLFile(Researcher.Boss, true);
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 1);
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        for (int i = 0; i < 600 && (GameManager.Instance.IsSceneFadeIn || EquipmentManager.Instance == null || !EquipmentManager.Instance.IsInstantiateComplete); i++)
            Frames(1);
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 1);
        Flow.RunUntil(() => Flow.Loaded(Layouts.BossKey(1)) && GameManager.Instance.IsSceneFadeIn == false, 600);
    }

    [Fact]
    public void TheFinalMapsEndingIsMainFiveOrWithSkillElevenTheAnemoneFightThenMainSix()
    {
        // Without skill 11 the hidden trigger stays shut: walking right reaches the ending, main 5.
        LoadBoss(Layouts.FinalMapIndex);
        Walk(() => Flow.Loaded(Layouts.MainKey(5)));
        Assert.False(Flow.Loaded(Layouts.MainKey(6)));

        // With skill 11 the trigger plays the boss intro and brings the player to the Anemone.
        LoadBoss(Layouts.FinalMapIndex);
        player.transform.GetChild(3).GetComponent<EquipmentSkill>().SelectSkill(11);
        Walk(() => Flow.Active("BossIntro"));
        Keyboard.current.SetKey("D", false);
        Flow.RunUntil(() => player.transform.position.x > 200f, 600);
        MonsterController anemone = Boss("AnemoneBody");
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 300);
        Assert.Equal(8500f, anemone.mobLevelStat.curHp);

        // Shot down, it dies from idle, and the player is brought back to walk on to main 6.
        Sensor(anemone).Hit(100000f);
        Flow.RunUntil(() => player.transform.position.x < 100f, 900);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 6));
        Walk(() => Flow.Loaded(Layouts.MainKey(6)));
    }

    /// <summary>Holds D (walking right) until the condition holds.</summary>
    private static void Walk(System.Func<bool> _until)
    {
        Keyboard.current.SetKey("D", true);
        Flow.RunUntil(_until, 900);
        Keyboard.current.SetKey("D", false);
    }

    [Fact]
    public void TheAnemoneChopsOnThePlayersSideSpraysBothSidesAndLasersAsTheirCooldownsCome()
    {
        // With skill 11, from beside the hidden trigger to the Anemone's arena.
        LoadBoss(Layouts.FinalMapIndex);
        player.transform.GetChild(3).GetComponent<EquipmentSkill>().SelectSkill(11);
        player.transform.position = new Vector3(Layouts.AnemoneTriggerX - 1f, 1f, 0f);
        Walk(() => Flow.Active("BossIntro"));
        Flow.RunUntil(() => player.transform.position.x > 200f, 600);
        GameObject anemone = GameObject.Find("Anemone");
        Animator animator = anemone.GetComponent<Animator>();
        string[] areas = { "ChopLeft", "ChopRight", "SprayLeft", "SprayRight", "Fog1", "Fog2" };
        System.Func<string[]> shown = () => areas.Where(a => Flow.Active("Anemone/" + a)).ToArray();

        // The player far on its left: first (6 s) the chop of that side, then (7 s) the spray on
        // both sides, then (9 s) the laser with its fog; each area only while its clip shows it.
        player.transform.position = new Vector3(anemone.transform.position.x - 14f, 110f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Chop") || Current(animator).Contains("Spray") || Current(animator).Contains("Laser"), 600);
        Assert.Equal("ClipAnemoneChopTp1", Current(animator));
        Assert.Empty(shown());
        Flow.RunUntil(() => shown().Any(), 90);
        Assert.Equal(new[] { "ChopLeft" }, shown());
        Flow.RunUntil(() => Current(animator) == "ClipAnemoneSpray", 300);
        Flow.RunUntil(() => shown().Any(), 90);
        Assert.Equal(new[] { "SprayLeft", "SprayRight" }, shown());
        Flow.RunUntil(() => Current(animator).Contains("Laser"), 300);
        Flow.RunUntil(() => shown().Any(), 90);
        Assert.StartsWith("Fog", Assert.Single(shown()));
        Flow.RunUntil(() => Current(animator) == "ClipAnemoneIdle", 120);
        Assert.Empty(shown());

        // The player on its right, within reach: the next chop is the right one, and it hits.
        player.transform.position = new Vector3(anemone.transform.position.x + 4f, 110f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Chop"), 600);
        Assert.Equal("ClipAnemoneChopTp2", Current(animator));
        float health = player.Health;
        Flow.RunUntil(() => Flow.Active("Anemone/ChopRight"), 90);
        Flow.RunUntil(() => player.Health < health, 5);
    }

    [Fact]
    public void TheBlasphemerSowsTimeSlowFieldsThenItsSecondPhaseStopsTimeAndDiesIntoTheWayToTheFinalMap()
    {
        LoadBoss(5);
        MonsterController blasphemer = Boss("Blasphemer");
        Animator animator = blasphemer.GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        Assert.Equal(5500f, blasphemer.mobLevelStat.curHp);

        // Three seconds into its right stance it sows eight time-slow fields.
        Flow.RunUntil(() => Host.All<DmgBoxBlaspTimeSlow>().Count() == 8, 400);
        // Stepping into one (past its half-second arming) slows the player.
        Frames(40);
        player.transform.position = Host.All<DmgBoxBlaspTimeSlow>().First().transform.position;
        Flow.RunUntil(() => Flow.Active("Player/DebuffEffects/SlowDown"), 30);
        Assert.Equal(7, Host.All<DmgBoxBlaspTimeSlow>().Count());

        // It turns to its left stance after five.
        Flow.RunUntil(() => Current(animator) == "Left_Idle", 600);

        // Down to its last 0.1 it ends phase 1 from idle; the end of that clip wakes phase 2.
        Sensor(blasphemer).Hit(100000f);
        Assert.Equal(0.1f, blasphemer.mobLevelStat.curHp);
        MonsterController second = Script.Find("BlasphemerPhase2").GetComponent<MonsterController>();
        Flow.RunUntil(() => Current(animator) == "ClipBlaspPaseFstOver", 600);
        Flow.RunUntil(() => Flow.Active("BossUI/Bar") == false, 120);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 5));
        Flow.RunUntil(() => second.gameObject.activeSelf, 200);
        Assert.False(blasphemer.gameObject.activeSelf);
        Assert.Null(GameObject.Find("ExitDoor"));
        TheSecondPhaseStopsTimeAndDiesIntoTheWayToTheFinalMap(second);
    }

    /// <summary>
    /// Boss 5's phase 2, just woken: its intro shows the full bar; its shock sows six time-stop
    /// fields, and one stops the player; at its last 0.1 it dies from idle into the rewards and the exit.
    /// </summary>
    private void TheSecondPhaseStopsTimeAndDiesIntoTheWayToTheFinalMap(MonsterController _second)
    {
        Animator animator = _second.GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        Assert.Equal(5500f, _second.mobLevelStat.curHp);
        Assert.True(Flow.Active("BlasphemerPhase2/Light"));

        Flow.RunUntil(() => Host.All<DmgBoxBlaspTimeStop>().Count() == 6, 900);
        Assert.Equal("ClipBlaspShock_1", Current(animator));
        Frames(40);
        player.transform.position = Host.All<DmgBoxBlaspTimeStop>().First().transform.position;
        Flow.RunUntil(() => Flow.Active("Player/DebuffEffects/TimeStop"), 30);

        Flow.RunUntil(() => Current(animator) == "Pase_2_Idle", 300);
        Sensor(_second).Hit(100000f);
        Assert.Equal(0.1f, _second.mobLevelStat.curHp);
        Flow.RunUntil(() => Current(animator) == "Pase_2_Die", 300);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Frames(2);
        Assert.Equal(4, Host.All<ItemRegistration>().Count());
        InteractiveLoadScene exit = GameObject.Find("ExitDoor").GetComponent<InteractiveLoadScene>();
        Assert.Equal(SceneMode.Boss, exit.SceneMode);
        Assert.Equal(Layouts.FinalMapIndex, exit.SceneIndex);
    }

    private static string Current(Animator _animator)
    {
        foreach (var state in _animator.runtimeAnimatorController.states)
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName(state.name))
                return state.name;
        return "?";
    }
}
