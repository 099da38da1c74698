using Cinemachine;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

/// <summary>
/// The camera and screen effects of the gameplay scene, with the lobby and a stage
/// loaded as the game loads them.
/// </summary>
public class EffectsTests : World
{
    /// <summary>Boots and loads the lobby (with the gameplay scene) as the game does, until its fade ends.</summary>
    private Player LoadLobby()
    {
        Boot();
        EnterLobby(() => GameManager.Instance.IsSceneFadeIn == false);
        return player;
    }

    private static float Vignette()
    {
        GameObject.Find("Volume").GetComponent<Volume>().profile.TryGet(out Vignette vignette);
        return vignette.intensity.value;
    }

    [Fact]
    public void TheCamerasFollowZoomAndShakeTheDustAndMarkersPlaceThemselves()
    {
        Player player = LoadLobby();
        Assert.Equal(0.2f, Vignette(), 3);

        // A heavy hit (over a fifth of the health) shakes the camera through the player's impulse.
        CinemachineImpulseSource impulse = player.GetComponent<CinemachineImpulseSource>();
        player.HitDetection(30f);
        Assert.Equal(1, impulse.ImpulseCount);
        Assert.Equal(Layouts.HitImpulsePower, impulse.LastImpulseForce);

        // The cursor marker follows the mouse, the player marker the player; the pinned particle
        // stays on its screen point; the cutscene backdrop spans the view's width.
        Flow.Do("mouse 1440 270");
        Frames(2);
        Vector3 cursor = Script.Find("Effects/CursorMarker").transform.position;
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(1440f, 270f, 0f)).x, cursor.x, 3);
        Assert.Equal(-2.5f, cursor.y, 3);
        Assert.Equal(player.transform.position, Script.Find("Effects/PlayerMarker").transform.position);
        Assert.Equal(new Vector3(10f * 16f / 9f / 4f, 2.5f, 0f), Script.Find("Effects/PinnedParticle").transform.position);
        Assert.Equal(10f * 16f / 9f / 4f, Script.Find("Effects/CutScene").transform.localScale.x, 3);

        // The shock shakes its camera and AttackCinemachine eases the zoom in and the dutch over.
        GameObject attackCamera = Script.Find("Effects/AttackCamera");
        attackCamera.transform.GetChild(0).gameObject.SetActive(true);
        Frames(30);
        Assert.Equal(Layouts.ShockForce, attackCamera.GetComponent<CinemachineImpulseSource>().LastImpulseForce);
        Assert.Equal(Layouts.StageZoomWidth - 2f, attackCamera.GetComponent<CinemachineFollowZoom>().m_Width, 2);
        Assert.InRange(attackCamera.GetComponent<CinemachineVirtualCamera>().m_Lens.Dutch, 1f, 3f);

        // A stage: its camera follows the player at the default zoom, and the first dust shows.
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 0);
        Flow.RunUntil(() => Flow.Loaded("Stage0") && GameManager.Instance.IsSceneFadeIn == false, 600);
        GameObject stageCamera = Script.Find("Stage0/StageCamera");
        Assert.Equal(player.transform, stageCamera.GetComponent<CinemachineVirtualCamera>().Follow);
        Assert.Equal(Layouts.StageZoomWidth, stageCamera.GetComponent<CinemachineFollowZoom>().m_Width);
        Assert.True(Flow.Active("Effects/EnvironmentDust/Dust0"));
        Assert.False(Flow.Active("Effects/EnvironmentDust/Dust1"));
        Vector3 dust = Script.Find("Effects/EnvironmentDust/Dust0").transform.position;
        Assert.InRange(dust.x, -10f, 10f);
        Assert.InRange(dust.y, 0f, 6f);
        Assert.Equal(0.2f, Vignette(), 3);
    }

    [Fact]
    public void TheVignetteDeepensRedAtAQuarterOfTheHealthAndEasesBackAbove()
    {
        Player player = LoadLobby();
        player.Health = 26f;
        Frames(70);
        Assert.Equal(0.2f, Vignette(), 3);

        // At a quarter it deepens over a second; healed halfway, it eases back to the default in the
        // default's half second.
        player.Health = 25f;
        Frames(30);
        Assert.InRange(Vignette(), 0.3f, 0.35f);
        player.Health = 60f;
        Frames(15);
        Assert.InRange(Vignette(), 0.22f, 0.3f);
        Frames(20);
        Assert.Equal(0.2f, Vignette(), 3);

        player.Health = 20f;
        Frames(70);
        Assert.Equal(0.45f, Vignette(), 3);
        GameObject.Find("Volume").GetComponent<Volume>().profile.TryGet(out Vignette vignette);
        Assert.Equal(0.6f, vignette.color.value.r, 3);
        player.Health = 60f;
        Frames(35);
        Assert.Equal(0.2f, Vignette(), 3);
        Assert.Equal(0f, vignette.color.value.r, 3);
    }

    [Fact]
    public void TheTimeScaleEasesDownHoldsAtLeastATenthAndEasesBackInRealTime()
    {
        LoadLobby();
        GameManager.Instance.SetTimeScale(0.05f, 0.2f, 0.3f, 0.01f);
        Frames(4);
        Assert.Equal(0.1f, Time.timeScale, 3);
        Frames(10);
        Assert.Equal(0.1f, Time.timeScale, 3);
        Frames(8);
        Assert.InRange(Time.timeScale, 0.1f, 0.5f);
        Frames(14);
        Assert.Equal(1f, Time.timeScale, 3);
    }
}
