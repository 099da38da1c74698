/*
 * Plays sounds picked at random from a list of addressable clips through the shared AudioManager,
 * which owns the playing sources; this component keeps only the source returned by its last play.
 * Every play and stop call is keyed by GetHashCode(), so StopAudio stops only what this instance
 * started. Awake caches the clips for the pitch-from-duration math, and OnEnable may play at once.
 * With timeUpdate set, a DOTween countdown stops the sound after updateTime seconds, and a
 * repeated Play restarts the countdown instead of starting a second sound.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using DG.Tweening;


public class AudioController : MonoBehaviour
{
    [SerializeField] private AssetReference[] audioReference;
    [SerializeField] private AudioType audioType;
    [SerializeField] private AudioChannel audioChannel;
    [SerializeField] private bool playOnAwake;
    [SerializeField] private bool playOneShot;
    [SerializeField] private bool stopOnDisable;
    [SerializeField] private bool loop;
    [SerializeField] private bool timeUpdate;
    [SerializeField] private float updateTime;
    [Range(0, 1), SerializeField] private float volume;
    [Range(0, 2), SerializeField] private float pitch;
    [Range(0, 1), SerializeField] private float randomPitch;

    private AudioSource audioSource;
    private AudioClip[] clip;
    /// <summary>
    /// The Inspector pitch captured in Awake; SetTimeByPitch falls back to it when the clip is
    /// already short enough.
    /// </summary>
    private float defaultPitch;
    private float timer;

    private Sequence sequence;
    /// <summary>
    /// True while the countdown tween is running, which also means the timed sound is still
    /// playing.
    /// </summary>
    private bool isSequence;

    private void Reset()
    {
        randomPitch = 0;
        volume = 1;
        pitch = 1;
    }

    private void Awake()
    {
        defaultPitch = pitch;
        // clip mirrors audioReference by index, but only clip[0] is read, by SetTimeByPitch.
        clip = new AudioClip[audioReference.Length];

        for (int i = 0; i < clip.Length; i++)
        {
            clip[i] = AudioManager.Instance.GetAudioClip(audioReference[i].AssetGUID);
        }
    }

    private void OnEnable()
    {
        if (playOnAwake)
        {
            PlayAudio(playOneShot);
        }
    }

    private void OnDisable()
    {
        if (stopOnDisable)
        {
            StopAudio();
            // The countdown stops with the sound, so a re-enable starts both again.
            if (isSequence)
                sequence.Kill();
            isSequence = false;
        }
    }

    private void OnDestroy()
    {
        StopAudio();

        for (int i = 0; i < audioReference.Length; i++)
        {
            audioReference[i] = null;
        }

        audioReference = null;
    }

    public void PlayAudio(bool isForced = false)
    {
        if (isForced)
        {
            AudioManager.Instance.PlayOneShot(GetRandomClip(), audioType, audioChannel, volume, RandomPitch());
            return;
        }
        Play();
    }

    public void Play()
    {
        if (timeUpdate)
        {
            // A live countdown means the sound is still playing, so only the countdown is
            // restarted.
            if (isSequence)
            {
                sequence.Kill();
            }
            else
            {
                audioSource = AudioManager.Instance.Play(GetRandomClip(), audioType, audioChannel, loop, volume, RandomPitch(), GetHashCode());
            }

            timer = 0;
            isSequence = true;
            sequence = DOTween.Sequence();
            // Tweens timer from 0 to updateTime over updateTime seconds at a linear rate; the
            // tween serves as a countdown whose completion stops the sound.
            sequence.Append(DOTween.To(() => timer, x => timer = x, updateTime, updateTime).SetEase(Ease.Linear))
                .OnComplete(() =>
                {
                    StopAudio();
                    isSequence = false;
                });
        }
        else
        {
            audioSource = AudioManager.Instance.Play(GetRandomClip(), audioType, audioChannel, loop, volume, RandomPitch(), GetHashCode());
        }
    }

    public void PlayAudioSpecificTime(float _percentage)
    {
        // A percentage of 1 or more would start at or past the end of the clip, so nothing plays.
        if (_percentage >= 1)
            return;

        StopAudio();

        // The clip is picked once, so the offset comes from the clip that plays.
        AudioClip randomClip = GetRandomClip();
        audioSource = AudioManager.Instance.PlaySpecificTime(randomClip, audioType, audioChannel, loop, volume, RandomPitch(), randomClip.length * _percentage, GetHashCode());
    }

    public void StopAudio()
    {
        AudioManager.Instance?.Stop(GetHashCode());
    }

    public void SetPitch(float _pitch)
    {
        pitch = _pitch;
        if (audioSource != null)
        {
            audioSource.pitch = pitch;
        }
    }

    public void SetTimeByPitch(float _time, bool _onlyIncrease = true)
    {
        if (_onlyIncrease)
        {
            // Example: a 2 s clip asked to fit 1 s gets pitch 2, while one asked to fit 3 s keeps
            // defaultPitch, so in this mode the clip is never slowed down.
            if(clip[0].length > _time)
            {
                SetPitch(clip[0].length / _time);
            }
            else
            {
                SetPitch(defaultPitch);
            }

            return;
        }

        // Without the limit the pitch can also drop below 1. Example: a 2 s clip fit to 4 s gets
        // pitch 0.5.
        SetPitch(clip[0].length / _time);
    }

    private float RandomPitch()
    {
        // A spread below 0.001 counts as none, and no random value is drawn.
        if (randomPitch < 0.001f)
            return pitch;

        // Example: pitch 1 and randomPitch 0.2 give a value between 0.8 and 1.2.
        return UnityEngine.Random.Range(pitch - randomPitch, pitch + randomPitch);
    }

    private AudioClip GetRandomClip()
    {
        // The clip is looked up again on each play, so successive plays can pick different clips.
        return AudioManager.Instance.GetAudioClip(audioReference[Random.Range(0, audioReference.Length)].AssetGUID);
    }
}
