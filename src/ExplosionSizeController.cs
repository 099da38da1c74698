/*
 * Sizes and times the explosion-range effect of the equipped weapon. Start fetches the weapon
 * device and runs two endless coroutines. One rescales each child of sizeObj every frame to the
 * current explosion range. The other waits for sizeObj to become active, lets the particles play
 * for playTime, stops them, and hides sizeObj after deactiveTime. OnStartWeapon, fired by the
 * weapon's startWeapon event, resets the timers, shows sizeObj and restarts the particles, which
 * can cut short a pending hide.
 */
using System;
using System.Collections;
using UnityEngine;

// 폭발탄 이펙트 사이즈를 조절.
public class ExplosionSizeController : MonoBehaviour
{
    #region Unity Event Functions
    private void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;

        StartCoroutine(SetSize());
        StartCoroutine(SetObject());
    }

    private void OnDestroy()
    {
        // Removes the handler added in SetObject; weapon stays null if Start never ran.
        if (weapon != null)
            weapon.startWeapon -= OnStartWeapon;
    }
    #endregion

    #region Inspector
    [SerializeField]
    float scaleRatio;

    [Header("Effect Object")]
    [SerializeField]
    GameObject sizeObj;

    [SerializeField]
    ParticleSystem[] particleSystems;

    [Header("Time")]
    [SerializeField]
    float playTime;
    [SerializeField]
    float deactiveTime;
    #endregion

    #region Private Variables
    Weapon weapon;

    bool isStop = false;
    float playTimer;        // 재생 중지까지 대기 시간
    float deactiveTimer;    // 비활성화까지 대기 시간
    #endregion

    /// <summary>
    /// 자식들의 크기를 조절함. 
    /// : 이펙트를 제외한 요소들의 크기를 설정하는 과정
    /// </summary>
    IEnumerator SetSize()
    {
        while(true)
        {
            float currentExplosionRange = GetExplosionRange();
            int childCount = sizeObj.transform.childCount;

            for (int i = 0; i < childCount; ++i)
                sizeObj.transform.GetChild(i).localScale = new Vector3(currentExplosionRange, currentExplosionRange, currentExplosionRange);

            yield return null;
        }
    }

    /// <summary>
    /// 이펙트 요소들의 활성화와 비활성화를 제어함.
    /// </summary>
    IEnumerator SetObject()
    {
        // The subscription still happens during Start, because a coroutine runs synchronously up
        // to its first yield.
        weapon.startWeapon += OnStartWeapon;

        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            return sizeObj.activeSelf;
        });

        while (true)
        {
            // 범위 표시 객체가 활성화 되는 것을 기다림.
            yield return waitUntil;

            // 활성화된 시각 부터, play 이펙트의 재생 시간에 도달하기까지 기다림.
            while (playTimer < playTime)
            {
                // playTimer is reset only by OnStartWeapon, so if sizeObj is activated some other
                // way after a full cycle, this wait is already over and the particles stop at
                // once.
                playTimer += Time.deltaTime;
                yield return null;
            }

            // 다음 조건으로 넘어갈 수 있도록 isStop 값을 변경
            isStop = true;
            // 타이머 값 초기화.
            deactiveTimer = 0f;

            int count = particleSystems.Length;

            for (int i = 0; i < count; ++i)
                if (particleSystems[i].isPlaying)
                    particleSystems[i].Stop();

            // 이펙트 삭제 대기 시간에 도달하기까지 기다림.
            while (deactiveTimer < deactiveTime && isStop)
            {
                // When OnStartWeapon clears isStop, this wait ends early and the check below keeps
                // sizeObj visible for the new shot.
                deactiveTimer += Time.deltaTime;
                yield return null;
            }

            if (deactiveTimer >= deactiveTime && isStop)
                sizeObj.SetActive(false);

            yield return null;
        }
    }

    private void OnStartWeapon()
    {
        // 초기화
        playTimer = 0f;
        isStop = false;

        // 활성화
        if (sizeObj.activeSelf == false)
            sizeObj.SetActive(true);

        int count = particleSystems.Length;

        for (int i = 0; i < count; ++i)
            if (particleSystems[i].isPlaying == false)
                particleSystems[i].Play();
    }

    /// <summary>
    /// The two bonuses compound: range 2, base bonus 0.5 and extra bonus 0.2 give 2 + 1 = 3, then 3
    /// + 0.6 = 3.6.
    /// </summary>
    float GetExplosionRange()
    {
        float calcExplosionRange = weapon.bulletGroup[0].explosionRange;
        calcExplosionRange += calcExplosionRange * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_ExplosionRange;
        return calcExplosionRange += calcExplosionRange * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.explosionRange;
    }
}
