using System;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The weapon fires and reloads, the shield blocks, the player is hurt and dies, the DPS
/// dummy measures, in the lobby loaded as the game loads it; then the rules they rest on.
/// </summary>
public class CombatTests : World
{
    private static Weapon WeaponDevice => EquipmentManager.Instance.WeaponDevice;
    private static Shield ShieldDevice => EquipmentManager.Instance.ShieldDevice;

    private static void AimAt(Vector2 _world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(_world.x, _world.y, 0f));
        Mouse.current.SetPosition(new Vector2(screen.x, screen.y));
    }

    /// <summary>Taps a walking key for a few frames and lets the player come to a stop.</summary>
    private static void Step(string _key, int _frames)
    {
        Press(_key, _frames);
        Frames(60);
    }

    [Fact]
    public void TheWeaponFiresAtTheDummyRunsDryReloadsAndTheMeterClosesTillItsSwitchReopensItCleared()
    {
        LoadLobby();
        DPSCalculator dummy = GameObject.Find("DpsDummy").GetComponent<DPSCalculator>();
        GameObject meter = Script.Find("Lobby/DpsDummy/DpsUi/Canvas");
        Assert.False(meter.activeSelf);
        Assert.Equal("10", Flow.Text("UI/HUD/Status/AmmoText"));

        AimAt(Layouts.DpsDummyPosition);
        Mouse.current.SetButton("left", true);
        Frames(5);
        Assert.Equal(9, WeaponDevice.bulletCount);
        Assert.Single(Host.All<Bullet>());
        Frames(20);
        Assert.True(dummy.IsActiveDPS);
        Assert.True(meter.activeSelf);
        Assert.NotEmpty(Host.All<DamageTextUI>());

        // Ten rounds, then the weapon stops with the trigger still held.
        Frames(160);
        Assert.Equal(0, WeaponDevice.bulletCount);
        Assert.Equal("0", Flow.Text("UI/HUD/Status/AmmoText"));
        Assert.Empty(Host.All<Bullet>());
        Frames(60);
        Assert.Equal(0, WeaponDevice.bulletCount);
        Mouse.current.SetButton("left", false);
        Assert.Equal("100", Flow.Text("Lobby/DpsDummy/DpsUi/Canvas/TotalDamage"));
        Assert.Equal("10", Flow.Text("Lobby/DpsDummy/DpsUi/Canvas/TotalCount"));
        float seconds = float.Parse(Flow.Text("Lobby/DpsDummy/DpsUi/Canvas/TotalTime"));
        Assert.Equal(100f / seconds, float.Parse(Flow.Text("Lobby/DpsDummy/DpsUi/Canvas/Dps")), 3);

        // Reload: the magazine empties into the reload and refills after the reload time.
        Press("R", 2);
        Assert.True(WeaponDevice.isReload);
        Assert.True(Script.Find("UI/HUD/Status/Reload").GetComponent<Animator>().GetBool("turnUI"));
        Frames(50);
        Assert.True(WeaponDevice.bulletCount < 10);
        Frames(20);
        Assert.Equal(10, WeaponDevice.bulletCount);
        Assert.Equal("10", Flow.Text("UI/HUD/Status/AmmoText"));
        Assert.False(Script.Find("UI/HUD/Status/Reload").GetComponent<Animator>().GetBool("turnUI"));

        // The meter closes itself 20 s after the last hit.
        Frames(60 * 14);
        Assert.True(meter.activeSelf);
        Frames(60 * 4);
        Assert.False(meter.activeSelf);
        Assert.False(dummy.IsActiveDPS);

        // Its switch turns it back on, cleared.
        WalkTo(Layouts.DpsSwitchPosition.x - 0.3f);
        Press("E", 2, 30);
        Assert.True(meter.activeSelf);
        Assert.Equal("0", Flow.Text("Lobby/DpsDummy/DpsUi/Canvas/TotalDamage"));
    }

    [Fact]
    public void TheRaisedShieldTakesTheCrusherAndTheHealthStays()
    {
        LoadLobby();
        Step("A", 8);
        Assert.Equal(-1, player.GetDirection());
        Assert.Equal(2, ShieldDevice.shieldCount);
        Image cooldown = Script.Find("UI/HUD/ShieldCooldown/Icon/Cooldown").GetComponent<Image>();

        Mouse.current.SetButton("right", true);
        Frames(2);
        Mouse.current.SetButton("right", false);
        Assert.Equal(1, ShieldDevice.shieldCount);
        Assert.True(ShieldDevice.IsShield);
        ShieldBody shield = Host.All<ShieldBody>().Single();
        Assert.True(shield.transform.position.x < body.position.x);

        Press("Space", 8);
        Frames(20);
        Assert.Equal(100f, player.Health);
        Assert.Equal("100 / 100", Flow.Text("UI/HUD/Status/HpText"));
        Assert.False(GameObject.Find("Crusher") == null);

        // The shield falls after its hold time; the charge comes back after the cooldown.
        Frames(120);
        Assert.False(ShieldDevice.IsShield);
        Frames(60);
        Assert.True(cooldown.fillAmount > 0.2f && cooldown.fillAmount < 1f);
        Frames(150);
        Assert.Equal(2, ShieldDevice.shieldCount);
        Assert.Equal(1f, cooldown.fillAmount);
    }

    [Fact]
    public void TheCrusherHurtsAndPushesTheSpikesKillAndTheDeathIsCounted()
    {
        LoadLobby();
        int deaths = GameManager.Instance.LoadCountXMLFile(Count.DeathCount);
        Step("A", 10);
        float x = body.position.x;
        Press("Space", 15);
        Frames(3);
        float afterCrusher = player.Health;
        Assert.True(afterCrusher < 100f);
        Assert.Equal(((int)afterCrusher) + " / 100", Flow.Text("UI/HUD/Status/HpText"));
        Frames(40);
        Assert.True(body.position.x > x + 0.2f);

        while (body.position.x < 1.4f)
            Step("D", 2);
        for (int i = 0; i < 10 && !player.IsDeath; i++)
        {
            Press("Space", 15);
            Frames(45);
        }
        Assert.True(player.IsDeath);
        Assert.Equal(0f, player.Health);
        Assert.Equal("0 / 100", Flow.Text("UI/HUD/Status/HpText"));
        Assert.Equal(deaths + 1, GameManager.Instance.LoadCountXMLFile(Count.DeathCount));
        Assert.False(InputManager.Instance.GetInput.Player.enabled);
        float at = body.position.x;
        Keyboard.current.SetKey("A", true);
        Frames(30);
        Keyboard.current.SetKey("A", false);
        Assert.Equal(at, body.position.x, 1);

        Frames(60 * 3);
        Assert.True(Script.Find("UI/Die/DestroyText").activeSelf);
        Frames(60 * 5);
        Assert.True(Script.Find("UI/Die/QuitPanel").activeSelf);
    }

    // The rules the jobs rest on.

    private DPSCalculator dummy;

    /// <summary>Equips the start's weapon of that name (Layouts.WeaponDevices), with a grade, as the game does, and aims at the dummy.</summary>
    private void EquipWeapon(string _weapon, WeaponGrade _grade = default)
    {
        EquipmentManager.Instance.Instantiate(Array.IndexOf(Layouts.WeaponDevices, _weapon), EquipmentType.WeaponDevice, _grade);
        Frames(5);
        dummy = GameObject.Find("DpsDummy").GetComponent<DPSCalculator>();
        AimAt(Layouts.DpsDummyPosition);
        Frames(5);
    }

    private float DummyDamage => (float)Inspector.Get(dummy, "totalDamage");
    private int DummyHits => (int)Inspector.Get(dummy, "hitCount");

    private static void Trigger(bool _down)
    {
        Mouse.current.SetButton("left", _down);
    }

    /// <summary>One press of the trigger, held for a few frames.</summary>
    private static void Shoot()
    {
        Trigger(true);
        Frames(20);
        Trigger(false);
        Frames(10);
    }

    [Fact]
    public void TheUnlockedRifleShotgunAndSniperChangersHandOverTheirOwnWeapons()
    {
        LoadLobby(_save: () =>
        {
            foreach (UnlockEquipment unlocked in new[] { UnlockEquipment.Rifle, UnlockEquipment.Shutgun, UnlockEquipment.Sniper })
                GameManager.Instance.SaveEquipmentXMLFile(unlocked, true);
        });
        WalkTo(Layouts.LobbyRifleX);
        Press("E", 2, 10);
        // The rifle is the drop table's weapon 6: the start's weapon that reloads itself.
        Assert.Equal(6, EquipmentManager.Instance.GetEquipmentIndex(EquipmentType.WeaponDevice));
        Assert.Equal(ReloadType.Automatic, WeaponDevice.reloadType);
        // The shotgun's is weapon 13; the sniper's, 19, reaches the last this build has (18).
        WalkTo(Layouts.LobbyShutgunX);
        Press("E", 2, 10);
        Assert.Equal(13, EquipmentManager.Instance.GetEquipmentIndex(EquipmentType.WeaponDevice));
        WalkTo(Layouts.LobbySniperX);
        Press("E", 2, 10);
        Assert.Equal(Layouts.WeaponDevices.Length - 1, EquipmentManager.Instance.GetEquipmentIndex(EquipmentType.WeaponDevice));
    }

    [Fact]
    public void SemiAutoFiresOncePerPressAndTheFirstPressOnlyEntersCombat()
    {
        LoadLobby();
        EquipWeapon("SemiAuto");
        Trigger(true);
        Frames(60);
        Trigger(false);
        Frames(2);
        Assert.Equal(10, WeaponDevice.bulletCount);
        Assert.True(WeaponDevice.isCombatMode);
        Shoot();
        Assert.Equal(9, WeaponDevice.bulletCount);
        Trigger(true);
        Frames(60);
        Trigger(false);
        Frames(30);
        Assert.Equal(8, WeaponDevice.bulletCount);
        Assert.Equal(2, DummyHits);
    }

    [Fact]
    public void ChargingPaysARoundPerGaugeUnitAndTheReleaseHitsByTheGauge()
    {
        LoadLobby();
        EquipWeapon("Charging");
        Image gauge = Script.Find("UI/Mouse/Default/Gauge").GetComponent<Image>();
        Trigger(true);
        Frames(20);
        Assert.True(WeaponDevice.Gauge > 0f && WeaponDevice.Gauge < 3f);
        Frames(40);
        Assert.Equal(3f, WeaponDevice.Gauge);
        Assert.Equal(1f, gauge.fillAmount);
        Assert.Equal(8, WeaponDevice.bulletCount);
        Assert.Equal(0, DummyHits);
        Trigger(false);
        Frames(30);
        Assert.Equal(0f, WeaponDevice.Gauge);
        Assert.Equal(7, WeaponDevice.bulletCount);
        Assert.Equal(1, DummyHits);
        Assert.Equal(10f * 3f + 10f, DummyDamage, 3);
    }

    [Fact]
    public void FullChargingFiresOnlyAFullGaugeAndALetGoGaugeDrains()
    {
        LoadLobby();
        EquipWeapon("FullCharging");
        Trigger(true);
        Frames(20);
        Trigger(false);
        float half = WeaponDevice.Gauge;
        Assert.True(half > 0f && half < 3f);
        Frames(60);
        Assert.Equal(0f, WeaponDevice.Gauge);
        Assert.Equal(0, DummyHits);

        Trigger(true);
        Frames(60);
        Trigger(false);
        Frames(30);
        Assert.Equal(1, DummyHits);
        Assert.Equal(10f, DummyDamage, 3);
        Assert.Equal(7, WeaponDevice.bulletCount);
    }

    [Fact]
    public void FullChargingAutoFiresWhileTheFullGaugeIsHeld()
    {
        LoadLobby();
        EquipWeapon("FullChargingAuto");
        Trigger(true);
        Frames(30);
        Assert.Equal(10, WeaponDevice.bulletCount);
        Frames(60);
        Assert.True(WeaponDevice.bulletCount <= 7);
        Trigger(false);
        int left = WeaponDevice.bulletCount;
        Frames(60);
        Assert.Equal(0f, WeaponDevice.Gauge);
        Assert.Equal(left, WeaponDevice.bulletCount);
    }

    [Fact]
    public void ReloadChargingLoadsWhileHeldThenFiresTheLoadAtOnce()
    {
        LoadLobby();
        EquipWeapon("ReloadCharging");
        Assert.Equal(0, WeaponDevice.bulletCount);
        Trigger(true);
        Frames(66);
        Assert.Equal(5, WeaponDevice.bulletCount);
        Trigger(false);
        Frames(40);
        Assert.Equal(0, WeaponDevice.bulletCount);
        Assert.Equal(5, DummyHits);
    }

    [Fact]
    public void AutomaticReloadStartsItselfAtZeroAndEverySecondAddsARoundEachReloadTime()
    {
        LoadLobby();
        EquipWeapon("Automatic");
        Trigger(true);
        for (int i = 0; i < 300 && !WeaponDevice.isReload; i++)
            Frames(1);
        Trigger(false);
        Assert.True(WeaponDevice.isReload);
        Assert.Equal(0, WeaponDevice.bulletCount);
        Frames(75);
        Assert.Equal(10, WeaponDevice.bulletCount);

        // Every second: a round back each reload time, from any count.
        EquipWeapon("EverySecond");
        Trigger(true);
        Flow.RunUntil(() => WeaponDevice.bulletCount == 8, 300);
        Trigger(false);
        Flow.RunUntil(() => WeaponDevice.bulletCount == 9, 60);
        Frames(55);
        Assert.Equal(9, WeaponDevice.bulletCount);
        Flow.RunUntil(() => WeaponDevice.bulletCount == 10, 10);
    }

    [Fact]
    public void InfinityHidesTheReloadUi()
    {
        LoadLobby();
        Assert.True(Script.Find("UI/HUD/Status/AmmoText").activeSelf);
        EquipWeapon("Infinity");
        Assert.False(Script.Find("UI/HUD/Status/AmmoText").activeSelf);
        Assert.True(Script.Find("UI/HUD/Status/UnReload").GetComponent<Animator>().GetBool("open"));
    }

    [Fact]
    public void AWeakPointTakesTheCriticalShotAndTheGradeRaisesTheDamage()
    {
        LoadLobby();
        EquipWeapon("SemiAuto", new WeaponGrade { grade = 2, minGrade = 0, maxGrade = 3 });
        dummy.GetComponent<HitSensor>().isWeakPoint = true;
        Shoot();
        Shoot();
        Assert.Equal(1, DummyHits);
        // Grade 2 adds 10% of the damage twice; the weak point multiplies by 1.5.
        Assert.Equal(10f * 1.2f * 1.5f, DummyDamage, 3);
        Assert.NotEmpty(Host.All<DamageTextUI>().Where(d => d.name.StartsWith("CriticalDamageUI")));

        WeaponGrade grade = WeaponDevice.WeaponGrade;
        grade.grade = 0;
        WeaponDevice.WeaponGrade = grade;
        Shoot();
        Assert.Equal(10f * 1.2f * 1.5f + 10f * 1.5f, DummyDamage, 3);
    }

    [Fact]
    public void TheBarrierTakesFirstThenResistanceDefenceAndPenetrationAndImmunityFollows()
    {
        LoadLobby();
        player.Barrier = 10f;
        player.HitDetection(30f);
        // The barrier takes 10; 20 less 10% resistance less 1 defence.
        Assert.Equal(0f, player.Barrier);
        Assert.Equal(100f - 17f, player.Health, 3);
        Frames(2);
        Assert.Equal(0f, player.HitDetection(30f));
        Assert.Equal(83f, player.Health, 3);
        Frames(40);
        // Full penetration passes resistance and defence.
        player.HitDetection(30f, 1f);
        Assert.Equal(53f, player.Health, 3);
        Assert.Equal("53 / 100", Flow.Text("UI/HUD/Status/HpText"));
        Frames(40);
        // A hit that the barrier takes whole deals no damage to health.
        player.Barrier = 50f;
        Assert.Equal(0f, player.HitDetection(30f));
        Assert.Equal(53f, player.Health, 3);
    }

    [Fact]
    public void TheBarrierDecaysEachSecondByItsRateWithinItsLimits()
    {
        LoadLobby();
        player.Barrier = 50f;
        Frames(62);
        Assert.Equal(45f, player.Barrier, 3);
        Frames(62);
        Assert.Equal(40.5f, player.Barrier, 3);
        player.Barrier = 5f;
        Frames(62);
        Assert.True(player.Barrier <= 4f);
        Frames(62 * 5);
        Assert.Equal(0f, player.Barrier);
    }

    [Fact]
    public void OptionsOnTheWeaponStackDamageOnEachShotForTheirHoldTimeAndBySpentRounds()
    {
        LoadLobby();
        EquipWeapon("EquipmentOptions");
        Shoot();
        Frames(60);

        // Each shot: +0.5 (two stacks at most) and +0.1 for each spent round.
        Shoot();
        Assert.Equal(10f * 1.6f, DummyDamage, 3);
        Shoot();
        Assert.Equal(10f * (1.6f + 2.2f), DummyDamage, 3);
        Shoot();
        Assert.Equal(10f * (1.6f + 2.2f + 2.3f), DummyDamage, 3);
        // A second after the last shot the stacks are gone; the spent rounds stay.
        Frames(90);
        Shoot();
        Assert.Equal(10f * (1.6f + 2.2f + 2.3f + 1.9f), DummyDamage, 3);
    }

    [Fact]
    public void TheGradeUpgraderTakesItsGoldPerRollAndSomeRollsRaiseTheGrade()
    {
        LoadLobby();
        // The start's weapon can rise to grade 3 (EquipmentManager's default grade).
        player.Gold = 1000;
        Keyboard.current.SetKey("D", true);
        for (int i = 0; i < 300 && body.position.x < 7.6f; i++)
            Frames(1);
        Keyboard.current.SetKey("D", false);
        Frames(30);
        Assert.Equal("100", Script.Find("Lobby/GradeUpgrader/Price").GetComponent<TMP_Text>().text);
        int grade = WeaponDevice.WeaponGrade.grade;
        for (int i = 0; i < 8 && WeaponDevice.WeaponGrade.grade == grade; i++)
        {
            Press("E", 2);
            Frames(30);
        }
        int spent = 1000 - player.Gold;
        Assert.True(spent > 0 && spent % 100 == 0);
        Assert.Equal(grade + 1, WeaponDevice.WeaponGrade.grade);
        // The grade's damage share: a tenth of the base per grade.
        Assert.Equal(10f * 1.1f, WeaponDevice.bulletGroup[0].bulletDamage, 3);

        player.Gold = 50;
        Press("E", 2);
        Frames(30);
        Assert.Equal(50, player.Gold);
    }

    [Fact]
    public void TimeStopAndTheCatchesHoldThePlayerForTheirTime()
    {
        LoadLobby();
        DebuffController debuffs = player.GetComponent<DebuffController>();
        float x = body.position.x;
        debuffs.StartTimeStop(1f);
        Frames(2);
        Assert.True(Script.Find("Player/DebuffEffects/TimeStop").activeSelf);
        Keyboard.current.SetKey("D", true);
        Frames(40);
        Assert.Equal(x, body.position.x, 2);
        Assert.False(WeaponDevice.AttackActivation);
        Frames(40);
        Assert.False(Script.Find("Player/DebuffEffects/TimeStop").activeSelf);
        Assert.True(body.position.x > x + 0.5f);
        Keyboard.current.SetKey("D", false);
        Frames(60);

        // A strong catch drags the player to the catcher and switches everything off; a weak
        // one only stops moving, jumping and dashing.
        Transform catcher = GameObject.Find("Crusher").transform;
        debuffs.StartStrongCatch(0.5f, catcher);
        Frames(5);
        Assert.Equal(catcher.position.x, body.position.x, 2);
        Assert.False(WeaponDevice.AttackActivation);
        Frames(40);
        Assert.True(WeaponDevice.AttackActivation);

        debuffs.StartWeakCatch(0.5f, catcher);
        Frames(5);
        Assert.True(Script.Find("Player/DebuffEffects/WeakCatch").activeSelf);
        Assert.True(WeaponDevice.AttackActivation);
        Assert.False(EquipmentManager.Instance.MoveDevice.MoveActivation);
        Frames(40);
        Assert.False(Script.Find("Player/DebuffEffects/WeakCatch").activeSelf);
        Assert.True(EquipmentManager.Instance.MoveDevice.MoveActivation);
    }

    [Fact]
    public void StackedSlowsWeakeningAndCorrosionApplyTheStrongestUntilEachRunsOut()
    {
        LoadLobby();
        DebuffController debuffs = player.GetComponent<DebuffController>();
        float top = EquipmentManager.Instance.MoveDevice.MaxSpeed;
        debuffs.StartSlowDown(-0.3f, 2f);
        debuffs.StartSlowDown(-0.5f, 1f);
        Frames(2);
        Assert.Equal(top * 0.5f, EquipmentManager.Instance.MoveDevice.MaxSpeed, 3);
        Frames(60);
        Assert.Equal(top * 0.7f, EquipmentManager.Instance.MoveDevice.MaxSpeed, 3);
        Frames(60);
        Assert.Equal(top, EquipmentManager.Instance.MoveDevice.MaxSpeed, 3);
        Assert.False(Script.Find("Player/DebuffEffects/SlowDown").activeSelf);

        EquipWeapon("SemiAuto");
        debuffs.StartWeakening(-0.5f, 1f);
        Shoot();
        Shoot();
        Assert.Equal(5f, DummyDamage, 3);
        Frames(30);
        Assert.False(Script.Find("Player/DebuffEffects/Weakening").activeSelf);
        Shoot();
        Assert.Equal(15f, DummyDamage, 3);

        debuffs.StartCorrosion(0.5f, 1f);
        Frames(2);
        player.HitDetection(20f);
        // 20 and half again, less 10% resistance and 1 defence.
        Assert.Equal(100f - 26f, player.Health, 3);
        Frames(90);
        Assert.False(Script.Find("Player/DebuffEffects/Corrosion").activeSelf);
        player.HitDetection(20f);
        Assert.Equal(100f - 26f - 17f, player.Health, 3);
        Frames(40);

        // An invincible player takes no new debuff.
        player.IsInvincibility = true;
        debuffs.StartSlowDown(-0.5f, 1f);
        Frames(2);
        Assert.Equal(top, EquipmentManager.Instance.MoveDevice.MaxSpeed, 3);
        player.IsInvincibility = false;
    }

    [Fact]
    public void FaintingAndTheThreeLightsSwitchTheirDevicesOffForTheirTime()
    {
        LoadLobby();
        DebuffController debuffs = player.GetComponent<DebuffController>();
        debuffs.StartFainting(0.5f);
        Frames(2);
        Assert.False(WeaponDevice.AttackActivation);
        Assert.False(EquipmentManager.Instance.MoveDevice.MoveActivation);
        Frames(40);
        Assert.True(WeaponDevice.AttackActivation);
        Assert.True(EquipmentManager.Instance.MoveDevice.MoveActivation);

        // Red: no dash; yellow: no upward; blue: no shield.
        float x = body.position.x;
        debuffs.StartRedLight(0.5f);
        Frames(2);
        Press("LeftShift", 2);
        Frames(20);
        Assert.Equal(x, body.position.x, 2);
        Frames(30);
        Press("LeftShift", 2);
        Frames(20);
        Assert.True(body.position.x > x + 2f);
        Frames(60);

        float y = body.position.y;
        debuffs.StartYellowLight(0.5f);
        Frames(2);
        Press("Space", 10);
        Assert.Equal(y, body.position.y, 2);
        Frames(40);
        Press("Space", 10);
        Assert.True(body.position.y > y + 0.5f);
        Frames(60);

        debuffs.StartBlueLight(0.5f);
        Frames(2);
        Mouse.current.SetButton("right", true);
        Frames(2);
        Mouse.current.SetButton("right", false);
        Frames(2);
        Assert.Equal(2, ShieldDevice.shieldCount);
        Frames(40);
        Mouse.current.SetButton("right", true);
        Frames(2);
        Mouse.current.SetButton("right", false);
        Frames(2);
        Assert.Equal(1, ShieldDevice.shieldCount);
    }

    // The equipment options (Option_*), the other shield types, the shield bullet and explosions.

    /// <summary>The first press of a semi-automatic weapon only enters combat.</summary>
    private static void EnterCombat()
    {
        Trigger(true);
        Frames(60);
        Trigger(false);
        Frames(2);
    }

    private HitSensor DummySensor => dummy.GetComponent<HitSensor>();

    [Fact]
    public void BackStreetSpeedsReloadAndFireForFourSecondsAfterAWeakPointHit()
    {
        LoadLobby();
        EquipWeapon("BackStreet");
        EnterCombat();
        Shoot();
        Assert.Equal(1f, WeaponDevice.ReloadTime, 3);
        Assert.Equal(5f, WeaponDevice.AttackSpeed, 3);

        DummySensor.isWeakPoint = true;
        Shoot();
        Assert.Equal(0.6f, WeaponDevice.ReloadTime, 3);
        Assert.Equal(7f, WeaponDevice.AttackSpeed, 3);
        // A second weak-point hit restarts the four seconds without adding again.
        Frames(90);
        Shoot();
        Assert.Equal(0.6f, WeaponDevice.ReloadTime, 3);
        Frames(60 * 3);
        Assert.Equal(0.6f, WeaponDevice.ReloadTime, 3);
        Frames(60);
        Assert.Equal(1f, WeaponDevice.ReloadTime, 3);
        Assert.Equal(5f, WeaponDevice.AttackSpeed, 3);
    }

    [Fact]
    public void DashCrashDropsItsCrashOnThePlayerAFifthOfASecondIntoADashForItsOwnDamage()
    {
        LoadLobby();
        EquipWeapon("DashCrash");
        Func<GameObject> crash = () => Host.All<ReturnObject>().Select(r => r.gameObject).FirstOrDefault(o => o.name.StartsWith("DashCrash"));
        // The monster ahead takes the crash's own damage, whatever the player's.
        player.amplifyDamage = 2f;
        MonsterController mob = Scrap(4f, 40);
        float hp = mob.mobLevelStat.curHp;
        Press("LeftShift", 2);
        Frames(6);
        Assert.Null(crash());
        Frames(8);
        Assert.NotNull(crash());
        Assert.Same(player.transform, crash().transform.parent);
        Assert.Equal(hp - 20f, mob.mobLevelStat.curHp, 3);
    }

    [Fact]
    public void ExpertAddsItsStackToEachHitOnAMonsterAndLosesItWhenThePlayerIsHurt()
    {
        LoadLobby();
        EquipWeapon("Expert");
        EnterCombat();
        // The dummy is an object: no stack, no bonus.
        Shoot();
        Assert.Equal(10f, DummyDamage, 3);

        // Damage reported on a monster (raised as a round on a robot raises it; a robot itself
        // needs the monster runtime): the stack grows by the damage (15 at most) and each report
        // hits again for 1 a stack.
        DummySensor.objectType = ObjectType.RobotMonster;
        WeaponAbility ability = EquipmentManager.Instance.Ability.Weapon;
        ability.enemyDamaged(DummySensor, 10f);
        Assert.Equal(20f, DummyDamage, 3);
        ability.enemyDamaged(DummySensor, 1f);
        Assert.Equal(35f, DummyDamage, 3);
        player.HitDetection(10f);
        ability.enemyDamaged(DummySensor, 2f);
        Assert.Equal(37f, DummyDamage, 3);
    }

    [Fact]
    public void OveremissionSpeedsAndSwellsEachRoundByTheRoundsStillLoaded()
    {
        LoadLobby();
        EquipWeapon("Overemission");
        EnterCombat();
        Trigger(true);
        for (int i = 0; i < 30 && !Host.All<Bullet>().Any(); i++)
            Frames(1);
        Bullet round = Host.All<Bullet>().Single();
        // Ten rounds loaded at the shot: 20 + 10 speed, twice the size.
        Assert.Equal(30f, round.GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        Assert.Equal(2f, round.transform.localScale.x, 3);
        Trigger(false);
        Frames(30);
        Assert.Equal(9, WeaponDevice.bulletCount);
        Assert.Equal(29f, WeaponDevice.bulletGroup[0].BulletSpeed, 3);
        Assert.Equal(0.9f, EquipmentManager.Instance.Ability.Weapon.explosionRange, 3);

        // Taking the weapon off takes the whole share back.
        EquipWeapon("SemiAuto");
        Assert.Equal(20f, WeaponDevice.bulletGroup[0].BulletSpeed, 3);
        Assert.Equal(0f, EquipmentManager.Instance.Ability.Weapon.explosionRange, 3);
    }

    [Fact]
    public void RangePerChargingGaugeWidensAndFeedsTheChargedExplosionByWholeGaugeUnits()
    {
        LoadLobby();
        EquipWeapon("RangePerChargingGauge");
        WeaponAbility ability = EquipmentManager.Instance.Ability.Weapon;
        Trigger(true);
        for (int i = 0; i < 60 && WeaponDevice.Gauge < 1.5f; i++)
            Frames(1);
        Assert.Equal(0.5f, ability.explosionRange, 3);
        Frames(60);
        Assert.Equal(3f, WeaponDevice.Gauge);
        Assert.Equal(1.5f, ability.explosionRange, 3);
        Assert.Equal(30f, WeaponDevice.bulletGroup[0].explosionDamage, 3);
        Trigger(false);
        Frames(30);
        // The charged round (10 a unit and 10 for the full gauge) and its blast of 3 x 10.
        Assert.Equal(2, DummyHits);
        Assert.Equal(40f + 30f, DummyDamage, 3);
        Assert.Equal(0f, ability.explosionRange, 3);
        Assert.Equal(0f, WeaponDevice.bulletGroup[0].explosionDamage, 3);

        // A short press, under one unit: its share of the blast does not stay for the next round.
        Trigger(true);
        for (int i = 0; i < 60 && WeaponDevice.Gauge < 0.5f; i++)
            Frames(1);
        Trigger(false);
        Frames(30);
        Assert.Equal(0f, WeaponDevice.bulletGroup[0].explosionDamage, 3);
    }

    [Fact]
    public void RecycleCursesWithEachNormalRoundAndTheChargedRoundCashesTheCurse()
    {
        LoadLobby();
        EquipWeapon("Recycle");
        // The gauge is paid in rounds; the other rounds fly as normal rounds while it charges and
        // is held.
        Trigger(true);
        Frames(240);
        int hits = DummyHits;
        float before = DummyDamage;
        float gauge = WeaponDevice.Gauge;
        Assert.True(hits > 0);
        Assert.Equal(0, WeaponDevice.bulletCount);
        Assert.Equal(5f * hits, DummySensor.CurseCount, 3);
        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(0.5f, false);
        Trigger(false);
        Frames(30);
        // The charged round (10 a unit and 10 for the full gauge), then the curse twice over, both
        // amplified by half.
        Assert.Equal(hits + 2, DummyHits);
        float charged = 10f * gauge + (gauge >= 3f ? 10f : 0f);
        Assert.Equal(before + charged * 1.5f + 5f * hits * 2f * 1.5f, DummyDamage, 2);
        Assert.Equal(0f, DummySensor.CurseCount);
    }

    [Fact]
    public void SevenStarFiresARoundFromEachStarWithEveryShot()
    {
        LoadLobby();
        EquipWeapon("SevenStar");
        EnterCombat();
        Shoot();
        Assert.Equal(3, DummyHits);
        Assert.Equal(30f, DummyDamage, 3);
        Assert.Equal(9, WeaponDevice.bulletCount);
    }

    [Fact]
    public void SoulFlameMarksTheTargetOnEachHitUpToFortyAndEachMarkAddsAPercent()
    {
        LoadLobby();
        EquipWeapon("SoulFlame");
        EnterCombat();
        Shoot();
        Shoot();
        Assert.Equal(2f, DummySensor.NoticeCount);
        Assert.Equal(10f + 10.1f, DummyDamage, 3);
        DummySensor.NoticeCount = 39f;
        Shoot();
        Shoot();
        Assert.Equal(40f, DummySensor.NoticeCount);
        Assert.Equal(20.1f + 13.9f + 14f, DummyDamage, 3);
    }

    private static void Blast(Vector3 _point)
    {
        ObjectPoolManager.Instance.GetObject("BulletExplosion", _point).GetComponent<BulletExplosion>()
            .SetBulletGroup(WeaponDevice.bulletGroup[0], _point);
    }

    private static void RaiseShield()
    {
        Mouse.current.SetButton("right", true);
        Frames(2);
        Mouse.current.SetButton("right", false);
        Frames(20);
    }

    /// <summary>Equips the start's shield of that name (Layouts.ShieldDevices) as the game does.</summary>
    private void EquipShield(string _shield)
    {
        EquipmentManager.Instance.Instantiate(Array.IndexOf(Layouts.ShieldDevices, _shield), EquipmentType.ShieldDevice);
        Frames(5);
        dummy = GameObject.Find("DpsDummy").GetComponent<DPSCalculator>();
    }

    [Fact]
    public void AnExplosionHitsWhereTheRoundEndsLessFurtherOutAndSparesThePlayersShield()
    {
        LoadLobby();
        EquipWeapon("Explosive");
        EnterCombat();
        Shoot();
        // The round, then its blast where it struck.
        Assert.Equal(2, DummyHits);
        Assert.Equal(10f + 20f, DummyDamage, 3);

        // A blast 1 from the dummy's near edge (radius 2: the fall-off runs from 0.5 to 1.5)
        // loses a quarter of its damage, amplified here to 40.
        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(1f, false);
        Blast(new Vector3(Layouts.DpsDummyPosition.x - 0.4f - 1f, Layouts.DpsDummyPosition.y, 0f));
        Assert.Equal(3, DummyHits);
        Assert.Equal(30f + 40f * 0.75f, DummyDamage, 3);

        // The player's own blast passes over the player and its raised shield.
        RaiseShield();
        ShieldBody shield = Host.All<ShieldBody>().Single();
        float health = (float)Inspector.Get(shield, "shieldHealth");
        Blast(shield.transform.position);
        Assert.Equal(health, (float)Inspector.Get(shield, "shieldHealth"));
        Assert.Equal(100f, player.Health);
    }

    [Fact]
    public void AMountedShieldStaysWhereItIsSetSharesItsHitsAndItsFallFiresItsBullet()
    {
        LoadLobby();
        EquipShield("Mount");
        player.amplifyDamage = 2f;
        float x = body.position.x;
        RaiseShield();
        ShieldBody first = Host.All<ShieldBody>().Single();
        Assert.Null(first.transform.parent);
        Assert.Equal(x + 4f, first.transform.position.x, 2);

        // It stays when the player walks off, and a second one goes up beside it.
        Step("A", 8);
        Assert.Equal(x + 4f, first.transform.position.x, 2);
        RaiseShield();
        Assert.Equal(2, Host.All<ShieldBody>().Count());
        Assert.Equal(0, ShieldDevice.shieldCount);

        // A quarter of a hit goes on to the player (5, less 10% and 1), the rest to the shield.
        first.GetComponent<HitSensor>().Hit(20f);
        Assert.Equal(96.5f, player.Health, 3);
        Assert.Equal(15f, (float)Inspector.Get(first, "damagedAmount"), 3);

        // At the end of its time it falls and fires upward into the dummy: one and a half times
        // what it took, at least 10, times the player's damage.
        Frames(150);
        Assert.Empty(Host.All<ShieldBody>());
        Assert.Equal(1, DummyHits);
        Assert.Equal(22.5f * 2f, DummyDamage, 3);
    }

    [Fact]
    public void AThrownShieldFliesAheadAndStandsWhereItLands()
    {
        LoadLobby();
        EquipShield("MountAddForce");
        float x = body.position.x;
        Mouse.current.SetButton("right", true);
        Frames(2);
        Mouse.current.SetButton("right", false);
        Assert.Single(Host.All<ShieldProjectile>());
        Assert.Empty(Host.All<ShieldBody>());
        Frames(40);
        Assert.Empty(Host.All<ShieldProjectile>());
        ShieldBody shield = Host.All<ShieldBody>().Single();
        Assert.Null(shield.transform.parent);
        Assert.True(shield.transform.position.x > x + 0.5f);
        Assert.True(shield.transform.position.y < 0.3f);
        Assert.Equal(1, ShieldDevice.shieldCount);
    }

    // The parts a weapon, shield, dash or the player's death effect holds.

    /// <summary>The object of that name under the root (depth first).</summary>
    private static Transform Part(Transform _root, string _name)
    {
        for (int i = 0; i < _root.childCount; i++)
        {
            Transform child = _root.GetChild(i);
            Transform found = child.name == _name ? child : Part(child, _name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>A scrap (breed 1) spawned beside the player and let settle for the given frames.</summary>
    private MonsterController Scrap(float _dx, int _settle = 30)
    {
        MonsterController mob = MonsterCreatureManager.Spawn(1, body.position + new Vector2(_dx, 0.5f)).GetComponent<MonsterController>();
        Frames(_settle);
        return mob;
    }

    [Fact]
    public void TheGunKicksBackOnEachShotAndTheSpreadWidensThenNarrows()
    {
        LoadLobby();
        EquipWeapon("SemiAuto");
        WeaponDevice.maxAccuracy = 6f;
        WeaponDevice.accuracyIncrease = 2f;
        WeaponDevice.accuracyHoldTime = 1f;
        WeaponDevice.accuracyTime = 1f;
        EnterCombat();
        Transform gun = Part(WeaponDevice.transform, "Gun");
        float rest = gun.localPosition.x;

        // The gun goes back by the recoil power and eases home, its barrel slides back and returns;
        // the shot widens the spread.
        Transform barrel = Part(gun, "Sprite");
        Trigger(true);
        float least = rest, barrelLeast = 0f;
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            least = Math.Min(least, gun.localPosition.x);
            barrelLeast = Math.Min(barrelLeast, barrel.localPosition.x);
        }
        Assert.InRange(barrelLeast, -0.05f, -0.01f);
        Trigger(false);
        // (The way home starts in the frame the kick reaches its end.)
        Assert.InRange(least, rest - 0.1f, rest - 0.09f);
        Frames(20);
        Assert.Equal(rest, gun.localPosition.x, 3);
        Assert.InRange(barrel.localPosition.x, -0.005f, 0f);
        Assert.Equal(2f, WeaponDevice.accuracy, 3);

        // A second shot adds to it; the spread holds for a second from the first shot (the recoil
        // takes the second shot's flag first), then narrows back in a second.
        Shoot();
        Assert.Equal(4f, WeaponDevice.accuracy, 3);
        Frames(30);
        Assert.InRange(WeaponDevice.accuracy, 0.5f, 3.5f);
        Frames(60);
        Assert.Equal(0f, WeaponDevice.accuracy, 3);
    }

    [Fact]
    public void TheMuzzleFlashesOnEachShotAndTheSmokeOutlastsTheShot()
    {
        LoadLobby();
        EquipWeapon("SemiAuto");
        EnterCombat();
        GameObject flash = Part(WeaponDevice.transform, "MuzzleFlash").gameObject;
        GameObject smoke = Part(WeaponDevice.transform, "MuzzleSmoke").gameObject;
        Assert.False(flash.activeSelf);
        Assert.False(smoke.activeSelf);

        Trigger(true);
        Frames(2);
        Assert.True(flash.activeSelf);
        Assert.True(smoke.activeSelf);
        Frames(10);
        Trigger(false);
        Assert.False(flash.activeSelf);
        Assert.True(smoke.GetComponent<ParticleSystem>().isPlaying);
        Frames(10);
        Assert.True(smoke.activeSelf);
        Assert.False(smoke.GetComponent<ParticleSystem>().isPlaying);
        Frames(15);
        Assert.False(smoke.activeSelf);
    }

    [Fact]
    public void AnExplosiveShotShowsItsBlastSizedByTheRangeUntilItsTimeRunsOut()
    {
        LoadLobby();
        EquipWeapon("Explosive");
        EnterCombat();
        GameObject size = Part(WeaponDevice.transform, "ExplosionSize").gameObject;
        Assert.False(size.activeSelf);
        EquipmentManager.Instance.Ability.Weapon.explosionRange = 0.5f;

        Trigger(true);
        Frames(2);
        Assert.True(size.activeSelf);
        Assert.True(size.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(2f * 1.5f, size.transform.GetChild(0).localScale.x, 3);
        Frames(20);
        Trigger(false);
        Assert.True(size.activeSelf);
        Assert.False(size.GetComponent<ParticleSystem>().isPlaying);
        Frames(20);
        Assert.False(size.activeSelf);
    }

    [Fact]
    public void TheChargedBlastsMarkerStandsAtTheAimWhileItChargesSizedByTheRange()
    {
        LoadLobby();
        EquipWeapon("RangePerChargingGauge");
        GameObject marker = Part(WeaponDevice.transform, "ExplosionMarker").gameObject;
        Assert.False(marker.activeSelf);

        Trigger(true);
        for (int i = 0; i < 60 && WeaponDevice.Gauge < 1.5f; i++)
            Frames(1);
        Assert.True(marker.activeSelf);
        // The script takes the aim 17 in front of the camera, where the game's camera has the
        // play plane.
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -17f);
        Frames(1);
        Assert.Equal(Layouts.DpsDummyPosition.x, marker.transform.position.x, 1);
        Assert.Equal(Layouts.DpsDummyPosition.y, marker.transform.position.y, 1);
        // Range 2 widened by half (a gauge unit), times the marker's ratio of a half.
        Assert.Equal(2f * 1.5f * 0.5f, marker.transform.GetChild(0).localScale.x, 3);
        Trigger(false);
        Frames(5);
        Assert.False(marker.activeSelf);
    }

    [Fact]
    public void AHitOnThePlayerWhileTheShieldIsUpBlastsTheMonstersAroundThenCoolsDown()
    {
        LoadLobby();
        EquipShield("RangeAttack");
        HitSensor sensor = player.GetComponent<HitSensor>();
        RaiseShield();
        MonsterController mob = Scrap(2.5f, 3);
        float hp = mob.mobLevelStat.curHp;
        sensor.Hit(5f);
        float blasted = mob.mobLevelStat.curHp;
        Assert.Equal(hp - 2f, blasted, 3);
        // Within its second of cooling down (past the player's immunity), no blast; after it, one
        // (from this hit or from the scrap's own).
        Frames(40);
        sensor.Hit(5f);
        Assert.Equal(blasted, mob.mobLevelStat.curHp, 3);
        Frames(40);
        sensor.Hit(5f);
        Assert.Equal(blasted - 2f, mob.mobLevelStat.curHp, 3);

        // Once the shield is down, hits on the player blast nothing.
        Frames(90);
        Assert.False(ShieldDevice.IsShield);
        sensor.Hit(5f);
        Frames(60);
        Assert.Equal(blasted - 2f, mob.mobLevelStat.curHp, 3);
    }

    [Fact]
    public void TheMagneticShieldHitsTheMonstersInsideItEveryQuarterSecond()
    {
        LoadLobby();
        EquipShield("Magnetic");
        RaiseShield();
        ShieldBody shield = Host.All<ShieldBody>().Single();
        MonsterController mob = MonsterCreatureManager.Spawn(1, shield.transform.position).GetComponent<MonsterController>();
        Frames(2);
        float hp = mob.mobLevelStat.curHp;
        Frames(15);
        Assert.Equal(hp - 3.5f, mob.mobLevelStat.curHp, 3);
        Frames(15);
        Assert.Equal(hp - 7f, mob.mobLevelStat.curHp, 3);
    }

    [Fact]
    public void TheDashTrailHitsEachMonsterOnItsPathOnceAndCutsTheCooldown()
    {
        LoadLobby();
        // The start's dash after the dash types: the default one with RangeAttack on its trail.
        EquipmentManager.Instance.Instantiate(Layouts.DashDevices.Length, EquipmentType.DashDevice);
        Frames(5);
        Dash dash = EquipmentManager.Instance.DashDevice;
        MonsterController mob = Scrap(2f * player.GetDirection());
        float hp = mob.mobLevelStat.curHp;

        Press("LeftShift", 2);
        Frames(10);
        Assert.Equal(hp - 1.5f, mob.mobLevelStat.curHp, 3);
        Assert.True(dash.cooldownTimer >= dash.CooldownTime - 0.2f - 0.01f);
    }

    [Fact]
    public void ThePlayersDeathClearsTheOrdinaryMonstersAroundIt()
    {
        LoadLobby();
        MonsterController mob = Scrap(2f);
        Assert.True(mob.mobLevelStat.curHp > 0f);
        player.HitDetection(1000f);
        Frames(2);
        Assert.Equal(-1f, mob.mobLevelStat.curHp);
    }
}
