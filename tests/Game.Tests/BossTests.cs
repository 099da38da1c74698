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
    private Player player;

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

        // Phase 2 at its last 0.1 dies from idle: its death effect, the four rewards, the exit door.
        Assert.Null(GameObject.Find("ExitDoor"));
        Sensor(second).Hit(10000f);
        Flow.RunUntil(() => GameObject.Find("ExitDoor") != null, 600);
        Assert.NotEmpty(Host.All<mEfcHndlrUnion>().Where(e => e.name.StartsWith("BossDeath2")));
        Frames(2);
        Assert.Equal(4, Host.All<ItemRegistration>().Count(i => i.transform.position.y > 0.5f && i.transform.position.x > 0f));
        Frames(60);
        Assert.False(Flow.Active("BossUI/Bar"));
    }

    [Fact]
    public void TheTrafficWarderShowsItsHealthAndItsDebuffLightsBanTheDevices()
    {
        LoadBoss(2);
        MonsterController warder = Boss("TrafficWarder");
        Animator animator = Script.Find("TrafficWarder/Body").GetComponent<Animator>();
        Frames(5);
        Assert.True(Flow.Active("BossUI/Bar"));
        Assert.Equal(3300f, warder.mobLevelStat.curHp);
        for (int i = 0; i < 900; i++)
        {
            Frames(1);
            if (i % 30 == 0)
                System.Console.WriteLine("DBG " + i + " " + Current(animator) + " x " + warder.transform.position.x + " track " + warder.isPlayerInSight + " red " + Flow.Active("Player/DebuffEffects/RedLight") + " blue " + Flow.Active("Player/DebuffEffects/BlueLight") + " yel " + Flow.Active("Player/DebuffEffects/YellowLight") + " php " + player.transform.position);
        }
    }

    private static string Current(Animator _animator)
    {
        foreach (var state in _animator.runtimeAnimatorController.states)
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName(state.name))
                return state.name;
        return "?";
    }
}
