/*
 * Loads audio clips through Addressables into a dictionary keyed by asset GUID, plays the current
 * scene's music after each scene load, and hands out pooled 2D and 3D AudioSources for sound
 * effects. Awake starts a coroutine that requests the UI, player and monster SFX clips and then
 * the BGM clips, and subscribes LoadBGMAudioClip to GameManager.SceneLoadAfter. The Play methods
 * take a source from a free pool or a fixed channel slot and bind it to the caller's hash key, so
 * Stop can find it later. Three dictionaries keep that key-to-source binding in both directions.
 * Fades tween a 0 to 1 value into the volume setters, and OnDestroy unsubscribes and releases the
 * clips held in the dictionary.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.AddressableAssets;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using DG.Tweening;
using System.Collections;

public class AudioManager : SingletonBehaviour<AudioManager> {
    [Header("AssetReference")]
    [SerializeField] BackGroundMusic[] mainBGM;
    [SerializeField] BackGroundMusic[] stageBGM;
    [SerializeField] BackGroundMusic[] bossBGM;

    // 코루틴으로 로드할 Source Asset의 경우 여기에 넣어주는 게 좋겠다.

    [SerializeField] AssetReference[] m_BGMAssetReference;
    /// <summary>
    /// All SFX arrays feed the same dictionary, so the same GUID in two arrays makes Add throw
    /// inside the completion callback.
    /// </summary>
    [SerializeField] AssetReference[] m_UISFXAssetReference;
    [SerializeField] AssetReference[] m_PlayerSFXAssetReference;
    [SerializeField] AssetReference[] m_MonsterSFXAssetReference;

    [Header("AudioMixer")]
    [SerializeField] AudioMixer m_AudioMixer;
    [SerializeField] AudioMixerGroup m_BGMAudioMixer;
    [SerializeField] AudioMixerGroup m_UISFXAudioMixer;
    [SerializeField] AudioMixerGroup m_CombatSFXAudioMixer;

    [Header("Sources")]
    [SerializeField] AudioSource m_BGMAudioSources;
    [SerializeField] AudioSource m_EnvironmentalAudioSources;
    [SerializeField] AudioSource m_SecondBGMAudioSources;
    [SerializeField] AudioSource m_SecondEnvironmentalAudioSources;
    /// <summary>
    /// Each SFX pool needs at least one element, because growing a pool uses element 0. Channel
    /// lists are indexed by (int)channel - 1, so channel value 1 maps to element 0.
    /// </summary>
    [SerializeField] List<AudioSource> m_2DSFXAudioSources;
    [SerializeField] List<AudioSource> m_3DSFXAudioSources;
    [SerializeField] List<AudioSource> m_2DChannelAudioSources;
    [SerializeField] List<AudioSource> m_3DChannelAudioSources;

    /// <summary>
    /// Filled asynchronously, so a lookup made before a load completes finds no entry.
    /// </summary>
    Dictionary<string, AudioClip> audioDictionary = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Caller hash key to source hash code. sourceDic maps the key to the source itself, and the
    /// reverse map goes from source hash to key. SetPlayingAudioDictionary and Stop update all
    /// three together, so each key has one source and each source at most one key.
    /// </summary>
    Dictionary<int, int> playingAudioSourceDictionary = new Dictionary<int, int>();
    Dictionary<int, AudioSource> sourceDic = new Dictionary<int, AudioSource>();
    Dictionary<int, int> reversePlayingAudioSourceDictionary = new Dictionary<int, int>();

    /// <summary>
    /// The current scene's music and ambience handles, released on the next scene load before their
    /// replacements are requested.
    /// </summary>
    AsyncOperationHandle<AudioClip> bgmHandle;
    AsyncOperationHandle<AudioClip> environHandle;

    public AudioMixer AudioMixer => m_AudioMixer;
    public AudioMixerGroup BGMMixer => m_BGMAudioMixer;
    public Dictionary<string, AudioClip> GetAudioDictionary => audioDictionary;

    private void Awake() {
        MakeSingleton();

        StartCoroutine(LoadAllAudioClip());

        // 씬 전환 종료된 후 BGM 로드
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += LoadBGMAudioClip;
    }

    public override void OnDestroy() {
        base.OnDestroy();

        GameManager gameManager = SingletonBehaviour<GameManager>.Instance;
        if (gameManager != null) {
            gameManager.SceneLoadAfter -= LoadBGMAudioClip;
        }

        List<AudioClip> temp = new List<AudioClip>(audioDictionary.Values);

        for (int i = 0; i < temp.Count; i++) {
            Addressables.Release(temp[i]);
        }
    }

    /// <summary>
    /// SFX loads are started one per frame without waiting for them to finish, so several can be in
    /// flight at once. BGM loads are awaited one at a time. Each loop copies the reference into a
    /// local so each callback keys its clip by the right GUID.
    /// </summary>
    IEnumerator LoadAllAudioClip() {
        for (int i = 0; i < m_UISFXAssetReference.Length; i++) {
            AssetReference tempReference = m_UISFXAssetReference[i];
            Addressables.LoadAssetAsync<AudioClip>(tempReference).Completed += (handle) => {
                audioDictionary.Add(tempReference.AssetGUID, handle.Result);
            };

            yield return null;
        }

        for (int i = 0; i < m_PlayerSFXAssetReference.Length; i++) {
            AssetReference tempReference = m_PlayerSFXAssetReference[i];
            Addressables.LoadAssetAsync<AudioClip>(tempReference).Completed += (handle) => {
                audioDictionary.Add(tempReference.AssetGUID, handle.Result);
            };

            yield return null;
        }

        for (int i = 0; i < m_MonsterSFXAssetReference.Length; i++) {
            AssetReference tempReference = m_MonsterSFXAssetReference[i];
            Addressables.LoadAssetAsync<AudioClip>(tempReference).Completed += (handle) => {
                audioDictionary.Add(tempReference.AssetGUID, handle.Result);
            };

            yield return null;
        }

        // BGM은 로드 속도가 느리기 때문에 하나씩 로드가 끝날 때까지 기다린다.

        for (int i = 0; i < m_BGMAssetReference.Length; i++) {
            AssetReference tempAsset = m_BGMAssetReference[i];
            AsyncOperationHandle<AudioClip> loadHandle = Addressables.LoadAssetAsync<AudioClip>(tempAsset);
            loadHandle.Completed += (handle) => {
                audioDictionary.Add(tempAsset.AssetGUID, handle.Result);
            };

            // Suspends until this BGM load completes, then waits one more frame before starting
            // the next.
            yield return loadHandle;

            yield return null;
        }
    }

    #region Play
    /// <summary>
    /// Builds a new non-streamed clip with the same name, sample count, channel count and
    /// frequency, then copies all the interleaved samples. A stereo clip of 44100 samples needs a
    /// buffer of 88200 floats.
    /// </summary>
    public AudioClip CloneAudioClip(AudioClip clip) {

        AudioClip tempClip = AudioClip.Create(clip.name, clip.samples, clip.channels, clip.frequency, false);

         float[] data = new float[clip.samples * clip.channels];

        clip.GetData(data, 0);

        tempClip.SetData(data, 0);

        return tempClip;
    }

    /// <summary>
    /// With isFadeOut set, the value is inverted: x = 0.25 gives volume 0.75. FadeBGM passes its
    /// _fadeIn flag here, so FadeBGM(t, true) takes volume from 1 down to 0.
    /// </summary>
    public void SetBGMVolume(float _volume, bool isFadeOut) {
        m_BGMAudioSources.volume = isFadeOut ? 1 - _volume : _volume;
        m_EnvironmentalAudioSources.volume = isFadeOut ? 1 - _volume : _volume;
    }

    public void SetSecondBGMVolume(float _volume, bool isFadeOut) {
        m_SecondBGMAudioSources.volume = isFadeOut ? 1 - _volume : _volume;
        m_SecondEnvironmentalAudioSources.volume = isFadeOut ? 1 - _volume : _volume;
    }

    /// <summary>
    /// Runs after each scene load. It stops both primary sources and releases the previous handles
    /// before choosing the new scene's entry, and each track starts playing only when its load
    /// completes.
    /// </summary>
    private void LoadBGMAudioClip() {
        // 기존 클립 정리 로직
        m_BGMAudioSources.Stop();
        m_EnvironmentalAudioSources.Stop();

        if (bgmHandle.IsValid()) {
            Addressables.Release(bgmHandle);
        }

        if (environHandle.IsValid()) {
            Addressables.Release(environHandle);
        }

        BackGroundMusic? backGroundMusic = GetBackGroundMusic();

        // No entry for this scene mode and number, so both sources stay stopped with their old
        // clips.
        if (backGroundMusic == null) {
            return;
        }

        BackGroundMusic tempBackGroundMusic = backGroundMusic.Value;

        // main BGM
        if (tempBackGroundMusic.mainBGM.RuntimeKeyIsValid()) {
            bgmHandle = Addressables.LoadAssetAsync<AudioClip>(tempBackGroundMusic.mainBGM);
            bgmHandle.Completed += (handle) => {
                m_BGMAudioSources.clip = handle.Result;
                m_BGMAudioSources.Play();
            };
        }

        // environment BGM
        if (tempBackGroundMusic.environmentBGM.RuntimeKeyIsValid()) {
            environHandle = Addressables.LoadAssetAsync<AudioClip>(tempBackGroundMusic.environmentBGM);
            environHandle.Completed += (handle) => {
                m_EnvironmentalAudioSources.clip = handle.Result;
                m_EnvironmentalAudioSources.Play();
            };
        }
    }

    /// <summary>
    /// Converts a linear 0 to 1 setting to decibels as 20 * log10(v) on the exposed "CombatSFX"
    /// parameter. The default 0.5 gives about -6.02 dB, and disabling uses 0.0001, which gives -80
    /// dB.
    /// </summary>
    public void EnableCombatSFXVolume(bool _value) {
        if (_value) {
            AudioMixer.SetFloat("CombatSFX", Mathf.Log10(PlayerPrefs.GetFloat(nameof(EXENUM.SoundPreference.CombatSFX), 0.5f)) * 20);
        } else {
            AudioMixer.SetFloat("CombatSFX", Mathf.Log10(0.0001f) * 20);
        }
    }

    // 페이드 0 ~1
    public void FadeBGM(float _time, bool _fadeIn) {
        // Tweens x from 0 to 1 over _time seconds, feeding each step to SetBGMVolume.
        DOTween.To(x => SetBGMVolume(x, _fadeIn), 0f, 1f, _time);
    }

    public void FadeInSecondBGM(float _time) {
        // Passes isFadeOut true, so the second pair goes from volume 1 to 0 and is stopped once
        // the tween completes.
        DOTween.To(x => SetSecondBGMVolume(x, true), 0f, 1f, _time).OnComplete(() => {
            m_SecondBGMAudioSources.Stop();
            m_SecondEnvironmentalAudioSources.Stop();
        });
    }

    public void FadeOutSecondBGM(float _time, AssetReference _mainBGM, AssetReference _environmentBGM) {
        // Passes isFadeOut false, so volume rises from 0 to 1. When the tween starts, it assigns
        // the clips from audioDictionary and plays them. GetAudioClip throws if that clip has not
        // finished loading.
        DOTween.To(x => SetSecondBGMVolume(x, false), 0f, 1f, _time).OnStart(() => {
            if (_mainBGM.RuntimeKeyIsValid()) {
                m_SecondBGMAudioSources.clip = GetAudioClip(_mainBGM.AssetGUID);
                m_SecondBGMAudioSources.Play();
            }

            if (_environmentBGM.RuntimeKeyIsValid()) {
                m_SecondEnvironmentalAudioSources.clip = GetAudioClip(_environmentBGM.AssetGUID);
                m_SecondEnvironmentalAudioSources.Play();
            }            
        });
    }

    /// <summary>
    /// Any scene mode other than Main, Stage or Boss falls to default and returns null.
    /// </summary>
    private BackGroundMusic? GetBackGroundMusic() {
        BackGroundMusic? temp = null;
        switch (SingletonBehaviour<GameManager>.Instance.SceneMode) {
            case SceneMode.Main:
                if (mainBGM.Length <= SingletonBehaviour<GameManager>.Instance.SceneNumber) return null;

                temp = mainBGM[SingletonBehaviour<GameManager>.Instance.SceneNumber];
                break;
            case SceneMode.Stage:
                if (stageBGM.Length <= SingletonBehaviour<GameManager>.Instance.SceneNumber) return null;

                temp = stageBGM[SingletonBehaviour<GameManager>.Instance.SceneNumber];
                break;
            case SceneMode.Boss:
                if (bossBGM.Length <= SingletonBehaviour<GameManager>.Instance.SceneNumber) return null;

                temp = bossBGM[SingletonBehaviour<GameManager>.Instance.SceneNumber];
                break;
            default:
                break;
        }

        return temp;
    }

    /// <summary>
    /// First unbinds whatever key this pooled source held before, then unbinds whatever source this
    /// key held, then adds the new pair. Without both removals, Add would throw on a duplicate. For
    /// example, key 7 is on source A, and playing key 9 on A removes 7 first. Sources are
    /// identified by GetHashCode.
    /// </summary>
    private void SetPlayingAudioDictionary(AudioSource _source, int _hashKey) {
        // 이쪽에서 source에 할당되어 있는 이전 hashKey값 삭제시키기.
        if (playingAudioSourceDictionary.ContainsValue(_source.GetHashCode())) {
            playingAudioSourceDictionary.Remove(reversePlayingAudioSourceDictionary[_source.GetHashCode()]);
            sourceDic.Remove(reversePlayingAudioSourceDictionary[_source.GetHashCode()]);
            reversePlayingAudioSourceDictionary.Remove(_source.GetHashCode());
        }

        if (playingAudioSourceDictionary.ContainsKey(_hashKey)) {
            reversePlayingAudioSourceDictionary.Remove(playingAudioSourceDictionary[_hashKey]);
            playingAudioSourceDictionary.Remove(_hashKey);
            sourceDic.Remove(_hashKey);
        }

        playingAudioSourceDictionary.Add(_hashKey, _source.GetHashCode());
        sourceDic.Add(_hashKey, _source);
        reversePlayingAudioSourceDictionary.Add(_source.GetHashCode(), _hashKey);
    }

    /// <summary>
    /// The time is reset to 0 because a reused source keeps its previous playback position.
    /// </summary>
    public AudioSource Play(AudioClip _clip, AudioType _type, AudioChannel _channel, bool _loop, float _volume, float _pitch, int _hashKey) {
        AudioSource targetSource = GetAudioSource2D(_type, _channel);

        targetSource.clip = _clip;
        targetSource.volume = _volume;
        targetSource.pitch = _pitch;
        targetSource.loop = _loop;
        targetSource.time = 0;
        targetSource.Play();

        SetPlayingAudioDictionary(targetSource, _hashKey);

        return targetSource;
    }

    public AudioSource Play(AudioSource _audioSource, Vector3 _pos, AudioChannel _channel, int _hashKey) {
        // Every setting comes from the template source through CopyAudioSource; only position and
        // start time are set here.
        AudioSource targetSource = GetAudioSource3D(_channel);
        CopyAudioSource(_audioSource, targetSource);
        targetSource.transform.position = _pos;

        targetSource.time = 0;
        targetSource.Play();

        SetPlayingAudioDictionary(targetSource, _hashKey);

        return targetSource;
    }

    /// <summary>
    /// Not bound to a hash key, so Stop cannot target this sound. The pitch stays set on the pooled
    /// source afterwards.
    /// </summary>
    public AudioSource PlayOneShot(AudioClip _clip, AudioType _type, AudioChannel _channel, float _volume, float _pitch) {
        AudioSource targetSource = GetAudioSource2D(_type, _channel);
        targetSource.pitch = _pitch;
        targetSource.PlayOneShot(_clip, _volume);

        return targetSource;
    }

    public AudioSource PlayOneShot(AudioSource _audioSource, Vector3 _pos, AudioChannel _channel) {
        AudioSource targetSource = GetAudioSource3D(_channel);
        CopyAudioSource(_audioSource, targetSource);
        targetSource.transform.position = _pos;

        // Plays the template's clip at the template's volume, both already copied onto the target.
        targetSource.PlayOneShot(targetSource.clip, targetSource.volume);

        return targetSource;
    }

    /// <summary>
    /// Same as the 2D Play, except playback starts _time seconds into the clip.
    /// </summary>
    public AudioSource PlaySpecificTime(AudioClip _clip, AudioType _type, AudioChannel _channel, bool _loop, float _volume, float _pitch, float _time, int _hashKey) {
        AudioSource targetSource = GetAudioSource2D(_type, _channel);

        targetSource.clip = _clip;
        targetSource.volume = _volume;
        targetSource.pitch = _pitch;
        targetSource.loop = _loop;
        targetSource.time = _time;
        targetSource.Play();

        SetPlayingAudioDictionary(targetSource, _hashKey);

        return targetSource;
    }

    public AudioSource PlaySpecificTime(AudioSource _audioSource, Vector3 _pos, float _time, AudioChannel _channel, int _hashKey) {
        AudioSource targetSource = GetAudioSource3D(_channel);
        CopyAudioSource(_audioSource, targetSource);
        targetSource.transform.position = _pos;

        targetSource.time = _time;
        targetSource.Play();

        SetPlayingAudioDictionary(targetSource, _hashKey);

        return targetSource;
    }
    #endregion

    /// <summary>
    /// An unknown key does nothing. A known key is stopped if still playing and removed from all
    /// three maps.
    /// </summary>
    public void Stop(int _hashKey) {
        if (sourceDic.ContainsKey(_hashKey)) {
            if (sourceDic[_hashKey].isPlaying) {
                sourceDic[_hashKey].Stop();
            }

            reversePlayingAudioSourceDictionary.Remove(playingAudioSourceDictionary[_hashKey]);
            playingAudioSourceDictionary.Remove(_hashKey);
            sourceDic.Remove(_hashKey);
        }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a GUID whose clip is not loaded.
    /// </summary>
    public AudioClip GetAudioClip(string _audioKey) {
        return audioDictionary[_audioKey];
    }

    /// <summary>
    /// Only AudioType.UI routes to the UI group; every other type goes to the combat group.
    /// </summary>
    public AudioMixerGroup GetMixerGroup(AudioType _type) {
        switch (_type) {
            case AudioType.UI:
                return m_UISFXAudioMixer;
            default:
                return m_CombatSFXAudioMixer;
        }
    }

    /// <summary>
    /// With no channel, the first idle pool source is taken and routed to the type's mixer group.
    /// If all are busy, a new AudioSource component is added to the first pool source's GameObject
    /// and kept in the pool. With a channel, the fixed slot is stopped and reused, so a new sound
    /// on a channel cuts off the old one; its mixer group is left as is.
    /// </summary>
    AudioSource GetAudioSource2D(AudioType _type, AudioChannel _channel) {
        if (_channel == AudioChannel.None) {
            for (int i = 0; i < m_2DSFXAudioSources.Count; i++) {
                if (!m_2DSFXAudioSources[i].isPlaying) {
                    m_2DSFXAudioSources[i].outputAudioMixerGroup = GetMixerGroup(_type);
                    return m_2DSFXAudioSources[i];
                }
            }

            AudioSource temp = m_2DSFXAudioSources[0].gameObject.AddComponent<AudioSource>();
            temp.outputAudioMixerGroup = GetMixerGroup(_type);
            m_2DSFXAudioSources.Add(temp);

            return temp;
        } else {
            AudioSource target = m_2DChannelAudioSources[(int)_channel - 1];

            if (target.isPlaying) target.Stop();

            return target;
        }
    }

    AudioSource GetAudioSource3D(AudioChannel _channel) {
        if (_channel == AudioChannel.None) {
            for (int i = 0; i < m_3DSFXAudioSources.Count; i++) {
                if (!m_3DSFXAudioSources[i].isPlaying) {
                    return m_3DSFXAudioSources[i];
                }
            }

            // The new object's name counts from the current pool size: with 4 sources, it becomes
            // "3DAudioSource (5)". It is parented alongside the first pool source.
            GameObject obj = new GameObject("3DAudioSource (" + (m_3DSFXAudioSources.Count + 1) + ")");
            obj.transform.SetParent(m_3DSFXAudioSources[0].transform.parent);

            AudioSource temp = obj.AddComponent<AudioSource>();
            m_3DSFXAudioSources.Add(temp);

            return temp;
        } else {
            // Channel slots are reused the same way as in the 2D case, and their settings are
            // overwritten by CopyAudioSource.
            AudioSource target = m_3DChannelAudioSources[(int)_channel - 1];

            if (target.isPlaying) target.Stop();

            return target;
        }
    }

    /// <summary>
    /// Copies routing, mix, 3D and distance settings from a template so a pooled source sounds like
    /// it.
    /// </summary>
    void CopyAudioSource(AudioSource originSource, AudioSource targetSource) {
        targetSource.clip = originSource.clip;
        targetSource.outputAudioMixerGroup = originSource.outputAudioMixerGroup;
        targetSource.loop = originSource.loop;
        targetSource.volume = originSource.volume;

        targetSource.bypassEffects = originSource.bypassEffects;
        targetSource.bypassListenerEffects = originSource.bypassListenerEffects;
        targetSource.bypassReverbZones = originSource.bypassReverbZones;

        targetSource.priority = originSource.priority;

        targetSource.pitch = originSource.pitch;
        targetSource.panStereo = originSource.panStereo;

        targetSource.mute = originSource.mute;

        targetSource.spatialBlend = originSource.spatialBlend;
        targetSource.reverbZoneMix = originSource.reverbZoneMix;
        targetSource.dopplerLevel = originSource.dopplerLevel;
        targetSource.spread = originSource.spread;

        targetSource.rolloffMode = originSource.rolloffMode;
        targetSource.spatialize = originSource.spatialize;

        targetSource.minDistance = originSource.minDistance;
        targetSource.maxDistance = originSource.maxDistance;

        // The rolloff mode is copied first, and the template's custom curve is only taken when
        // that mode is Custom.
        if (targetSource.rolloffMode == AudioRolloffMode.Custom) {
            targetSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, originSource.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
        }
    }
}
