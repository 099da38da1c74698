/*
 * Plays positional sounds by filling its own AudioSource with a random clip, volume, loop flag,
 * pitch and mixer group, then handing it to AudioManager, which plays it at this object's position
 * and returns the playing source. Play and stop calls are keyed by GetHashCode(), so StopAudio
 * stops only this instance's sound. With timeUpdate set, a DOTween countdown stops the sound after
 * updateTime seconds, and a repeated Play only restarts that countdown. SetCurrentPoint later
 * moves the playing source, so the sound can follow a moving point.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using DG.Tweening;


[RequireComponent(typeof(AudioSource))]
public class AudioSourceController : MonoBehaviour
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
    [Range(0, 1)] [SerializeField] private float volume;
    [Range(0, 2)] [SerializeField] private float pitch;
    [Range(0, 1)] [SerializeField] private float randomPitch;

    [Header("Audio Source")]
    [SerializeField] private AudioSource audioSource;
    /// <summary>
    /// The source returned by the manager for the last non-one-shot play; this may be a different
    /// object from audioSource, and SetCurrentPoint moves it.
    /// </summary>
    private AudioSource currentAudio;
    private float timer;

    private Sequence sequence;
    private bool isSequence;

    private void Reset()
    {
        volume = 1;
        pitch = 1;
        randomPitch = 0;
    }

    private void Awake()
    {
        // Routes the source to the mixer group for audioType at startup. PlayAudio sets it again
        // before each play.
        audioSource.outputAudioMixerGroup = AudioManager.Instance.GetMixerGroup(audioType);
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

    public void PlayAudio(bool isPlayOneShot = false)
    {
        // Every setting is rewritten on each play, so a new random clip and pitch are picked every
        // time.
        audioSource.outputAudioMixerGroup = AudioManager.Instance.GetMixerGroup(audioType);
        audioSource.clip = GetRandomClip();
        audioSource.volume = volume;
        audioSource.loop = loop;
        audioSource.pitch = GetRandomPitch();
        if (isPlayOneShot)
        {
            // The one-shot path leaves currentAudio unchanged, so SetCurrentPoint still moves the
            // previous sound.
            AudioManager.Instance.PlayOneShot(audioSource, transform.position, audioChannel);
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
                currentAudio = AudioManager.Instance.Play(audioSource, transform.position, audioChannel, GetHashCode());
            }

            timer = 0;
            isSequence = true;
            sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => timer, x => timer = x, updateTime, updateTime).SetEase(Ease.Linear))
                .OnComplete(() =>
                {
                    StopAudio();
                    isSequence = false;
                });
        }
        else
        {
            currentAudio = AudioManager.Instance.Play(audioSource, transform.position, audioChannel, GetHashCode());
        }
    }

    public void PlayAudioSpecificTime(float _percentage)
    {
        if (_percentage >= 1)
            return;

        StopAudio();

        audioSource.clip = GetRandomClip();
        audioSource.volume = volume;
        audioSource.loop = loop;
        audioSource.pitch = GetRandomPitch();

        // The start offset is in seconds. Example: a 4 s clip at 0.25 starts 1 s in.
        currentAudio = AudioManager.Instance.PlaySpecificTime(audioSource, transform.position, audioSource.clip.length * _percentage, audioChannel, GetHashCode());
    }

    public void StopAudio()
    {
        // Killing the countdown here keeps its OnComplete from firing later and stopping a newer
        // sound.
        if (isSequence)
        {
            sequence.Kill();
            isSequence = false;
        }
        AudioManager.Instance?.Stop(GetHashCode());
    }

    private float GetRandomPitch()
    {
        if (randomPitch < 0.001f)
            return pitch;

        return Random.Range(pitch - randomPitch, pitch + randomPitch);
    }

    /// <summary>
    /// The Vector2 converts to a position with z set to 0.
    /// </summary>
    public void SetCurrentPoint(Vector2 _point)
    {
        if(currentAudio != null)
            currentAudio.transform.position = _point;
    }

    private AudioClip GetRandomClip()
    {
        return AudioManager.Instance.GetAudioClip(audioReference[Random.Range(0, audioReference.Length)].AssetGUID);
    }
}
