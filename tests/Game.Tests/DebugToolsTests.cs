using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 11, part 2: the debug tools of the gameplay scene, driven by the start's input lines.
/// </summary>
public class DebugToolsTests : World
{
    [Fact]
    public void F9OpensThePanelWhoseButtonsChangeThePlayerEquipAndJumpToAStage()
    {
        Boot();
        EnterLobby();

        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu"));
        Flow.Press("F9");
        Assert.True(Flow.Active("DebugUI/LETestPanel/Menu/Scenes"));
        Flow.Do("click DebugUI/LETestPanel/Menu/PlayerTab");
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu/Scenes"));

        int gold = player.Gold;
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/Gold");
        Frames(1);
        Assert.Equal(gold + 1000, player.Gold);
        Assert.Equal((gold + 1000) + " Gold", Flow.Text("DebugUI/Gold"));

        Flow.Do("click DebugUI/LETestPanel/Menu/Player/SpeedPlusPlus");
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/AttackPlusPlus");
        Assert.Equal("2", Flow.Text("DebugUI/LETestPanel/Menu/Player/Speed"));
        Assert.Equal("11", Flow.Text("DebugUI/LETestPanel/Menu/Player/Attack"));
        Assert.Equal(11f, player.amplifyDamage);

        // Invincible, a hit does nothing; toggled off, it hurts.
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/Invincibility");
        Assert.True(Flow.Active("DebugUI/LETestPanel/Menu/Player/Invincibility/On"));
        float health = player.Health;
        Assert.Equal(0f, player.HitDetection(10f));
        Assert.Equal(health, player.Health);
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/Invincibility");
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu/Player/Invincibility/On"));
        player.HitDetection(10f);
        Assert.True(player.Health < health);

        // The equipment drop-downs hold one option per device and equip the one picked.
        Flow.Do("click DebugUI/LETestPanel/Menu/EquipmentTab");
        Assert.Equal(Layouts.DashCount, Script.Find("DebugUI/LETestPanel/Menu/Equipment/Dash").GetComponent<TMPro.TMP_Dropdown>().options.Count);
        Flow.Do("set DebugUI/LETestPanel/Menu/Equipment/Jump 2");
        Flow.RunUntil(() => EquipmentManager.Instance.UpwardDevice.upwardType == Layouts.UpwardDevices[2], 30);

        // The frame rate label, and the drop reveal on key 9.
        Assert.Contains("label=\"16.7 ms (60 fps)\"", Script.Show("DebugUI/Fps"));
        Flow.Press("Digit9");
        Frames(60);
        Assert.Equal("보급형 권총", Flow.Text("DebugUI/DropUI/Text0"));
        Assert.Equal(0.6664f, Script.Find("DebugUI/DropUI/Fill2").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Flow.Press("Digit8");
        Assert.False(Flow.Active("DebugUI/DropUI/Text0"));

        Flow.Do("click DebugUI/LETestPanel/Menu/ScenesTab");
        Flow.Do("click DebugUI/LETestPanel/Menu/Scenes/Stage2");
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu"));
        Flow.RunUntil(() => Flow.Loaded("Stage1"), 600);
        Assert.Equal(SceneMode.Stage, GameManager.Instance.SceneMode);
    }

    [Fact]
    public void TheTestHelpersBuildAGridSearchItFromTheStartEachFrameSetTheKeyNameAndTurnTheirTargets()
    {
        Boot();
        EnterLobby(() => GameManager.Instance.IsSceneFadeIn == false);
        GameObject target = Layouts.Object("Target");
        Output.GetStringBuilder().Clear();
        GameObject helpers = Layouts.TestHelpers(new Vector2(0f, 5f), new Vector2(14f, 10f), "F", target);
        Frames(3);

        // A node a cell around the centre inside the box (7 x 5), each logged as it is linked.
        string[] lines = Output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
        Assert.Equal(35, lines.Count(l => l.StartsWith("(") && l.EndsWith(")")));
        Assert.Contains("InteractionKey존재함", lines);
        Assert.Equal("F", Layouts.KeyNames["InteractionKey"].ToString());

        // The player stands in the box: each frame searches from the same node, and every node is
        // reset for the next search.
        var nodes = (System.Collections.Generic.List<PathEdge>)Inspector.Get(helpers.transform.GetChild(0).GetComponent<TestController>(), "listPathEdge");
        Frames(2);
        Assert.All(nodes, n => Assert.False(n.isVisited || n.parentEdge != null));

        int runs = 0;
        helpers.GetComponent<TestOther>().type += () => runs++;
        Frames(2);
        Assert.Equal(2, runs);
        Host.Send(helpers, "ObjOn", 0);
        Assert.True(target.activeSelf);
        Host.Send(helpers, "ObjOff", 0);
        Assert.False(target.activeSelf);
    }
}
