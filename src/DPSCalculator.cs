/*
 * Acts as a training target that measures damage per second. HitDetection reduces each hit by
 * resistance and defense, adds it to the totals and starts the meter on the first hit. While the
 * meter is on, a coroutine ticks once per second, adds a second of elapsed time and sends the
 * totals, DPS and hit count to dpsUi. After 20 ticks without a hit the meter turns itself off, and
 * IsEnabledDPS clears the counters when it is turned on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DPSCalculator : MonoBehaviour, IHitSensor
{
    [Header("HitSensor")]
    [SerializeField] private HitSensor hitSensor;

    [Header("Audio")]
    [SerializeField] private AudioController audioController;

    [Header("Armor")]
    [SerializeField] private float resistance;
    [SerializeField] private float defense;

    [Header("DPS")]
    [SerializeField] private DpsUi dpsUi;

    [SerializeField] private float totalDamage;
    [SerializeField] private float totalTimer;
    [SerializeField] private int hitCount;
    [SerializeField] private float damagePerSecond;

    private bool isActiveDPS;

    private float closeTimer;
    /// <summary>
    /// Measured in meter ticks, because closeTimer grows by 1 on each one-second tick.
    /// </summary>
    private const float CloseTime = 20;

    public bool IsActiveDPS => isActiveDPS;

    private void Start()
    {
        StartCoroutine(Calculate());
    }

    private IEnumerator Calculate()
    {
        // The wait objects are created once and reused on every pass of the loop.
        CustomWaitUntil customWaitUntil = new();
        CustomWaitUntil.AssighCondition(customWaitUntil, () => isActiveDPS == true);

        CustomWaitForSeconds customWaitForSeconds = new();
        CustomWaitForSeconds.AssighDelayTime(customWaitForSeconds, 1);

        while (true)
        {
            // Blocks while the meter is off, then waits one second before the first tick, so
            // totalTimer is at least 1 when the DPS is divided.
            yield return customWaitUntil;
            yield return customWaitForSeconds;

            // Checked again because the meter can be turned off during the one-second wait.
            if (isActiveDPS == true)
            {
                SetTotalTime(1);
                SetTotalDamage(totalDamage);
                // Example: 600 damage after 3 ticks shows 200.
                SetDamagePerSecond(totalDamage / totalTimer);
                SetHitCount(hitCount);

                CheckCloseTime(1);

                yield return null;
            }
        }
    }

    private void CheckCloseTime(float _time)
    {
        closeTimer += _time;
        if(closeTimer >= CloseTime)
        {
            IsEnabledDPS(false);
        }
    }

    /// <summary>
    /// Starting the meter also clears the totals and the idle countdown. Stopping hides it.
    /// </summary>
    public void IsEnabledDPS(bool _value)
    {
        // The HitSensor counters are reset and the sound restarts on both switching on and
        // switching off.
        hitSensor.CurseCount = 0;
        hitSensor.NoticeCount = 0;
        audioController.StopAudio();
        audioController.Play();
        dpsUi.OnOff(_value);

        if (_value == true)
        {
            dpsUi.Clear();

            totalDamage = 0;
            totalTimer = 0;
            hitCount = 0;
            damagePerSecond = 0;
            closeTimer = 0;
        }

        isActiveDPS = _value;
    }

    private void SetTotalDamage(float _damage)
    {
        dpsUi.TotalDamageInput(_damage);
    }

    private void SetTotalTime(float _time)
    {
        totalTimer += _time;
        dpsUi.TotalTimeInput(totalTimer);
    }

    private void SetDamagePerSecond(float _dps)
    {
        damagePerSecond = _dps;
        dpsUi.DpsInput(_dps);
    }

    private void SetHitCount(int _count)
    {
        dpsUi.TotalCountInput(_count);
    }

    public float HitDetection(float _damage, float _penetrate = 0, bool _isSound = true)
    {
        if (isActiveDPS == false)
        {
            IsEnabledDPS(true);
        }

        // Example: 100 damage with resistance 0.2, defense 5 and penetrate 0 becomes 80, then 75;
        // with penetrate 1 both are ignored and 100 stays.
        _damage *= (1 - (resistance * (1 - _penetrate)));
        _damage = _damage - (defense * (1 - _penetrate));
        _damage = _damage >= 0 ? _damage : 0;

        // Every hit restarts the 20-tick idle countdown.
        closeTimer = 0;
        totalDamage += _damage;
        hitCount++;

        return _damage;
    }

    public void KnockBack(Transform _target, float _power)
    {
        
    }

    public void KnockBack(Vector3 _direct, float _power)
    {
        
    }
}
