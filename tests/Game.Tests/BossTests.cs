using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>
/// The boss scenes loaded as the game loads them (from the lobby, through GameManager),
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

        // Its drop waits its 3.5 s between drops.
        Animator secondAnimator = second.GetComponent<Animator>();
        bool Dropping() => Current(secondAnimator) == "ClipAttackType01" || Current(secondAnimator) == "ClipAttackType02";
        Flow.RunUntil(Dropping, 600);
        Flow.RunUntil(() => Current(secondAnimator) == "ClipIdle", 300);
        for (int i = 0; i < 150; i++)
        {
            Frames(1);
            Assert.False(Dropping());
        }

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

        // It walks up to the player and strikes: its swing's stick hits.
        Flow.RunUntil(() => Current(animator).Contains("Atck"), 300);
        Assert.True(warder.transform.position.x < Layouts.BossPoint.x - 4f);
        Flow.RunUntil(() => player.Health < 100f, 60);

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
    public void TheTrafficWardersLeapHitsThePlayerItComesUponAndThrowsThemUp()
    {
        LoadBoss(2);
        MonsterController warder = Boss("TrafficWarder");
        Animator animator = Script.Find("TrafficWarder/Body").GetComponent<Animator>();

        // Its leap, after its first swing: while it leaps its box is out; the player in it is hit
        // and thrown up.
        Flow.RunUntil(() => Current(animator) == "ClipEliteTrafficWrderAtckTp1", 300);
        Assert.False(Flow.Active("TrafficWarder/Body/LeapBox"));
        Flow.RunUntil(() => Flow.Active("TrafficWarder/Body/LeapBox"), 60);
        float health = player.Health;
        player.transform.position = warder.transform.position;
        Flow.RunUntil(() => player.Health < health, 5);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0f);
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
    public void TheTransportersJamAndArrivalFireFromTheirMuzzlesAndHitThePlayer()
    {
        LoadBoss(3);
        MonsterController transporter = Boss("Transporter");
        Animator animator = transporter.GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 400);

        // Its first pattern, the jam: its muzzle comes out and fires volleys of shells down to the
        // left, onto the player.
        player.transform.position = new Vector3(-3f, 0.5f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Jam"), 300);
        var shells = new System.Collections.Generic.HashSet<PrjctBossTransprtrTp2>();
        Flow.RunUntil(() =>
        {
            shells.UnionWith(Host.All<PrjctBossTransprtrTp2>());
            return Current(animator) == AniCtrlScriptTransptr.CLIP_IDLE;
        }, 120);
        Assert.True(shells.Count > 11);
        Assert.True(player.Health < 100f);

        // The jam ready again, the arrival comes before it. Its five muzzles come out in turn, each
        // firing once up and down (the straight-up shots still rise over them); the player under the
        // last is hit.
        player.transform.position = new Vector3(8f, 0.5f, 0f);
        Flow.RunUntil(() => Current(animator).Contains("Arrival"), 600);
        float health = player.Health;
        Flow.RunUntil(() => Current(animator) == AniCtrlScriptTransptr.CLIP_IDLE, 120);
        foreach (float x in new[] { -8f, -4f, 0f, 4f, 8f })
            Assert.Contains(Host.All<PrjctBossTransprtrTp1>(), s => s.transform.position.x == x && s.transform.position.y > 3f);
        Assert.True(player.Health < health);
    }

    [Fact]
    public void TheTransportersHeavyPatternsWaitForTheJamAndItRagesOnceAtTwoThousand()
    {
        LoadBoss(3);
        MonsterController transporter = Boss("Transporter");
        Animator animator = transporter.GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 400);
        player.transform.position = new Vector3(14f, 0.5f, 0f);
        bool Idle() => Current(animator) == AniCtrlScriptTransptr.CLIP_IDLE;

        // Its own run (the cooldowns start and restart at random): the arrival and the derailment
        // hang under the jam, so each comes only once the jam's 5 s have run since the jam last
        // ended; above 2000 health, never the rage.
        int jamEnded = int.MinValue / 2;
        var heavy = new System.Collections.Generic.HashSet<string>();
        string last = Current(animator);
        for (int i = 0; i < 1800; i++)
        {
            Frames(1);
            string clip = Current(animator);
            if (last.Contains("Jam") && clip != last)
                jamEnded = Host.Frame;
            if (clip != last && (clip.Contains("Arrival") || clip.Contains("Detrailment")))
            {
                Assert.True(Host.Frame - jamEnded >= 295, clip + " " + (Host.Frame - jamEnded) + " frames after the jam");
                heavy.Add(clip.Contains("Arrival") ? "Arrival" : "Detrailment");
            }
            Assert.NotEqual(AniCtrlScriptTransptr.CLIP_Rage, clip);
            last = clip;
        }
        Assert.Equal(2, heavy.Count);

        // At 2000 the rage, which burns the grid and lowers its resistance by 0.5; then, still at
        // 2000, its next pattern is not the rage again.
        transporter.mobLevelStat.curHp = 2000f;
        float resistance = transporter.mobLevelStat.curResistance;
        Flow.RunUntil(() => Current(animator) == AniCtrlScriptTransptr.CLIP_Rage, 600);
        Flow.RunUntil(Idle, 200);
        Assert.True(GameObject.Find("Grid").GetComponent<Animator>().GetBool("startBurn"));
        Assert.Equal(resistance - 0.5f, transporter.mobLevelStat.curResistance, 3);
        Flow.RunUntil(() => !Idle(), 600);
        Assert.NotEqual(AniCtrlScriptTransptr.CLIP_Rage, Current(animator));
    }

    [Fact]
    public void TheTransportersBodyHitsThePlayerInItHarderTheFasterItMoves()
    {
        LoadBoss(3);
        MonsterController transporter = Boss("Transporter");
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 400);
        Transform body = transporter.transform;
        void Step(float _move, bool _in)
        {
            body.position += new Vector3(_move, 0f, 0f);
            player.transform.position = _in ? body.position : new Vector3(-15f, 0.5f, 0f);
            Frames(1);
        }

        // Still, it barely hurts the player in it; moving (as its clips move it), its hit is heavy.
        float health = player.Health;
        for (int i = 0; i < 40; i++)
            Step(0f, true);
        Assert.InRange(player.Health, health - 1f, health);
        Flow.RunUntil(() => !player.IsInvincibility, 300);
        health = player.Health;
        for (int i = 0; i < 6; i++)
            Step(-0.5f, false);
        for (int i = 0; i < 10 && player.Health == health; i++)
            Step(-0.5f, true);
        Assert.True(player.Health <= health - 5f);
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

        // Hands come up from the floor and it spits; a spit falls back under its gravity.
        Flow.RunUntil(() => Host.All<PrjctBossScrapTumor>().Any(), 200);
        Flow.RunUntil(() => Host.All<PrjctSmallScrapTumorTp1>().Any(), 900);
        Rigidbody2D spit = Host.All<PrjctSmallScrapTumorTp1>().First().GetComponent<Rigidbody2D>();
        Flow.RunUntil(() => spit.velocity.y < 0f, 120);

        Sensor(tumor).Hit(10000f);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Assert.True(GameManager.Instance.GetUnlockCollectionXML(Collection.Boss, 0));
        Assert.Empty(Host.All<PrjctBossScrapTumor>());
    }

    [Fact]
    public void TheScrapTumorsSecondScreamCallsFiveCellDustsAndItsThirdAGreatDust()
    {
        LoadBoss(0);
        MonsterController tumor = Boss("ScrapTumor");
        Animator animator = tumor.GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        MonsterController[] Called(int _breed) => Host.All<MonsterController>().Where(m => m.mobIdentity.selectForBreed == _breed && m.mobLevelStat.curHp > 0f).ToArray();

        // The screams 2 and 3 hang under the scream 1, and a scream waits while its limit of called
        // monsters is out (six scraps for the 1, seven cell dusts for the 2, three great dusts for the
        // 3): the player shoots down all it calls but the held ones, till they see the player. The
        // clip that was playing as they did is returned.
        string RunTillReleased(MonsterController[] _held)
        {
            string clip = Current(animator);
            for (int i = 0; i < 2400 && !_held.Any(m => m.isPlayerInSight); i++)
            {
                foreach (MonsterController called in new[] { 1, 2, 4, 6 }.SelectMany(Called).Except(_held))
                    Sensor(called).Hit(10000f);
                clip = Current(animator);
                Frames(1);
            }
            Assert.All(_held, m => Assert.True(m.isPlayerInSight));
            return clip;
        }

        // Its scream-2 clip (the first shot plays it too): five cell dusts out of mouth 2, blind until
        // the scream 2 itself ends, then all at once on the player.
        Flow.RunUntil(() => Current(animator) == AnimCtrlrScrapTumor.CLIP_SCREAM_TP2, 600);
        Flow.RunUntil(() => Called(4).Length == 5, 120);
        MonsterController[] five = Called(4);
        Vector3 mouth2 = Script.Find("ScrapTumor/Mouth2").transform.position;
        Assert.All(five, m => Assert.InRange(Vector3.Distance(mouth2, m.transform.position), 0f, 0.5f));
        Assert.All(five, m => Assert.False(m.isPlayerInSight));
        Assert.Equal(AnimCtrlrScrapTumor.CLIP_SCREAM_TP2, RunTillReleased(five));

        // Its scream-3 clip (the second shot plays it too): a great dust, tracking, and two more cell
        // dusts. The scream 3's own clip lets its great dust go as it ends; the shot's holds it past
        // its end, until the scream 3 itself ends: then it sees the player and moves as usual.
        MonsterController great = null;
        for (int i = 0; i < 3 && (great == null || great.isPlayerInSight); i++)
        {
            Flow.RunUntil(() => Current(animator) == AnimCtrlrScrapTumor.CLIP_SCREAM_TP3, 900);
            int cells = Called(4).Length;
            Flow.RunUntil(() => Called(6).Any(m => !m.isPlayerInSight), 120);
            great = Called(6).Single(m => !m.isPlayerInSight);
            Assert.Equal(MobMoveStateGroup.Track, great.refCollector.p_moveState);
            Assert.Equal(cells + 2, Called(4).Length);
            Flow.RunUntil(() => Current(animator) == AnimCtrlrScrapTumor.CLIP_IDLE, 120);
        }
        Assert.False(great.isPlayerInSight);
        Assert.Equal(AnimCtrlrScrapTumor.CLIP_SCREAM_TP3, RunTillReleased(new[] { great }));
        Assert.Equal(MobMoveStateGroup.General, great.refCollector.p_moveState);
    }

    [Fact]
    public void TheScrapTumorsScream2WaitsWhileSevenCellDustsAreOut()
    {
        LoadBoss(0);
        Animator animator = Boss("ScrapTumor").GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);

        // Seven cell dusts out (scream 2's limit): the five its scream-2 clip calls (the first shot
        // plays it) stay blind, as no scream 2 comes to release them before scream 1 does.
        for (int i = 0; i < 7; i++)
            MonsterCreatureManager.Spawn(4, new Vector2(0f, 3f));
        Flow.RunUntil(() => Current(animator) == AnimCtrlrScrapTumor.CLIP_SCREAM_TP2, 600);
        Flow.RunUntil(() => Current(animator) == AnimCtrlrScrapTumor.CLIP_SCREAM_TP1, 900);
        Assert.Equal(5, Host.All<MonsterController>().Count(m => m.mobIdentity.selectForBreed == 4 && !m.isPlayerInSight));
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
    public void TheFirstBossDropsItsSkillAsItsDeathStartsUnlessTheSaveFileHasIt()
    {
        // Its death starts: the skill drops where its spawner stands; picked up, the save file has it.
        LoadBoss(0);
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        Assert.Empty(Host.All<InteractorUnlockItemObject>());
        Sensor(Boss("ScrapTumor")).Hit(10000f);
        Flow.RunUntil(() => Host.All<InteractorUnlockItemObject>().Any(), 600);
        InteractorUnlockItemObject skill = Host.All<InteractorUnlockItemObject>().Single();
        Assert.Equal(Layouts.BossSkillX, skill.transform.position.x, 2);
        player.transform.position = skill.transform.position;
        Frames(5);
        Press("E", 2, 3);
        Assert.True(GameManager.Instance.LoadSkillXMLFile(Layouts.BossSkillIndex));

        // The next time (the save file has it), nothing drops.
        LoadBoss(0);
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        Assert.True(GameManager.Instance.LoadSkillXMLFile(Layouts.BossSkillIndex));
        Sensor(Boss("ScrapTumor")).Hit(10000f);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Frames(5);
        Assert.Empty(Host.All<InteractorUnlockItemObject>());
    }

    /// <summary>Loads the lobby, then stage 0, as the game does.</summary>
    private void LoadStage()
    {
        LoadLobby(0);
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 0);
        Flow.RunUntil(() => Flow.Loaded(Layouts.StageKey(0)) && GameManager.Instance.IsSceneFadeIn == false, 600);
    }

    [Fact]
    public void AStagesTeleportNpcTakesThePlayerWhoPaysItsPriceByLevelToTheStagesBoss()
    {
        LoadStage();
        GameManager.Instance.SceneLevel = 1;

        // Its talk in teleport mode: the last line shows the Teleport button with the price, 20 at
        // level 1, 30 more a level.
        void Talk()
        {
            // (Past the interaction's 0.3 s lock since the last talk.)
            player.transform.position = new Vector3(Layouts.BossNpcX, 0.5f, 0f);
            Frames(30);
            Press("E", 2, 3);
            Assert.True(UIManager.Instance.talkToNpc.UIEnabled);
            for (int line = 0; line < 2; line++)
            {
                Frames(20);
                Flow.Do("click UI/Talk/Panel/TouchPanel");
            }
            Frames(20);
            Assert.True(Flow.Active("UI/Talk/Panel/Buttons/Teleport"));
        }
        Talk();
        Assert.Equal("20", Flow.Text("UI/Talk/Panel/Buttons/Teleport/Money"));
        Flow.Do("click UI/Talk/Panel/Buttons/Exit");
        GameManager.Instance.SceneLevel = 3;
        Talk();
        Assert.Equal("80", Flow.Text("UI/Talk/Panel/Buttons/Teleport/Money"));

        // Too poor: the talk closes, nothing else.
        player.Gold = 50;
        Flow.Do("click UI/Talk/Panel/Buttons/Teleport");
        Assert.False(UIManager.Instance.talkToNpc.UIEnabled);
        Assert.Equal(50, player.Gold);
        Assert.False(GameManager.Instance.IsSceneFadeIn);

        // Paying: to boss 0.
        player.Gold = 100;
        Talk();
        Flow.Do("click UI/Talk/Panel/Buttons/Teleport");
        Assert.Equal(20, player.Gold);
        Flow.RunUntil(() => Flow.Loaded(Layouts.BossKey(0)) && GameManager.Instance.IsSceneFadeIn == false, 600);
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

            // Over 2 away, once its 4 s are up, its laser sweeps the floor and hits the player, and
            // its burst (6.5 s) takes the laser's next turn; never with the player under it.
            float health = player.Health;
            for (int i = 0; i < 300 && !Flow.Active("Researcher/ResearcherPhase1/Laser"); i++)
                Frames(1);
            Assert.Equal(far, Flow.Active("Researcher/ResearcherPhase1/Laser"));
            if (far)
            {
                Flow.RunUntil(() => player.Health < health, 30);
                Flow.RunUntil(() => Current(animator) != "ClipAttackType03", 100);
                Flow.RunUntil(() => Current(animator) == "ClipAttackType04" || Current(animator) == "ClipAttackType03", 400);
                Assert.Equal("ClipAttackType04", Current(animator));
            }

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

    [Fact]
    public void TheFinalMapsSmallBlasphemerWakesBehindItsBlocksFiresItsVolleysAndDies()
    {
        // Asleep, it cannot be hit; walking into its blocks wakes it and opens it to shots.
        LoadBoss(Layouts.FinalMapIndex);
        MonsterController small = Boss("SmallBlasphemer");
        Sensor(small).Hit(1000f);
        Assert.Equal(6000f, small.mobLevelStat.curHp);
        Animator block = Script.Find("SmallBlasphemerEntry/SmallBlasphemerBlock").GetComponent<Animator>();
        Key("A", true);
        Flow.RunUntil(() => block.GetBool("readyForIntro"), 300);
        Key("A", false);
        Sensor(small).Hit(1000f);
        Assert.Equal(5200f, small.mobLevelStat.curHp, 0);

        // Its rain, then its converging volley: each plays its clip and fills the air with shots.
        Animator animator = small.GetComponent<Animator>();
        Flow.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName(AniCtrlScriptSmallBlasphmr.CLIP_ATTACK_TP2), 1500);
        Frames(30);
        Assert.Contains(Host.All<ProjectileHndlrStatueArm>(), p => p.gameObject.activeInHierarchy);
        Flow.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName(AniCtrlScriptSmallBlasphmr.CLIP_ATTACK_TP1), 1500);
        Frames(30);
        Assert.Contains(Host.All<ProjectileHndlrStatueSpace>(), p => p.gameObject.activeInHierarchy);

        // Shot down, it plays its death clip and goes.
        Sensor(small).Hit(100000f);
        Flow.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName(AniCtrlScriptSmallBlasphmr.CLIP_DEATH), 600);
        Flow.RunUntil(() => !small.gameObject.activeInHierarchy, 600);
        Assert.False(small.gameObject.activeInHierarchy);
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
    public void WhileABossSceneIsLoadedTheMoneyIsHiddenAndLeavingItBringsItBack()
    {
        // The final map: no health bar to hide it.
        LoadBoss(Layouts.FinalMapIndex);
        Frames(30);
        Assert.False(Flow.Active("UI/HUD/Money/MoneyPanel"));
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 0);
        Flow.RunUntil(() => Flow.Loaded(Layouts.StageKey(0)) && GameManager.Instance.IsSceneFadeIn == false, 600);
        Assert.True(Flow.Active("UI/HUD/Money/MoneyPanel"));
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
        // It bleeds 5 a second.
        Frames(125);
        Assert.Equal(5490f, _second.mobLevelStat.curHp);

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

    [Fact]
    public void TheBlasphemersFirstPhaseStrikesShootsLasersAndHolesAndDropsWreckage()
    {
        LoadBoss(5);
        Animator animator = Boss("Blasphemer").GetComponent<Animator>();
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);

        // Its right stance, the player left of it: the thunder of the left strikes the player.
        Flow.RunUntil(() => Current(animator) == "ClipBlaspThunder_2", 300);
        Flow.RunUntil(() => player.Health < 100f, 60);
        Assert.True(Flow.Active("BulletPannelForBoss/Thunder1"));

        // Its left stance: the camera steal (in the crack lasers' turn) stops the player at the
        // arena's centre; a crack laser, then the vertical lasers, each hurting the player put in it;
        // then the hole shot's bullets.
        Flow.RunUntil(() => Current(animator).StartsWith("ClipBlaspStealCam_"), 900);
        Flow.RunUntil(() => Flow.Active("Player/DebuffEffects/TimeStop"), 60);
        Assert.Equal(Vector2.zero, (Vector2)player.transform.position);
        player.GetComponent<DebuffController>().StartTimeStop(0f);
        Frames(2);
        StandInLaser("Crack");
        StandInLaser("VerticalLaser");
        Flow.RunUntil(() => Host.All<BulletBoxBlaspHole>().Any(), 200);

        // Its next right stance (the player out of harm until then; the time thunder, ready since its
        // 10 seconds, is a right stance's pattern and waits), the thunder ready: the player left of
        // it, the great wreckage falls on the player; under it, the wreckage rains; then the thunder,
        // and while it cools the time thunder stops the player.
        player.IsInvincibility = true;
        player.transform.position = new Vector3(Layouts.BossArenaStart.x, 0.5f, 0f);
        Flow.RunUntil(() =>
        {
            Assert.False(Current(animator).StartsWith("ClipBlaspThunderTime_"));
            return Current(animator) == "ClipBlaspGreatWreckage";
        }, 1500);
        player.IsInvincibility = false;
        player.Health = 100f;
        Flow.RunUntil(() => player.Health < 100f, 60);
        Assert.True(Flow.Active("BulletPannelForBoss/GreatWreckage"));
        player.Health = 100f;
        player.transform.position = new Vector3(Layouts.BossPoint.x, 0.5f, 0f);
        Flow.RunUntil(() => Host.All<BulletBoxBlaspWreckage>().Count() == 6, 200);
        Flow.RunUntil(() => Current(animator).StartsWith("ClipBlaspThunderTime_"), 400);
        Flow.RunUntil(() => Flow.Active("Player/DebuffEffects/TimeStop"), 30);
    }

    /// <summary>Runs until a laser named _kind* shows, puts the player in it and sees it hurt.</summary>
    private void StandInLaser(string _kind)
    {
        Flow.RunUntil(() => Host.All<DmgBoxBlaspLaser>().Any(l => l.name.StartsWith(_kind)), 600);
        player.transform.position = Host.All<DmgBoxBlaspLaser>().First(l => l.name.StartsWith(_kind)).transform.position;
        float health = player.Health;
        Flow.RunUntil(() => player.Health < health, 10);
    }

    [Fact]
    public void TheBlasphemersThunderGoesByThePlayersSideAndItsDropsOnlyTakeTheTurnOfAReadyThunder()
    {
        // The player right of it or under it: its first attack is that side's thunder (the drops'
        // cooldowns, 10 and 6 seconds, have not run yet).
        Animator animator = null;
        foreach ((float x, string clip) in new[] { (10f, "ClipBlaspThunder_1"), (Layouts.BossPoint.x, "ClipBlaspThunder_3") })
        {
            LoadBoss(5);
            animator = Boss("Blasphemer").GetComponent<Animator>();
            player.transform.position = new Vector3(x, 0.5f, 0f);
            Flow.RunUntil(() => Current(animator).StartsWith("ClipBlasp"), 500);
            Assert.Equal(clip, Current(animator));
        }

        // Under it, the wreckage rain's cooldown runs out in this stance, but the rain only takes the
        // turn of a ready thunder (its 4 seconds not run again before the stance ends): no rain.
        Flow.RunUntil(() =>
        {
            Assert.False(Current(animator).StartsWith("ClipBlaspWreckage"));
            return Current(animator) == "RightToLeft";
        }, 400);
    }


    /// <summary>Boss 5's scene with phase 1 shot down at once: phase 2 as its intro shows the bar.</summary>
    private MonsterController WakeTheSecondPhase()
    {
        LoadBoss(5);
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 200);
        Sensor(Boss("Blasphemer")).Hit(100000f);
        MonsterController second = Script.Find("BlasphemerPhase2").GetComponent<MonsterController>();
        Flow.RunUntil(() => second.gameObject.activeSelf, 900);
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 300);
        return second;
    }

    /// <summary>Runs until phase 2 next goes from idle into a pattern; its clip.</summary>
    private static string NextPattern(Animator _animator)
    {
        Flow.RunUntil(() => Current(_animator) == "Pase_2_Idle", 300);
        Flow.RunUntil(() => Current(_animator) != "Pase_2_Idle", 900);
        return Current(_animator);
    }

    /// <summary>Runs past phase 2's shakes until its next other pattern; its clip.</summary>
    private static string NextPatternPastShakes(Animator _animator)
    {
        string next = NextPattern(_animator);
        while (next.StartsWith("ClipBlaspShake"))
            next = NextPattern(_animator);
        return next;
    }

    /// <summary>
    /// Boss 5's phase 2 by its tree: it shakes wreckage down over the arena's middle until its shock
    /// is due (ten seconds); the gather and the chop (due at fifteen and eighteen) wait under the
    /// shock and come in its place when it is due again, one after the other, then the shock. The
    /// gather strikes the player below the boss; the chop hits them there and throws them up.
    /// </summary>
    [Fact]
    public void TheBlasphemersSecondPhaseShakesUntilItsShockIsDueThenGathersAndChopsInItsPlace()
    {
        Animator animator = WakeTheSecondPhase().GetComponent<Animator>();
        // Out of the wreckage's way (it falls over the arena's middle), the player sees it fall.
        player.transform.position = new Vector3(-15f, 0.5f, 0f);
        Assert.StartsWith("ClipBlaspShake", NextPattern(animator));
        Flow.RunUntil(() => Host.All<BulletBoxBlaspWreckage>().Any(), 90);
        Transform piece = Host.All<BulletBoxBlaspWreckage>().First().transform;
        float height = piece.position.y;
        Frames(5);
        Assert.InRange(piece.position.y, 5f, height - 0.5f);

        // The shock at ten seconds; the gather, due at fifteen, only when the shock is due again.
        Assert.Equal("ClipBlaspShock_1", NextPatternPastShakes(animator));
        Flow.RunUntil(() => Current(animator) == "Pase_2_Idle", 300);
        int shockOver = Host.Frame;
        Assert.StartsWith("ClipBlaspGather", NextPatternPastShakes(animator));
        Assert.True(Host.Frame - shockOver >= 590, "the gather came before the shock was due");

        // Below the boss, whichever of its clips the gather plays strikes the player; then the chop.
        player.transform.position = new Vector3(Layouts.BossPoint.x, 0.5f, 0f);
        player.Health = player.MaxHealth;
        Flow.RunUntil(() => player.Health < player.MaxHealth, 90);
        Assert.StartsWith("ClipBlaspChop", NextPattern(animator));
        player.Health = player.MaxHealth;
        Flow.RunUntil(() => player.Health < player.MaxHealth - 50f, 60);
        Flow.RunUntil(() => player.transform.position.y > 1f, 10);
        Assert.Equal("ClipBlaspShock_1", NextPattern(animator));
    }

    /// <summary>
    /// Boss 5's phase 2 bursts once, and only below 40% of its health: at 40% it shakes; below, its
    /// next pattern is the burst, whose black hole pulls the player in and whose laser kills them;
    /// after it, still below, it shakes again.
    /// </summary>
    [Fact]
    public void TheBlasphemersSecondPhaseBurstsOnceOnlyBelowFortyPercentOfItsHealth()
    {
        MonsterController second = WakeTheSecondPhase();
        Animator animator = second.GetComponent<Animator>();
        player.transform.position = new Vector3(-15f, 0.5f, 0f);
        // At 40% (2200 of 5500) it shakes; the shock is not due yet, so the burst would come first.
        second.mobLevelStat.curHp = 2200f;
        Assert.StartsWith("ClipBlaspShake", NextPattern(animator));

        // Below it, the burst: pulled toward the black hole; in the laser, dead.
        second.mobLevelStat.curHp = 2199f;
        Assert.Equal("ClipBlaspBurst", NextPattern(animator));
        Flow.RunUntil(() => player.transform.position.x > -14.5f, 120);
        Assert.True(Flow.Active("BulletPannelForBoss/BurstLaser"));
        player.transform.position = new Vector3(Layouts.BossPoint.x, 0.5f, 0f);
        Flow.RunUntil(() => player.IsDeath, 10);

        Assert.StartsWith("ClipBlaspShake", NextPattern(animator));
    }

    [Fact]
    public void OverTheBlasphemersArenaWreckageRainsEveryFourSecondsAndStunsThePlayerItHits()
    {
        LoadBoss(5);
        // Three pieces from its top edge, 12 up, falling.
        Flow.RunUntil(() => Host.All<PrjcBlaspWreckage>().Count() == 3, 300);
        PrjcBlaspWreckage[] pieces = Host.All<PrjcBlaspWreckage>().ToArray();
        Assert.All(pieces, p => Assert.InRange(p.transform.position.y, 11.5f, 12f));
        Assert.All(pieces, p => Assert.InRange(p.transform.position.x, -19f, 19f));
        Transform piece = pieces[0].transform;
        player.transform.position = new Vector3(piece.position.x, 0.5f, 0f);
        float health = player.Health;
        Flow.RunUntil(() => Flow.Active("Player/DebuffEffects/Fainting"), 180);
        Assert.True(player.Health < health);
        // The rest meet the ground; four seconds on, the next three.
        Flow.RunUntil(() => Host.All<PrjcBlaspWreckage>().Count() == 0, 180);
        Flow.RunUntil(() => Host.All<PrjcBlaspWreckage>().Count() == 3, 240);
    }

    [Fact]
    public void TheFinalMapsBossesFallToThePlayersShotsAndItsSkillElevenEndingLoads()
    {
        LoadBoss(Layouts.FinalMapIndex);
        player.transform.GetChild(3).GetComponent<EquipmentSkill>().SelectSkill(11);
        player.amplifyDamage = 121f;

        // The Small Blasphemer, woken behind its blocks; then the Anemone in its arena, after
        // which the player is brought back and walks on to the ending.
        Key("A", true);
        Flow.RunUntil(() => player.transform.position.x < Layouts.SmallBlasphemerEntryX - 0.5f, 300);
        Key("A", false);
        ShootDown(Boss("SmallBlasphemer"));
        Walk(() => Flow.Active("BossIntro"));
        Flow.RunUntil(() => Flow.Active("BossUI/Bar"), 900);
        Press("R", 1, 90);
        ShootDown(Boss("AnemoneBody"));
        Flow.RunUntil(() => player.transform.position.x < 100f, 900);
        Walk(() => Flow.Loaded(Layouts.MainKey(6)));
    }

    /// <summary>Holds the player's fire at a boss until its health falls and it goes.</summary>
    private static void ShootDown(MonsterController _boss)
    {
        float health = _boss.mobLevelStat.curHp;
        AimAt(_boss.transform.position);
        Mouse.current.SetButton("left", true);
        Flow.RunUntil(() => _boss.mobLevelStat.curHp < health, 60);
        Flow.RunUntil(() => !_boss.gameObject.activeInHierarchy, 900);
        Mouse.current.SetButton("left", false);
    }

    [Fact]
    public void TheHighRewardRoomsRewardDropsUnderItsLock()
    {
        LoadStage();
        SpecificDamageSpawner locked = Host.All<SpecificDamageSpawner>().Single();
        locked.GetComponent<HitSensor>().Hit(1000f);
        // The reward spawns beside its spawner, under the lock's "Unlocked" face.
        System.Func<ItemRegistration> reward = () => Host.All<ItemRegistration>().SingleOrDefault(i => i.transform.parent.parent == locked.transform);
        Flow.RunUntil(() => reward() != null, 10);
        Assert.Equal(locked.transform.position.x, reward().transform.position.x, 2);
    }

    [Fact]
    public void APlayerOnAHallsMovingPlatformIsPutBackAndLivesThroughTheBossLoad()
    {
        LoadStage();
        AutomaticMovingObject platform = Host.All<AutomaticMovingObject>().First();
        Flow.RunUntil(() => platform.transform.localPosition.y < 0.2f, 600);
        player.transform.position = platform.transform.position + new Vector3(0f, 0.6f, 0f);
        Flow.RunUntil(() => player.transform.parent == platform.transform, 120);
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 0);
        Flow.RunUntil(() => Flow.Loaded(Layouts.BossKey(0)) && GameManager.Instance.IsSceneFadeIn == false, 600);
        Assert.Same(player.playerParent, player.transform.parent);
        Assert.Equal(Layouts.BossArenaStart.x, player.transform.position.x, 2);
    }

    private static string Current(Animator _animator)
    {
        foreach (var state in _animator.runtimeAnimatorController.states)
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName(state.name))
                return state.name;
        return "?";
    }
}
