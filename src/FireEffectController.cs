/*
 * Runs two visual effects for the equipped weapon: a momentary one that restarts on each shot, and
 * a continuous one with particles and audio that stays alive while attacking. Both coroutines add
 * lambdas to weapon.startWeapon and share timers with them. The event resets a timer, the
 * coroutine counts it up with Time.deltaTime, and the effect turns off when the timer reaches its
 * limit. isContinuousActive is shared by the event handler, the wait condition and the shutdown
 * sequence, so a continuous effect that is already running is not restarted.
 */
using System.Collections;
using UnityEngine;

public class FireEffectController : MonoBehaviour
{
    // Momentary
    [Header("MomentaryEffect")]
    [SerializeField]
    private GameObject momentaryEffect = null;

    /// <summary>
    /// Seconds the momentary effect stays on after the latest shot.
    /// </summary>
    [SerializeField]
    private float momentTime = 0f;
    private float momentTimer = 0f;

    // Continuous
    [Header("ContinuousEffect")]
    [SerializeField]
    private bool enableCharging = true;
    [SerializeField]
    private AudioController continuousAudio = null;

    [SerializeField]
    private GameObject continuousEffect = null;
    [SerializeField]
    private ParticleSystem[] particles = null;

    [SerializeField]
    private float continuousTime = 0f;
    /// <summary>
    /// Seconds the continuous effect object stays enabled after its particles are stopped, letting
    /// emitted particles finish.
    /// </summary>
    [SerializeField]
    private float particleTime = 0f;

    private float continuousTimer = 0f;
    /// <summary>
    /// True from the moment the continuous effect starts until its hold phase ends.
    /// </summary>
    private bool isContinuousActive = false;

    private Weapon weapon = null;

    private void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;

        // Momentary
        if (momentaryEffect != null)
            StartCoroutine(MomentaryEffect());

        // Continuous
        if (continuousEffect != null)
            StartCoroutine(ContinuousEffect());
    }

    private float CalculateMomentary(float time)
    {
        if (weapon.attackDelay >= time)
            return time;
        else
            return weapon.attackDelay * 0.7f;
    }

    /// <summary>
    /// Returns the larger of attackDelay and time, so the effect lasts at least one attack
    /// interval: time 0.2 with attackDelay 0.5 gives 0.5.
    /// </summary>
    private float CalculateContinuous(float time)
    {
        if (weapon.attackDelay >= time)
            return weapon.attackDelay;
        else
            return time;
    }

    private IEnumerator MomentaryEffect()
    {
        // 총기가 발사되면 momentaryEffect가 PoolObject로 재사출
        weapon.startWeapon += () =>
        {
            // Resetting the timer on every shot restarts the countdown in MomentaryEffect.
            momentTimer = 0f;

            // Disabling before enabling makes an already visible effect go through its enable step
            // again.
            if (momentaryEffect.activeSelf == true)
                momentaryEffect.SetActive(false);

            momentaryEffect.SetActive(true);
        };

        while (true)
        {
            // 이펙트가 활성화 될 때까지 대기
            yield return new WaitUntil(() => momentaryEffect.activeSelf == true);

            while (momentTimer < momentTime)
            {
                momentTimer += Time.deltaTime;
                yield return null;
            }

            if (momentTimer >= momentTime)
                momentaryEffect.SetActive(false);

            yield return null;
        }
    }

    /// <summary>
    /// Acts as the wait condition, polled until it returns true, and changes state on each poll.
    /// While attacking with charging on and gauge at least 0.01, it keeps resetting the timer and
    /// restarting stopped particles. While not attacking, it stops the audio and the particles. It
    /// returns true only when attacking with the effect visible and gauge at or below 0.
    /// </summary>
    private bool CheckContinuousWaitUntil()
    {
        if (weapon.AttackActivation == true)
        {
            if (enableCharging == true && weapon.Gauge >= 0.01f)
            {
                // The audio plays only on the change from inactive to active, not on every poll.
                if (isContinuousActive == false && continuousEffect.activeSelf == true && continuousAudio != null)
                    continuousAudio.PlayAudio(false);

                continuousTimer = 0f;
                isContinuousActive = true;

                continuousEffect?.SetActive(true);
                for (int i = 0; i < particles.Length; i++)
                {
                    if (particles[i].isPlaying == false)
                    {
                        particles[i].Play();
                    }
                }
            }
        }
        else
        {
            continuousTimer = 0f;
            isContinuousActive = false;

            continuousAudio?.StopAudio();

            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].isPlaying == true)
                {
                    particles[i].Stop();
                }
            }
        }

        return (weapon.AttackActivation == true && continuousEffect.activeSelf == true && weapon.Gauge <= 0);
    }

    /// <summary>
    /// Lets the linger phase continue only while the effect has not restarted and, with charging
    /// on, while gauge is still empty.
    /// </summary>
    private bool CheckContinuousEffect()
    {
        if (enableCharging == true)
            return (isContinuousActive == false && weapon.Gauge <= 0f);
        else
            return (isContinuousActive == false);
    }

    private IEnumerator ContinuousEffect()
    {
        // 총기가 발사되면 isContinuousActive가 true로 인해 ContinuousEffect이 재발사 되지 않음
        weapon.startWeapon += () =>
        {
            // Reset even when already active, so each shot lengthens the hold loop in
            // ContinuousEffect.
            continuousTimer = 0f;

            if (isContinuousActive == true)
                return;

            if (continuousEffect.activeSelf == true && continuousAudio != null)
                continuousAudio.PlayAudio(false);

            isContinuousActive = true;

            continuousEffect.SetActive(true);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Play();
            }
        };

        var waitUntil = new CustomWaitUntil();

        CustomWaitUntil.AssighCondition(
            waitUntil,
            CheckContinuousWaitUntil
        );

        while (true)
        {
            yield return waitUntil;

            // Hold phase: the limit is evaluated each frame, and timer resets from shots or from
            // the wait condition extend it.
            while (continuousTimer < CalculateContinuous(continuousTime))
            {
                continuousTimer += Time.deltaTime;
                yield return null;
            }

            // Hold has ended: mark inactive so the next shot can start the effect again, then stop
            // audio and particles.
            continuousTimer = 0f;
            isContinuousActive = false;

            continuousAudio?.StopAudio();

            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].isPlaying == true)
                {
                    particles[i].Stop();
                }
            }

            // Linger phase, cut short if CheckContinuousEffect turns false because the effect
            // restarted or gauge came back.
            while (continuousTimer < particleTime && CheckContinuousEffect())
            {
                continuousTimer += Time.deltaTime;
                yield return null;
            }

            // Disables the object only when the linger phase ran to the end and nothing restarted
            // it.
            if (continuousTimer >= particleTime && CheckContinuousEffect())
            {
                // ActiveFalse to PoolObject
                continuousEffect.SetActive(false);
            }

            yield return null;
        }
    }
}
