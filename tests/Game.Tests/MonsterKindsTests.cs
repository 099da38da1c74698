using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 10, job 1: every monster kind built so far spawns as the game spawns it (by breed, through
/// MonsterCreatureManager from UnionFactorRead's table), initialises its classes and runs its first routine.
/// </summary>
public class MonsterKindsTests : World
{
    [Fact]
    public void EveryBuiltKindSpawnsInitialisesAndRunsItsFirstRoutine()
    {
        Boot();
        GameManager.Instance.SaveAIXMLFile(AIType.FacilityManagement, 1);
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        Flow.RunUntil(() => GameManager.Instance.IsSceneFadeIn == false && EquipmentManager.Instance != null
            && EquipmentManager.Instance.IsInstantiateComplete, 600);
        GameObject player = GameObject.FindWithTag("Player");

        // Every kind whose prefab the table loaded (the stage's and the ones built beside them).
        foreach ((string field, int breed) in Layouts.MoreKinds)
            Assert.True(UnionFactorRead.mobsDictionary.TryGetValue(breed, out GameObject prefab) && prefab != null, "no prefab for " + field);
        int[] breeds = UnionFactorRead.mobsDictionary.Where(p => p.Key < 100 && p.Value != null).Select(p => p.Key).OrderBy(k => k).ToArray();
        Assert.True(breeds.Length >= 5);
        foreach (int breed in breeds)
        {
            MonsterController mob = MonsterCreatureManager.Spawn(breed, (Vector2)player.transform.position + new Vector2(5f, 1f)).GetComponent<MonsterController>();
            Frames(30);
            Assert.True(mob.isOverValueInitialzaion, "breed " + breed + " did not initialise");
            Assert.Equal(breed, mob.mobIdentity.selectForBreed);
            Assert.NotEqual(0f, mob.refCollector.v_curViewX);
            Frames(60);
            Assert.True(mob.gameObject.activeSelf);
            MobLevelStatCollect.RemoveMob(mob.gameObject);
            Frames(180);
        }
    }
}
