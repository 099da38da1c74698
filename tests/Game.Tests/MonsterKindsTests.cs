using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Every monster kind built so far spawns as the game spawns it (by breed, through
/// MonsterCreatureManager from UnionFactorRead's table), initialises its classes, runs its first routine,
/// with the player in its reach turns to it, chooses an attack and ends it, and, killed, dies back into its pool.
/// One failing kind does not hide the others: all are listed.
/// </summary>
public class MonsterKindsTests : World
{
    /// <summary>
    /// Kinds whose attack lasts while the player stays in its reach: the fire-fighting drone (17)
    /// fires its stream until the player is 8 units away (HitPatternDroneFirefight), so the player steps away.
    /// </summary>
    private static readonly int[] LastWhileInReach = { 17 };

    [Fact]
    public void EveryBuiltKindSpawnsInitialisesAttacksAndDies()
    {
        GameObject player = ToLobby();
        GraphPathFindObjectController pathBox = PathBox(player);

        // Every kind whose prefab the table loaded (the stage's and the ones built beside them).
        foreach ((string field, int breed) in Layouts.MoreKinds)
            Assert.True(UnionFactorRead.mobsDictionary.TryGetValue(breed, out GameObject prefab) && prefab != null, "no prefab for " + field);
        int[] breeds = UnionFactorRead.mobsDictionary.Where(p => (p.Key < 100 || p.Key >= 500) && p.Value != null).Select(p => p.Key).OrderBy(k => k).ToArray();
        Assert.True(breeds.Length >= Layouts.MoreKinds.Length + 4);
        var failures = new List<string>();
        foreach (int breed in breeds)
        {
            try
            {
                // Every kind in turn attacks the same player: kept alive, so each has its target.
                player.GetComponent<Player>().IsInvincibility = true;
                // On the player's left, facing left (away): the kinds that turn turn first.
                MonsterController mob = MonsterCreatureManager.Spawn(breed, (Vector2)player.transform.position + new Vector2(-3f, 1f)).GetComponent<MonsterController>();
                // As a room's spawner does: the room's path box (only its extent is read here).
                mob.refCollector.connectedPathFindScript = pathBox;
                Frames(30);
                Assert.True(mob.isOverValueInitialzaion, "did not initialise");
                Assert.Equal(breed, mob.mobIdentity.selectForBreed);
                Assert.NotEqual(0f, mob.refCollector.v_curViewX);
                // Its classes in place: stat, motion, one attack per code, and the routines they run.
                Assert.NotNull(mob.mobLevelStat);
                Assert.NotNull(mob.mobMove);
                Assert.Equal(mob.mobIdentity.selectForAttackPattern.Length, mob.mobActions.Length);
                Assert.NotEmpty(mob.mobRoutineList);
                Frames(30);
                Assert.True(mob.gameObject.activeSelf, "went inactive");
                // A kind with attack patterns (not only the loop blocks) chooses one (its routine, 2 and up,
                // runs) and ends it (back to the main routine 0): its turn, attack clips and their events came.
                if (mob.mobIdentity.selectForAttackPattern.Any(c => c > (int)MobHitRelatedPatternType.HitOpen))
                {
                    Assert.True(Until(() => mob.refCollector.p_mainRoutineCode >= 2, 600), "chose no attack");
                    if (LastWhileInReach.Contains(breed))
                        player.GetComponent<Rigidbody2D>().position += new Vector2(12f, 0f);
                    Assert.True(Until(() => mob.refCollector.p_mainRoutineCode == 0, 600), "did not end attack " + mob.refCollector.p_mainRoutineCode);
                }
                // Killed, it plays its death clip to the end and goes back to its pool.
                MobLevelStatCollect.RemoveMob(mob.gameObject);
                Flow.RunUntil(() => mob.gameObject.activeSelf == false, 300);
            }
            catch (Exception e)
            {
                failures.Add("breed " + breed + ": " + e.GetType().Name + ": " + e.Message + " " + string.Join(" < ", (e.StackTrace ?? "").Split('\n').Take(4).Select(l => l.Trim())));
                // The next kind starts from a fresh game.
                player = ToLobby();
                pathBox = PathBox(player);
            }
        }
        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }

    [Fact]
    public void TheRustDronesShieldsDieAloneOrWithItAndComeBackWithIt()
    {
        GameObject player = ToLobby();
        GameObject drone = MonsterCreatureManager.Spawn(27, (Vector2)player.transform.position + new Vector2(-3f, 2f));
        MonsterController[] shields = Enumerable.Range(0, drone.transform.childCount)
            .Select(i => drone.transform.GetChild(i).GetComponent<MonsterController>()).Where(c => c != null).ToArray();
        Frames(30);
        Assert.Equal(2, shields.Length);
        Assert.All(shields, s => Assert.True(s.isOverValueInitialzaion));

        // A shield killed dies alone; the drone killed takes the other with it, and waits for it.
        MobLevelStatCollect.RemoveMob(shields[0].gameObject);
        Flow.RunUntil(() => !shields[0].gameObject.activeSelf, 120);
        Assert.True(drone.activeSelf);
        MobLevelStatCollect.RemoveMob(drone);
        Flow.RunUntil(() => !drone.activeSelf, 300);
        Assert.False(shields[1].gameObject.activeSelf);

        // Back from its pool, it has both again, whole.
        Assert.Same(drone, MonsterCreatureManager.Spawn(27, (Vector2)player.transform.position + new Vector2(-3f, 2f)));
        Frames(5);
        Assert.All(shields, s => Assert.True(s.gameObject.activeSelf && s.mobLevelStat.curHp == StatShieldForGuardRobot.natureHP));
    }

    [Fact]
    public void TheRustDronesAttackDrawsFourWarningLinesThatGoAfterTheirTime()
    {
        GameObject player = ToLobby();
        MonsterCreatureManager.Spawn(27, (Vector2)player.transform.position + new Vector2(-3f, 1f));
        Flow.RunUntil(() => Host.All<mEfcHndlrRustCleaner>().Any(), 600);
        Frames(2);
        mEfcHndlrRustCleaner[] lines = Host.All<mEfcHndlrRustCleaner>().ToArray();
        Assert.Equal(4, lines.Length);
        // Each drawn from the drone along its way (at most 7 units), then put away after its 0.8 s.
        Assert.All(lines, l => Assert.InRange(l.GetComponent<LineRenderer>().GetPosition(1).x, -7f, -0.01f));
        Flow.RunUntil(() => lines.All(l => !l.gameObject.activeSelf), 60);
    }

    [Fact]
    public void TheShelfStatueHurtsThePlayerOnItAndThrowsItOff()
    {
        Player player = ToLobby().GetComponent<Player>();
        GameObject shelf = MonsterCreatureManager.Spawn(35, (Vector2)player.transform.position + new Vector2(-3f, 0.5f));
        shelf.GetComponent<MonsterController>().refCollector.connectedPathFindScript = PathBox(player.gameObject);
        Frames(70);
        float health = player.Health;
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // Its first second over, the player on it is hit and thrown up off it.
        Flow.RunUntil(() =>
        {
            body.position = shelf.transform.position;
            return player.Health < health;
        }, 70);
        Assert.True(body.velocity.y > 0f);
    }

    [Fact]
    public void TheFrivoStatuesBoxHurtsOnlyInItsAttack()
    {
        Player player = ToLobby().GetComponent<Player>();
        GameObject frivo = MonsterCreatureManager.Spawn(31, (Vector2)player.transform.position + new Vector2(-2f, 0.5f));
        frivo.GetComponent<MonsterController>().refCollector.connectedPathFindScript = PathBox(player.gameObject);
        Animator clips = frivo.transform.GetChild(0).GetComponent<Animator>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        float health = player.Health;
        // The player on its box: untouched till its attack clip plays, then hit.
        Flow.RunUntil(() =>
        {
            body.position = frivo.transform.position;
            Assert.Equal(health, player.Health);
            return clips.GetCurrentAnimatorStateInfo(0).IsName("ClipAttackStatueFrivo");
        }, 300);
        Flow.RunUntil(() => player.Health < health, 30);
    }

    /// <summary>Runs frames until the condition holds, at most the given count; whether it holds.</summary>
    private static bool Until(Func<bool> _condition, int _most)
    {
        for (int i = 0; i < _most && !_condition(); i++)
            Frames(1);
        return _condition();
    }

    /// <summary>A room's path box around the lobby floor, as the start builds the rooms' (its graph built: the kinds that wander pick its points).</summary>
    private static GraphPathFindObjectController PathBox(GameObject _player)
    {
        return Layouts.PathFindBox(null, _player.transform.position + new Vector3(0f, 3f, 0f), new Vector2(30f, 8f)).GetComponent<GraphPathFindObjectController>();
    }

    /// <summary>The game started and the lobby (with its monster managers and tables) loaded; its player.</summary>
    private GameObject ToLobby()
    {
        Boot();
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 1);
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        Flow.RunUntil(() => GameManager.Instance.IsSceneFadeIn == false && EquipmentManager.Instance != null
            && EquipmentManager.Instance.IsInstantiateComplete, 600);
        return GameObject.FindWithTag("Player");
    }
}
