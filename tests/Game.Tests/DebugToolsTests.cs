/*
 * Drives the gameplay scene's debug tools through Flow input lines and checks what they change on
 * the player and in the UI. The single test boots into the lobby, opens the panel with F9, and
 * then works through it in order: the player tab, invincibility, the equipment drop-downs, the
 * frame rate label and drop reveal, and finally the stage jump. Each step starts from the state
 * the previous one left, so reordering the steps changes the expected values.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The debug tools of the gameplay scene, driven by the start's input lines.
/// </summary>
public class DebugToolsTests : World
{
    [Fact]
    public void F9OpensThePanelWhoseButtonsChangeThePlayerEquipAndJumpToAStage()
    {
        Boot();
        EnterLobby();

        // The menu starts hidden. F9 opens it on the Scenes tab, and choosing another tab hides
        // Scenes again.
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu"));
        Flow.Press("F9");
        Assert.True(Flow.Active("DebugUI/LETestPanel/Menu/Scenes"));
        Flow.Do("click DebugUI/LETestPanel/Menu/PlayerTab");
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu/Scenes"));

        // Gold is read before the click, so the expected value is relative: 500 becomes 1500 and
        // the label reads "1500 Gold". The one frame lets the label refresh.
        int gold = player.Gold;
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/Gold");
        Frames(1);
        Assert.Equal(gold + 1000, player.Gold);
        Assert.Equal((gold + 1000) + " Gold", Flow.Text("DebugUI/Gold"));

        Flow.Do("click DebugUI/LETestPanel/Menu/Player/SpeedPlusPlus");
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/AttackPlusPlus");
        // After one click on each button, speed shows 2 and attack shows 11, and the player's
        // amplifyDamage carries the same attack value.
        Assert.Equal("2", Flow.Text("DebugUI/LETestPanel/Menu/Player/Speed"));
        Assert.Equal("11", Flow.Text("DebugUI/LETestPanel/Menu/Player/Attack"));
        Assert.Equal(11f, player.amplifyDamage);

        // Invincible, a hit does nothing; toggled off, it hurts.
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/Invincibility");
        Assert.True(Flow.Active("DebugUI/LETestPanel/Menu/Player/Invincibility/On"));
        float health = player.Health;
        // While invincible, HitDetection returns 0 and leaves health unchanged. Once toggled off,
        // the same hit of 10 lowers it.
        Assert.Equal(0f, player.HitDetection(10f));
        Assert.Equal(health, player.Health);
        Flow.Do("click DebugUI/LETestPanel/Menu/Player/Invincibility");
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu/Player/Invincibility/On"));
        player.HitDetection(10f);
        Assert.True(player.Health < health);

        // The equipment drop-downs hold one option per device and equip the one picked.
        Flow.Do("click DebugUI/LETestPanel/Menu/EquipmentTab");
        Assert.Equal(Layouts.DashCount, Script.Find("DebugUI/LETestPanel/Menu/Equipment/Dash").GetComponent<TMPro.TMP_Dropdown>().options.Count);
        // Option index 2 must equip Layouts.UpwardDevices[2]. RunUntil waits up to 30 frames
        // because the equip is not seen at once.
        Flow.Do("set DebugUI/LETestPanel/Menu/Equipment/Jump 2");
        Flow.RunUntil(() => EquipmentManager.Instance.UpwardDevice.upwardType == Layouts.UpwardDevices[2], 30);

        // The frame rate label, and the drop reveal on key 9.
        Assert.Contains("label=\"16.7 ms (60 fps)\"", Script.Show("DebugUI/Fps"));
        // Digit9 reveals the drop UI and 60 frames let it fill, with the fill compared to three
        // places. Digit8 hides it again.
        Flow.Press("Digit9");
        Frames(60);
        Assert.Equal("보급형 권총", Flow.Text("DebugUI/DropUI/Text0"));
        Assert.Equal(0.6664f, Script.Find("DebugUI/DropUI/Fill2").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Flow.Press("Digit8");
        Assert.False(Flow.Active("DebugUI/DropUI/Text0"));

        Flow.Do("click DebugUI/LETestPanel/Menu/ScenesTab");
        // The stage button closes the menu at once. The test then waits up to 600 frames for
        // Stage1 to load before checking stage mode.
        Flow.Do("click DebugUI/LETestPanel/Menu/Scenes/Stage2");
        Assert.False(Flow.Active("DebugUI/LETestPanel/Menu"));
        Flow.RunUntil(() => Flow.Loaded("Stage1"), 600);
        Assert.Equal(SceneMode.Stage, GameManager.Instance.SceneMode);
    }
}
