/*
 * Drives the player with keyboard input in the lobby and checks its motion frame by frame: body
 * position and velocity, animator parameters, collider size, pooled effect objects, and the
 * counters of the equipped upward and dash devices. Every test starts with LoadLobby, which waits
 * until the player rests on the ground and caches its animator. Equip swaps a device through
 * EquipmentManager before a test presses anything. The device properties read the manager on each
 * access, so after Equip they return whatever is equipped then. Peak and ActiveInPool turn frames
 * and pooled objects into numbers that the asserts compare.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player walks, sits, jumps, slides on and jumps off walls, drops through one-way
/// platforms and dashes, in the lobby loaded with the gameplay scene as the game loads them.
/// </summary>
public class MovementTests : World
{
    /// <summary>
    /// The animator on the player's first child, set by LoadLobby. The tests read its walk, sit,
    /// JumpOn and dash parameters.
    /// </summary>
    private Animator animator;

    /// <summary>
    /// Boots, loads the lobby as the game does and runs until the player, its devices loaded, stands on
    /// the lobby's ground (the fade out may still be running).
    /// </summary>
    private void LoadLobby()
    {
        // The animator is fetched only after Standing holds, so the player and its child exist by
        // then.
        LoadLobby(5, _ready: Standing);
        animator = player.transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// Ready only when the player exists, its devices are instantiated, scene 3 is current,
    /// CheckLayer sees ground below and vertical velocity is exactly zero. This makes each test
    /// start at rest rather than in the middle of a landing.
    /// </summary>
    private static bool Standing()
    {
        GameObject found = GameObject.FindWithTag("Player");
        return found != null && EquipmentManager.Instance.IsInstantiateComplete && GameManager.Instance.SceneNumber == 3
            && found.GetComponent<CheckLayer>().isDown && found.GetComponent<Rigidbody2D>().velocity.y == 0f;
    }

    private static Upward UpwardDevice => EquipmentManager.Instance.UpwardDevice;
    private static Dash DashDevice => EquipmentManager.Instance.DashDevice;

    /// <summary>Equips another device through EquipmentManager, as the inventory does.</summary>
    private static void Equip(EquipmentType _type, int _index)
    {
        // The three frames let the newly instantiated device set itself up before the test reads
        // its counters.
        EquipmentManager.Instance.Instantiate(_index, _type);
        Frames(3);
    }

    /// <summary>
    /// Counts the pooled objects Host.All yields whose name starts with the key. A count above zero
    /// shows that an effect such as Dust or WallJump was taken out.
    /// </summary>
    private static int ActiveInPool(string _key)
    {
        int count = 0;
        foreach (ReturnObject pooled in Host.All<ReturnObject>())
        {
            if (pooled.name.StartsWith(_key))
                count++;
        }
        return count;
    }

    /// <summary>
    /// The starting height is included, so a result minus the ground height is how far the player
    /// rose within the window.
    /// </summary>
    private float Peak(int _frames)
    {
        float peak = body.position.y;
        for (int i = 0; i < _frames; i++)
        {
            Frames(1);
            peak = Math.Max(peak, body.position.y);
        }
        return peak;
    }

    [Fact]
    public void ThePlayerWalksBothWaysSkidsWithDustStopsAndSits()
    {
        LoadLobby();
        float start = body.position.x;

        // Walking right for 40 frames must cover more than 2 units and face the player right
        // (direction 1).
        Key("D", true);
        Frames(40);
        Assert.True(body.position.x > start + 2f);
        Assert.True(animator.GetFloat("walk") > 0f);
        Assert.Equal(1, player.GetDirection());

        Key("D", false);
        // Reversing turns the player within 3 frames and raises skid dust, before the walk builds
        // past 3 units per second to the left.
        Key("A", true);
        Frames(3);
        Assert.Equal(-1, player.GetDirection());
        Assert.True(ActiveInPool("Dust") > 0);
        Frames(40);
        Assert.True(body.velocity.x < -3f);

        Key("A", false);
        Frames(40);
        Assert.True(Math.Abs(body.velocity.x) < 0.1f);
        Assert.Equal(0f, animator.GetFloat("walk"));

        // The capsule shrinks from 0.8 to 0.65 units tall while sitting and returns to 0.8 on
        // standing up.
        CapsuleCollider2D collider = player.GetComponent<CapsuleCollider2D>();
        Key("S", true);
        Frames(3);
        Assert.True(animator.GetBool("sit"));
        Assert.Equal(0.65f, collider.size.y, 3);
        Key("S", false);
        Frames(3);
        Assert.False(animator.GetBool("sit"));
        Assert.Equal(0.8f, collider.size.y, 3);
    }

    [Fact]
    public void UpwardRisesAndLandsWithItsCountBackAndAShortPressHopsLower()
    {
        LoadLobby();
        float ground = body.position.y;
        int count = UpwardDevice.upwardCount;

        // Holding Space spends one upward at once, and the count is restored on landing.
        Key("Space", true);
        Frames(2);
        Assert.Equal(count - 1, UpwardDevice.upwardCount);
        Assert.True(animator.GetBool("JumpOn"));
        float high = Peak(40) - ground;
        Key("Space", false);
        Frames(60);
        Assert.Equal(ground, body.position.y, 2);
        Assert.Equal(count, UpwardDevice.upwardCount);
        Assert.False(animator.GetBool("JumpOn"));

        // A two-frame tap must peak below 90% of the held jump's height, and the held jump must
        // rise more than 1.5 units.
        Press("Space", 2);
        float low = Peak(40) - ground;
        Frames(60);
        Assert.True(high > 1.5f);
        Assert.True(low < high * 0.9f);
        Assert.Equal(count, UpwardDevice.upwardCount);
    }

    [Fact]
    public void AgainstTheWallInTheAirThePlayerSlidesAndUpwardJumpsOffIt()
    {
        LoadLobby();
        WallSlide wallSlide = player.GetComponent<WallSlide>();

        // The player walks right for 90 frames until CheckLayer reports the wall on its right,
        // then jumps while still holding D.
        Key("D", true);
        Frames(90);
        Assert.True(player.GetComponent<CheckLayer>().isRight);
        Press("Space", 20);
        Frames(30);
        Assert.True(wallSlide.isSlide);
        // Sliding slows the fall to between 0 and -3 units per second.
        Assert.True(body.velocity.y < 0f && body.velocity.y > -3f);

        float wall = body.position.x;
        float height = body.position.y;
        // The jump off the wall moves the player more than 0.3 units away and upward, even though
        // D is still held toward the wall.
        Press("Space", 2);
        Frames(6);
        Assert.False(wallSlide.isSlide);
        Assert.True(body.position.x < wall - 0.3f);
        Assert.True(body.position.y > height);
        Assert.True(ActiveInPool("WallJump") > 0);
        Key("D", false);
    }

    [Fact]
    public void ThePlayerJumpsUpThroughTheOneWayPlatformStandsOnItAndSitPlusUpwardDropsIt()
    {
        LoadLobby();
        float ground = body.position.y;
        // Walking left sets the player under the one-way platform. The jump passes up through it
        // and lands on top (isDown, above 1.5).
        Press("A", 45);
        Frames(40);
        Press("Space", 20);
        Frames(80);
        Assert.True(body.position.y > 1.5f);
        Assert.True(player.GetComponent<CheckLayer>().isDown);

        // Sit held together with an upward press drops the player back through, down to the
        // original ground height.
        Key("S", true);
        Frames(3);
        Press("Space", 2);
        Frames(60);
        Key("S", false);
        Frames(10);
        Assert.Equal(ground, body.position.y, 2);
    }

    /// <summary>
    /// Returns the first pooled DashWave object, or null once no wave is out.
    /// </summary>
    private static Transform ActiveWave()
    {
        foreach (ReturnObject pooled in Host.All<ReturnObject>())
        {
            if (pooled.name.StartsWith("DashWave"))
                return pooled.transform;
        }
        return null;
    }

    [Fact]
    public void DashMovesTheWayThePlayerFacesSpawnsTheWaveAndCoolsDownBeforeTheNext()
    {
        LoadLobby();
        Assert.Equal(DashType.Position, DashDevice.dashType);
        Image cooldown = (Image)Inspector.Get(DashDevice.coolDownUI, "cooldownImage");
        float start = body.position.x;

        Press("LeftShift", 2);
        // Facing right, the wave comes out with a y scale of -1. Facing left (the physics dash
        // test), it comes out with +1.
        Assert.Equal(-1f, ActiveWave().localScale.y);
        Frames(20);
        Assert.Equal(start + 4f, body.position.x, 1);
        // One dash empties the count (1 to 0), and the wave is gone after 20 frames.
        Assert.Equal(0, DashDevice.dashCount);
        Assert.Null(ActiveWave());

        // A second press during the cooldown does not move the player, while the cooldown image
        // keeps filling.
        Press("LeftShift", 2);
        Frames(10);
        Assert.Equal(start + 4f, body.position.x, 1);
        float filling = cooldown.fillAmount;
        Frames(10);
        Assert.True(cooldown.fillAmount > filling);
        Frames(40);
        Assert.Equal(1, DashDevice.dashCount);

        // The pooled wave comes back for the next dash the same way up (the scale does not compound).
        Press("LeftShift", 2);
        Assert.Equal(-1f, ActiveWave().localScale.y);
        Frames(20);
        // It stops at the lobby wall (x 8 to 9), the player's half width short of it.
        Assert.Equal(7.75f, body.position.x, 2);
    }

    [Fact]
    public void PositionUpwardMovesThePlayerUpItsPowerOverItsTimeAndWarpAtOnceAfterIt()
    {
        LoadLobby();
        // The device is picked by its position in Layouts.UpwardDevices, the same index
        // EquipmentManager takes.
        Equip(EquipmentType.UpwardDevice, Array.IndexOf(Layouts.UpwardDevices, UpwardType.Position));
        float ground = body.position.y;

        Press("Space", 2);
        // With Position the count goes from 1 to 0, and the player peaks 3 units up within 30
        // frames.
        Assert.Equal(0, UpwardDevice.upwardCount);
        Assert.Equal(ground + 3f, Peak(30), 1);
        Frames(60);
        Assert.Equal(ground, body.position.y, 2);
        Assert.Equal(1, UpwardDevice.upwardCount);

        // Warp holds the player where it stands for its time, then puts it its power higher.
        Equip(EquipmentType.UpwardDevice, Array.IndexOf(Layouts.UpwardDevices, UpwardType.Warp));
        Press("Space", 2);
        // Warp holds the player at ground height for at least 5 frames before putting it 3 units
        // up.
        Frames(5);
        Assert.Equal(ground, body.position.y, 3);
        Assert.Equal(ground + 3f, Peak(20), 1);
    }

    [Fact]
    public void FlyUpwardRisesWhileHeldNoFasterThanItsMaxUntilItsTimeRunsOut()
    {
        LoadLobby();
        Equip(EquipmentType.UpwardDevice, Array.IndexOf(Layouts.UpwardDevices, UpwardType.Fly));
        float ground = body.position.y;

        // While Space is held, the player rises at between 0.1 and 5 units per second and flyTime
        // drains from 1. By frame 80 flyTime has run out and the player falls even though Space is
        // still held.
        Key("Space", true);
        Frames(30);
        Assert.True(body.position.y > ground + 1f);
        Assert.InRange(body.velocity.y, 0.1f, 5f);
        Assert.True(UpwardDevice.flyTime < 0.6f);
        Frames(50);
        Assert.True(UpwardDevice.flyTime <= 0f);
        Assert.True(body.velocity.y < 0f);
        Key("Space", false);
        Frames(60);
        Assert.Equal(ground, body.position.y, 2);
        // Landing refills flyTime to 1.
        Assert.Equal(1f, UpwardDevice.flyTime, 3);
    }

    [Fact]
    public void PhysicsDashPushesThePlayerTheWayItIsHeld()
    {
        LoadLobby();
        Equip(EquipmentType.DashDevice, Array.IndexOf(Layouts.DashDevices, DashType.Physics));
        float start = body.position.x;

        // Holding A before the one-frame shift press makes the push go left, at more than 6 units
        // per second.
        Key("A", true);
        Press("LeftShift", 1);
        Assert.True(body.velocity.x < -6f);
        Assert.True(animator.GetBool("dash"));
        Assert.Equal(1f, ActiveWave().localScale.y);
        Frames(10);
        Key("A", false);
        Assert.True(body.position.x < start - 0.5f);
        Frames(50);
        Assert.False(animator.GetBool("dash"));
    }

    [Fact]
    public void TeleportDashHoldsThePlayerThenPutsItItsPowerAheadWithUpwardOffMeanwhile()
    {
        LoadLobby();
        Equip(EquipmentType.DashDevice, Array.IndexOf(Layouts.DashDevices, DashType.Teleport));
        float start = body.position.x;
        int count = UpwardDevice.upwardCount;

        // Space pressed during the teleport's hold neither moves the player nor spends an upward.
        // After the teleport, a press spends one.
        Press("LeftShift", 2);
        Press("Space", 2);
        Assert.Equal(start, body.position.x, 3);
        Assert.Equal(count, UpwardDevice.upwardCount);
        Frames(30);
        Assert.Equal(start + 4f, body.position.x, 2);
        Frames(20);
        Press("Space", 2);
        Assert.Equal(count - 1, UpwardDevice.upwardCount);
    }

    [Fact]
    public void IncreaseSpeedDashRaisesTheTopSpeedWhileHeld()
    {
        LoadLobby();
        Equip(EquipmentType.DashDevice, Array.IndexOf(Layouts.DashDevices, DashType.IncreaseSpeed));

        Key("A", true);
        Frames(40);
        // The walk top speed is between 5 and 6.5 units per second. With shift held it is between
        // 8 and 9.5, and it returns once shift is released, while dashCount stays 0.
        Assert.InRange(body.velocity.x, -6.5f, -5f);
        Key("LeftShift", true);
        Frames(40);
        Assert.InRange(body.velocity.x, -9.5f, -8f);
        Key("LeftShift", false);
        Frames(40);
        Assert.InRange(body.velocity.x, -6.5f, -5f);
        Assert.Equal(0, DashDevice.dashCount);
        Key("A", false);
    }

    [Fact]
    public void UpwardCountPlusDashGivesTwoMoreUpwardsUntilItIsUnequipped()
    {
        LoadLobby();
        Equip(EquipmentType.DashDevice, Array.IndexOf(Layouts.DashDevices, DashType.UpwardCountPlus));
        Frames(2);
        // This dash lifts the upward count to 3. A jump spends one, and landing refills it to 3.
        Assert.Equal(3, UpwardDevice.upwardCount);
        Press("Space", 2);
        Assert.Equal(2, UpwardDevice.upwardCount);
        Frames(80);
        Assert.Equal(3, UpwardDevice.upwardCount);

        // Equipping the dash device at index 0 takes the bonus away and leaves 1 upward.
        Equip(EquipmentType.DashDevice, 0);
        Assert.Equal(1, UpwardDevice.upwardCount);
    }

    [Fact]
    public void MassChangeDashRaisesTheUpwardPowerByATenth()
    {
        LoadLobby();
        Equip(EquipmentType.DashDevice, Array.IndexOf(Layouts.DashDevices, DashType.MassChange));
        Frames(2);

        Press("Space", 1);
        // The launch velocity is 14 × 1.1 = 15.4. The 120 frames let the player land before the
        // device is swapped back to the plain 14.
        Assert.Equal(14f * 1.1f, body.velocity.y, 2);
        Frames(120);

        Equip(EquipmentType.DashDevice, 0);
        Press("Space", 1);
        Assert.Equal(14f, body.velocity.y, 2);
    }
}
