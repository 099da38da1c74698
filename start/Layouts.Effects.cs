using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public static partial class Layouts
{
    /// <summary>The force of the player's camera shake on a heavy hit.</summary>
    public const float HitImpulsePower = 0.5f;

    /// <summary>The force of a ShockCamera's shake.</summary>
    public const float ShockForce = 1f;

    /// <summary>The follow-zoom width the stage cameras start with (ExtraAbility's default).</summary>
    public const float StageZoomWidth = 12.7f;

    /// <summary>
    /// The gameplay scene's screen effects (call before the player wakes): the VolumeEffectController
    /// that blends the vignette of each later scene's Volume (its four settings), the player's impulse
    /// source, the environment dust that EnvironmentDustController picks for each stage (each dust
    /// placed by RandomPosition and turned by RandomRotation), the cursor and player markers of
    /// FollowTarget, a particle pinned to a screen point (FixedParticle), a cutscene backdrop sized to
    /// the view (CutScene_Size), a screen-material camera (CamMat) and an attack camera with its shock
    /// (AttackCinemachine, ShockCamera).
    /// </summary>
    public static void Effects(Player _player)
    {
        GameObject effects = Object("Effects");

        VolumeEffectController volume = effects.AddComponent<VolumeEffectController>()
            .Set("m_HealthSetting", Vignette(new Color(0.1f, 0.6f, 0.1f), 0.1f, 0.3f, 0.3f, 0.4f, 0.3f, 0.5f))
            .Set("m_BarrierSetting", Vignette(new Color(0.1f, 0.3f, 0.8f), 0.2f, 0.5f, 0.3f, 0.4f, 0.3f, 0.5f))
            .Set("m_LowBloodSetting", Vignette(new Color(0.6f, 0f, 0f), 0.5f, 1f, 0.3f, 0.45f, 0.4f, 0.6f))
            .Set("m_DefaultSetting", Vignette(Color.black, 0.5f, 0.5f, 0.2f, 0.2f, 0.2f, 0.2f));
        CinemachineImpulseSource impulse = _player.gameObject.AddComponent<CinemachineImpulseSource>();
        _player
            .Set("impulseSource", impulse)
            .Set("impulsePower", HitImpulsePower)
            .Set("volumeEffectController", volume);

        GameObject dust = Object("EnvironmentDust", effects.transform);
        var dusts = new GameObject[4];
        for (int i = 0; i < dusts.Length; i++)
        {
            dusts[i] = Object("Dust" + i, dust.transform);
            dusts[i].AddComponent<ParticleSystem>();
            dusts[i].AddComponent<RandomPosition>()
                .Set("x_Random", true)
                .Set("y_Random", true)
                .Set("min", new Vector2(-10f, 0f))
                .Set("max", new Vector2(10f, 6f));
            dusts[i].AddComponent<RandomRotation>();
        }
        dust.AddComponent<EnvironmentDustController>().Set("dusts", dusts);
        dust.SetActive(true);

        GameObject cursor = Object("CursorMarker", effects.transform);
        GameObject marker = Object("PlayerMarker", effects.transform);
        effects.AddComponent<FollowTarget>().Set("followTargetGroup", new[]
        {
            new FollowTargetGroup { isFollowMouse = true, target = cursor.transform },
            new FollowTargetGroup { isFollowPlayer = true, target = marker.transform },
        });
        cursor.SetActive(true);
        marker.SetActive(true);

        GameObject screenPoint = Object("ScreenPoint", effects.transform);
        screenPoint.transform.position = new Vector3(1440f, 810f, 0f);
        screenPoint.SetActive(true);
        GameObject pinned = Object("PinnedParticle", effects.transform);
        pinned.AddComponent<ParticleSystem>();
        pinned.AddComponent<FixedParticle>().Set("root", screenPoint);
        pinned.SetActive(true);

        GameObject cutScene = Object("CutScene", effects.transform);
        var backdrop = new Sprite { name = "Backdrop" };
        backdrop.bounds = new Bounds(Vector3.zero, new Vector3(4f, 2.25f, 0f));
        SpriteRenderer cutSprite = cutScene.AddComponent<SpriteRenderer>();
        cutSprite.sprite = backdrop;
        cutScene.AddComponent<CutScene_Size>().spri = cutSprite;
        cutScene.SetActive(true);

        GameObject screenCamera = Object("ScreenCamera", effects.transform);
        screenCamera.AddComponent<Camera>().enabled = false;
        screenCamera.AddComponent<CamMat>().mat = new Material(new Shader());
        screenCamera.SetActive(true);

        AttackCamera(effects.transform);
        effects.SetActive(true);
    }

    /// <summary>
    /// A virtual camera that AttackCinemachine eases (framing, zoom, dutch), with an inactive "Shock"
    /// child whose ShockCamera, each time the game turns it on, shakes the camera and calls the
    /// attack zoom and dutch, as its event would be wired in the inspector.
    /// </summary>
    public static AttackCinemachine AttackCamera(Transform _parent)
    {
        GameObject camera = Object("AttackCamera", _parent);
        CinemachineVirtualCamera virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
        virtualCamera.Priority = 0;
        camera.AddComponent<CinemachineFramingTransposer>();
        camera.AddComponent<CinemachineFollowZoom>().m_Width = StageZoomWidth;
        CinemachineImpulseSource impulse = camera.AddComponent<CinemachineImpulseSource>();
        AttackCinemachine attack = camera.AddComponent<AttackCinemachine>().Set("cam", virtualCamera);

        GameObject shock = Object("Shock", camera.transform);
        ShockCamera shockCamera = shock.AddComponent<ShockCamera>();
        shockCamera.shock = new UnityEvent();
        shockCamera.shock.AddListener(() => impulse.GenerateImpulseWithForce(ShockForce));
        shockCamera.shock.AddListener(() => attack.Zoom_Attack(StageZoomWidth - 2f));
        shockCamera.shock.AddListener(() => attack.Dutch_Attack(3f));
        camera.SetActive(true);
        return attack;
    }

    /// <summary>
    /// The post-process "Volume" every scene loaded after the gameplay scene holds (lobby, stages,
    /// bosses): VolumeEffectController finds it by name after each load and blends its vignette.
    /// Call it while that scene is being built.
    /// </summary>
    public static Volume ScreenVolume()
    {
        GameObject holder = Object("Volume");
        var profile = ScriptableObject.CreateInstance<VolumeProfile>();
        profile.components.Add(ScriptableObject.CreateInstance<Vignette>());
        Volume volume = holder.AddComponent<Volume>();
        volume.profile = profile;
        holder.SetActive(true);
        return volume;
    }

    /// <summary>A vignette setting: colour, time, intensity and smoothness ranges (current = max).</summary>
    private static VolumeSetting Vignette(Color _color, float _minTime, float _maxTime, float _minIntensity, float _maxIntensity,
        float _minSmoothness, float _maxSmoothness)
    {
        return new VolumeSetting
        {
            color = _color,
            center = new Vector2(0.5f, 0.5f),
            minTime = _minTime,
            maxTime = _maxTime,
            m_Time = _maxTime,
            minIntensity = _minIntensity,
            maxIntensity = _maxIntensity,
            m_Intensity = _maxIntensity,
            minSmoothness = _minSmoothness,
            maxSmoothness = _maxSmoothness,
            m_Smoothness = _maxSmoothness,
        };
    }
}
