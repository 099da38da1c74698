/*
 * Drives the URP vignette for the health, barrier and low-blood effects. After each scene load it
 * looks up the object named "Volume", takes its Vignette and applies the resting setting at once.
 * StartVolumeEffect scales an effect by a rate, marks it active and tweens toward the
 * highest-priority active effect. EndVolumeEffect clears the effect and tweens back to any effect
 * still active, or to the default.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class VolumeEffectController : MonoBehaviour
{
    [SerializeField]
    private VolumeSetting m_HealthSetting;

    [SerializeField]
    private VolumeSetting m_BarrierSetting;

    [SerializeField]
    private VolumeSetting m_LowBloodSetting;

    [SerializeField]
    private VolumeSetting m_DefaultSetting;

    private bool isActiveHealthEffect; // 체력 효과 활성화 여부

    private bool isActiveBarrierEffect; // 배리어 효과 활성화 여부

    private bool isActiveLowBloodEffect; // 위독함 효과 활성화 여부

    private Volume volume; // 볼륨

    private Vignette vignette; // 비네팅

    private Sequence startSequence; // 시작 시퀸스

    private Sequence endSequence; // 끝나는 시퀀스

    private VolumeSetting currentVolumeSetting; // 현재 볼륨 세팅

    /// <summary>
    /// Recomputed by EnableVolumeEffect on every start and end.
    /// </summary>
    private VolumeEffect priorityVolumeEffect; // 우선권이 높은 효과

    private bool isActiveStartSequence; // 시작 시퀀스 가동 유무

    private bool isActiveEndSequence; // 끝나는 시퀀스 가동 유무

    private void Awake()
    {
        // Only EndVolumeEffect changes this resting target after Awake.
        currentVolumeSetting = m_DefaultSetting;

        // FindVolume runs after every scene load, so the vignette is bound again for each new
        // scene.
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += FindVolume;
    }

    private void OnDestroy()
    {
        // Skips the unsubscribe when the GameManager instance is already gone.
        if (SingletonBehaviour<GameManager>.Instance == null) return;

        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter -= FindVolume;
    }

    private void FindVolume() // 볼륨 가져오기
    {
        volume = GameObject.Find("Volume").GetComponent<Volume>();

        // The vignette is filled from the profile, then the resting values are written with no
        // tween.
        volume.profile.TryGet(out vignette);

        SetVolumeEffectImmediate();
    }

    private void SetVolumeEffectImmediate() // 기본 볼륨 셋팅 효과 바로 가기
    {
        vignette.color.value = currentVolumeSetting.color;

        vignette.center.value = currentVolumeSetting.center;

        vignette.intensity.value = currentVolumeSetting.m_Intensity;

        vignette.smoothness.value = currentVolumeSetting.m_Smoothness;

        vignette.rounded.value = currentVolumeSetting.rounded;
    }

    // 볼륨 효과 시작
    public void StartVolumeEffect(VolumeEffect _effect, float _rate)
    {
        VolumeSetting _setting = GetVolumeSetting(_effect);

        // Each value is linear between its min and max by _rate. With minIntensity 0.2,
        // maxIntensity 0.6 and _rate 0.5, m_Intensity is 0.4.
        _setting.m_Time = _setting.minTime + (_setting.maxTime - _setting.minTime) * _rate;

        _setting.m_Intensity = _setting.minIntensity + (_setting.maxIntensity - _setting.minIntensity) * _rate;

        _setting.m_Smoothness = _setting.minSmoothness + (_setting.maxSmoothness - _setting.minSmoothness) * _rate;

        // The sequence plays the priority winner, which need not be _effect. Starting LowBlood
        // while Barrier is active plays Barrier's setting.
        priorityVolumeEffect = EnableVolumeEffect(_effect, true);

        StartSequence(priorityVolumeEffect);
    }

    // 볼륨 효과 끝남
    public void EndVolumeEffect(VolumeEffect _effect)
    {
        // Clears this effect's flag, then makes the highest remaining active effect the new
        // resting target. When none is left, that is the default.
        priorityVolumeEffect = EnableVolumeEffect(_effect, false);

        currentVolumeSetting = GetVolumeSetting(priorityVolumeEffect);

        EndSequence();
    }

    // 지정된 볼륨 셋팅으로 조절하는 시퀀스
    private void StartSequence(VolumeEffect _effect)
    {
        if (isActiveStartSequence)
            startSequence.Kill();

        if (isActiveEndSequence)
            endSequence.Kill();

        VolumeSetting _setting = GetVolumeSetting(_effect);

        // Color and center jump straight to the target. Intensity and smoothness tween linearly
        // and in parallel over m_Time.
        vignette.color.value = _setting.color;

        vignette.center.value = _setting.center;

        isActiveStartSequence = true;

        startSequence = DOTween.Sequence();

        startSequence
            .Append(DOTween.To(() => vignette.intensity.value, x => vignette.intensity.value = x, _setting.m_Intensity, _setting.m_Time).SetEase(Ease.Linear))
            .Join(DOTween.To(() => vignette.smoothness.value, x => vignette.smoothness.value = x, _setting.m_Smoothness, _setting.m_Time).SetEase(Ease.Linear))
            .OnComplete(() =>
            {
                isActiveStartSequence = false;
                // Health works as a one-shot pulse: once its fade-in completes, it ends itself and
                // tweens back to the resting setting.
                if(_effect == VolumeEffect.Health)
                    EndVolumeEffect(_effect);
            });
    }

    // 현재 볼륨 셋팅 효과로 복구시키는 시퀀스
    private void EndSequence()
    {
        // A running start sequence is killed, as StartSequence does, so the restore still runs.
        if (isActiveStartSequence)
            startSequence.Kill();

        if (isActiveEndSequence)
            endSequence.Kill();

        isActiveEndSequence = true;

        endSequence = DOTween.Sequence();

        // Color, intensity and smoothness tween together toward the resting setting over its
        // m_Time.
        endSequence
            .Append(DOVirtual.Color(vignette.color.value, currentVolumeSetting.color, currentVolumeSetting.m_Time, (value) => vignette.color.value = value))
            .Join(DOTween.To(() => vignette.intensity.value, x => vignette.intensity.value = x, currentVolumeSetting.m_Intensity, currentVolumeSetting.m_Time).SetEase(Ease.Linear))
            .Join(DOTween.To(() => vignette.smoothness.value, x => vignette.smoothness.value = x, currentVolumeSetting.m_Smoothness, currentVolumeSetting.m_Time).SetEase(Ease.Linear))
            .OnComplete(() => isActiveEndSequence = false);
    }

    private VolumeSetting GetVolumeSetting(VolumeEffect _effect) // 볼륨효과 찾기
    {
        switch (_effect)
        {
            case VolumeEffect.Health: return m_HealthSetting;
            case VolumeEffect.Barrier: return m_BarrierSetting;
            case VolumeEffect.LowBlood: return m_LowBloodSetting;
            default: return m_DefaultSetting;
        }
    }

    private VolumeEffect EnableVolumeEffect(VolumeEffect _effect, bool _value) // 우선권이 높은 볼륨효과
    {
        switch (_effect)
        {
            case VolumeEffect.Health:
                isActiveHealthEffect = _value;
                break;
            case VolumeEffect.Barrier:
                isActiveBarrierEffect = _value;
                break;
            case VolumeEffect.LowBlood:
                isActiveLowBloodEffect = _value;
                break;
        }

        // Check order fixes the priority as Health, then Barrier, then LowBlood. With none active
        // the result is None, which GetVolumeSetting maps to the default setting.
        if (isActiveHealthEffect)
            return VolumeEffect.Health;
        else if (isActiveBarrierEffect)
            return VolumeEffect.Barrier;
        else if (isActiveLowBloodEffect)
            return VolumeEffect.LowBlood;
        else
            return VolumeEffect.None;
    }
}
