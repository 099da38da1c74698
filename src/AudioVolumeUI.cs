/*
 * Connects three sliders to exposed AudioMixer parameters and to PlayerPrefs. On Start, each saved
 * value (0.5 if none) is sent to the mixer in decibels and shown on its slider, and the slider
 * handlers save and apply new values. The SFX slider drives both the UISFX and CombatSFX
 * parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;

public class AudioVolumeUI : MonoBehaviour
{
    [SerializeField] private Slider m_MasterSlider;
    [SerializeField] private Slider m_BGMSlider;
    [SerializeField] private Slider m_SFXSlider;

    private void Start()
    {
        GetVolume();
    }

    private void OnDestroy()
    {
        m_MasterSlider = null;
        m_BGMSlider = null;
        m_SFXSlider = null;
    }

    public void SetMasterVolume()
    {
        SetVolume("Master", m_MasterSlider.value);
    }

    public void SetBGMVolume()
    {
        SetVolume("BGM", m_BGMSlider.value);
    }

    public void SetSFXVolume()
    {
        SetVolume("UISFX", m_SFXSlider.value);
        SetVolume("CombatSFX", m_SFXSlider.value);
    }

    //슬라이더의 value값을 dB값으로 변환해서 믹서에 보냄
    private void SetVolume(string _name, float _sliderValue)
    {    
        // Example: 1 gives 0 dB, 0.5 about -6 dB and 0.1 gives -20 dB; a value of 0 gives
        // log10(0), which is negative infinity.
        AudioManager.Instance.AudioMixer.SetFloat(_name, Mathf.Log10(_sliderValue) * 20);
        PlayerPrefs.SetFloat(_name, _sliderValue);
    }

    private void GetVolume()
    {
        float _value = PlayerPrefs.GetFloat("Master", 0.5f);
        AudioManager.Instance.AudioMixer.SetFloat("Master", Mathf.Log10(_value) * 20);
        m_MasterSlider.value = _value;

        _value = PlayerPrefs.GetFloat("BGM", 0.5f);
        AudioManager.Instance.AudioMixer.SetFloat("BGM", Mathf.Log10(_value) * 20);
        m_BGMSlider.value = _value;

        _value = PlayerPrefs.GetFloat("UISFX", 0.5f);
        AudioManager.Instance.AudioMixer.SetFloat("UISFX", Mathf.Log10(_value) * 20);
        m_SFXSlider.value = _value;

        // CombatSFX is restored to the mixer but has no slider of its own; the SFX slider shows
        // the UISFX value.
        _value = PlayerPrefs.GetFloat("CombatSFX", 0.5f);
        AudioManager.Instance.AudioMixer.SetFloat("CombatSFX", Mathf.Log10(_value) * 20);
    }
}
