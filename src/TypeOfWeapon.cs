/*
 * Turns the attack input into projectile launches for the Weapon on the parent object, using the
 * firing mode set in the Inspector. Awake gathers the references. Start then launches at most one
 * input coroutine chosen by firingMode, plus AttackDecision, which clears weapon.IsAttack once a
 * timer runs out after the last shot. Every input coroutine keeps its shared state on the Weapon:
 * Gauge, bulletCount, IsAttack, limitAutoReload, isHolding and the laser object. Every input
 * coroutine fires through Attack, which spawns pooled bullets, spreads their angles, deducts ammo
 * and re-arms the fire-rate gate with Invoke. The charging modes fill Gauge over time, then
 * release a charged shot whose damage is written into a bullet group and later restored by Attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CustomWaitUntil;

// 무기의 종류
public class TypeOfWeapon : MonoBehaviour
{
    /// <summary>
    /// Read only once, in Start, to pick the input coroutine. Changing it at runtime does not swap
    /// the coroutine already running.
    /// </summary>
    [SerializeField] private FiringMode firingMode;
    /// <summary>
    /// Plays while the gauge fills in the charging modes. Every call on it uses the
    /// null-conditional operator, so this field may be left unassigned.
    /// </summary>
    [SerializeField] private AudioController chargingAudioController;
    /// <summary>
    /// Played once when a charging mode reaches a full gauge. It may be left unassigned, like the
    /// charging audio.
    /// </summary>
    [SerializeField] private AudioController chargingCompletedController;
    /// <summary>
    /// When true, the charging sound is stretched to the fill time, attackDelay × DefaultGauge /
    /// IncreaseGauge. When false, its pitch follows AttackSpeed / defaultAttackSpeed.
    /// </summary>
    [SerializeField] private bool setTimeByPitch;

    // 각 클래스 인터페이스 변수
    private Weapon weapon;
    /// <summary>
    /// Attack reads the euler angles of this transform's parent, the first child, as the aim
    /// direction for every bullet.
    /// </summary>
    private Transform weaponAngle;
    private Player player;
    private Reload reload;
    private AmmoUI ammoUI;
    /// <summary>
    /// Fire-rate gate for non-charged shots. Attack clears it, and SetAttackAble sets it again
    /// attackDelay seconds later. Charged shots neither need it nor clear it.
    /// </summary>
    bool attackAble = true;

    /// <summary>
    /// Exposes the serialized mode without allowing it to be changed.
    /// </summary>
    public FiringMode GetFiringMode => firingMode;

    // 지정하지 않은 컴포넌트는 GetComponent를 통해 참조
    private void Awake()
    {
        // The Weapon must sit on the parent object. Every coroutine and the ammo refresh below
        // read it.
        weapon = transform.parent.GetComponent<Weapon>();
        reload = transform.GetComponent<Reload>();
        weaponAngle = transform.GetChild(0).GetChild(0);
        // Needs an object tagged "Player" with a Player component at Awake. Its Damage is copied
        // into the bullet group on every attack.
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        // The ammo display is found as the first child of the UIManager's hpAndAmmo transform.
        ammoUI = SingletonBehaviour<UIManager>.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>();
        // Shows the current bulletCount at once, before any input coroutine has run.
        ammoUI.AmmoRefresh(weapon.bulletCount);
    }

    // 무기 시작
    void Start()
    {
        // 전투시 fireMode에 따라 코루틴 실행
        switch (firingMode)
        {
            // Each case starts its own endless coroutine. A firingMode that matches no case starts
            // none, and only AttackDecision runs.
            case FiringMode.Auto:
                // 자동
                StartCoroutine(InputKeyAuto());
                break;
            case FiringMode.SemiAuto:
                // 반자동
                StartCoroutine(InputKeySemiAuto());
                break;
            case FiringMode.Charging:
                // 차지
                StartCoroutine(InputKeyCharging());
                break;
            case FiringMode.FullCharging:
                // 풀 차지
                StartCoroutine(InputKeyFullCharging());
                break;
            case FiringMode.FullChargingAuto:
                // 풀 차지 오토
                StartCoroutine(InputKeyFullChargingAuto());
                break;
            case FiringMode.ReloadCharging:
                // 재장전 차지
                StartCoroutine(InputKeyReloadCharging());
                break;
        }

        // 공통 발사 코루틴 실행
        StartCoroutine(AttackDecision());
    }

    // 자동 모드
    IEnumerator InputKeyAuto()
    {
        // Polls every frame. Holding the button calls Attack each frame, but the attackAble gate
        // inside Attack limits shots to one per attackDelay.
        while (true)
        {
            // 마우스 클릭시 발사
            if (SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && weapon.AttackActivation && !weapon.isReload)
            {
                // Each shot costs bulletGroup[0].ammoCount. The laser is shown only while firing
                // with ammo left.
                if (weapon.bulletCount > 0)
                {
                    if (weapon.lazerObject != null && !weapon.lazerObject.activeSelf)
                    {
                        weapon.lazerObject.SetActive(true);
                    }
                    // IsAttack lets AttackDecision start counting down the attack timer that
                    // Attack resets.
                    weapon.updateCombatMode = true;
                    weapon.IsAttack = true;
                    Attack(weapon.bulletGroup[0].ammoCount);
                }
            }
            else if (weapon.lazerObject != null && weapon.lazerObject.activeSelf)
            {
                weapon.lazerObject.SetActive(false);
            }

            yield return null;
        }
    }

    // 반자동 모드
    IEnumerator InputKeySemiAuto()
    {
        // A single wait object is reused for every shot. Its condition is attached once through
        // the statically imported AssighCondition.
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        // AttackAction.triggered is true only on the frame the press happens, so one press gives
        // at most one shot.
        AssighCondition(waitUntil, () => weapon.AttackActivation && SingletonBehaviour<InputManager>.Instance.AttackAction.triggered && !weapon.isReload);

        while (true)
        {
            // 마우스 입력시 발사
            yield return waitUntil;

            if (weapon.bulletCount > 0)
            {
                weapon.updateCombatMode = true;
                weapon.IsAttack = true;
                Attack(weapon.bulletGroup[0].ammoCount);
            }

            // Waits one more frame so the next wait is checked on a later frame than the press it
            // just used.
            yield return null;
        }
    }

    // 차지식 모드
    IEnumerator InputKeyCharging()
    {
        // countTimer paces the small shots fired while charging. attackTimer paces the
        // ammo-consumption ticks. updateCount holds the gauge at the last tick, so only whole
        // units gained since then cost ammo.
        float countTimer = 0f;
        float attackTimer = 0f;
        float updateCount = 0f;

        while (true)
        {
            // 마우스 입력시
            yield return new WaitUntil(() => weapon.AttackActivation && weapon.bulletCount > 0 && !weapon.isReload && (SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f || weapon.Gauge > 0));

            // Marks the weapon as charging for the whole cycle. The flag is cleared only after the
            // release shot, in the reset at the end.
            weapon.limitAutoReload = true;

            // multiple is 1 / IncreaseGauge, so attackDelay × DefaultGauge × multiple is the time
            // to fill an empty gauge. For example, delay 0.5, DefaultGauge 4 and IncreaseGauge 2
            // give 1 second.
            float multiple = 1 / weapon.IncreaseGauge;
            float defaultAttackSpeed = 1 / weapon.defaultAttackSpeed;
            float attackPercent;

            if (setTimeByPitch)
            {
                chargingAudioController?.SetTimeByPitch(weapon.attackDelay * weapon.DefaultGauge * multiple);
            }
            else
            {
                chargingAudioController?.SetPitch(weapon.AttackSpeed * defaultAttackSpeed);
            }
            // Starts the sound at the fraction Gauge / DefaultGauge, so a partly filled gauge
            // resumes partway through the clip.
            chargingAudioController?.PlayAudioSpecificTime(weapon.Gauge / weapon.DefaultGauge);

            // Filling goes on only while the button stays held, the gauge is below full, no reload
            // is running, attacking is enabled, and either ammo remains or the gauge is still
            // empty.
            while ((weapon.bulletCount > 0 || weapon.Gauge <= 0) && weapon.Gauge < weapon.DefaultGauge && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && !weapon.isReload && weapon.AttackActivation)
            {
                weapon.updateCombatMode = true;

                // 입력에 따라 게이지 증가
                if (setTimeByPitch)
                {
                    chargingAudioController?.SetTimeByPitch(weapon.attackDelay * weapon.DefaultGauge * multiple);
                }
                else
                {
                    chargingAudioController?.SetPitch(weapon.AttackSpeed * defaultAttackSpeed);
                }

                countTimer += Time.deltaTime;
                attackTimer += Time.deltaTime;
                // The gauge rises by IncreaseGauge for every attackDelay of hold time. The line
                // below clamps it at DefaultGauge.
                weapon.Gauge += Time.deltaTime / weapon.attackDelay * weapon.IncreaseGauge;
                if (weapon.Gauge >= weapon.DefaultGauge)
                {
                    weapon.Gauge = weapon.DefaultGauge;
                }

                // Ammo is charged once per attackDelay, not every frame.
                if (attackTimer >= weapon.attackDelay)
                {
                    attackTimer = 0;

                    if (weapon.bulletGroup[0].ammoCount > 0)
                    {
                        // Only whole units gained since the last tick cost ammo. For example, a
                        // gauge of 2.3 after 1.1 costs 2 − 1 = 1 bullet.
                        attackPercent = (int)weapon.Gauge - (int)updateCount;
                    }
                    else
                    {
                        attackPercent = 0;
                    }

                    weapon.bulletCount -= (int)attackPercent;

                    // If the cost overdraws ammo, the gauge is cut by the shortfall so the charge
                    // never exceeds the ammo paid for. For example, 1 bullet left and a cost of 2
                    // gives −1, so the gauge loses 1 and the count is clamped to 0.
                    if (weapon.bulletCount < 0)
                    {
                        weapon.Gauge -= Mathf.Abs(weapon.bulletCount);
                        weapon.bulletCount = 0;
                    }

                    // Small shots during charging pass isLimitAttack = true, so Attack skips the
                    // startWeapon events for them.
                    if (!weapon.isLimitAttack && weapon.bulletCount > 0 && countTimer >= weapon.attackDelay)
                    {
                        if (weapon.lazerObject != null && !weapon.lazerObject.activeSelf)
                        {
                            weapon.lazerObject.SetActive(true);
                        }
                        countTimer = 0f;
                        weapon.IsAttack = true;
                        Attack(weapon.bulletGroup[0].ammoCount, false, 0, true);
                    }
                    ammoUI.AmmoRefresh(weapon.bulletCount);
                    // Stores the gauge after any overdraw cut, so the next tick charges only new
                    // whole units.
                    updateCount = weapon.Gauge;
                }

                yield return null;
            }

            chargingAudioController?.StopAudio();

            // && binds tighter than ||. The gauge counts as full when ammo ran out with some
            // charge, or when it reached DefaultGauge.
            bool isFullCharged = weapon.bulletCount <= 0 && weapon.Gauge > 0 || weapon.Gauge >= weapon.DefaultGauge;

            // 게이지가 최대치에 도달했을 경우 사운드 재생
            if (isFullCharged)
            {
                chargingCompletedController?.PlayAudio(true);

                // 일정 시간동안은 차지 공격을 중첩될 수 있게 조절
                while ((weapon.isHoldTime ? attackTimer < weapon.holdTime : true) && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && !weapon.isReload && weapon.AttackActivation)
                {
                    // isHolding is true only during the hold phase and is cleared as soon as it
                    // ends.
                    weapon.isHolding = true;
                    weapon.updateCombatMode = true;

                    if (!weapon.isLimitAttack && weapon.bulletCount > 0 && countTimer >= weapon.attackDelay)
                    {
                        countTimer = 0f;
                        weapon.IsAttack = true;
                        Attack(weapon.bulletGroup[0].ammoCount, false, 0, true);
                    }
                    countTimer += Time.deltaTime;
                    attackTimer += Time.deltaTime;

                    yield return null;
                }
                weapon.isHolding = false;
            }

            // Reads as isFullCharged || (Gauge > 0 && !isReload). A partial charge fires only when
            // no reload is running.
            if (isFullCharged || weapon.Gauge > 0 && !weapon.isReload)
            {
                // 차지한 게이지 비율에 따라 데미지 계산
                int code = weapon.bulletGroup.Length <= 1 ? 0 : 1;
                // Uses the second bullet group when there is more than one. Damage scales with the
                // charge, so gaugeDamage 10 at gauge 2.5 gives 25.
                weapon.bulletGroup[code].bulletDamage = weapon.gaugeDamage * weapon.Gauge;

                // 만약 풀 게이지를 채웠을 경우 추가 피해 입힘
                if (weapon.Gauge >= weapon.DefaultGauge)
                {
                    // Bonus damage applies only when the gauge reached DefaultGauge.
                    weapon.bulletGroup[code].bulletDamage += weapon.fullChargingDamage;
                }

                // 차지공격 실행
                weapon.IsAttack = true;
                // Passing isChargingAttack = true skips the attackAble gate and makes Attack
                // restore bulletDamage to its default afterwards. The ammo cost is the group's
                // ammoCount.
                Attack(weapon.bulletGroup[code].ammoCount, true, code);
            }

            // 만약 무기별로 라인을 관통하는 공격인 경우
            if (weapon.lazerObject != null && !weapon.isLimitAttack)
            {
                // With isLimitAttack set, the laser is left as it is.
                weapon.lazerObject.SetActive(false);
            }

            // 차지 게이지 초기화
            weapon.limitAutoReload = false;
            // Clears all charge state so the next cycle starts from empty.
            weapon.Gauge = 0;
            countTimer = 0;
            attackTimer = 0;
            updateCount = 0;
            // Cooldown of delayTime between charge cycles, plus one frame.
            yield return new WaitForSeconds(weapon.delayTime);
            yield return null;
        }
    }

    IEnumerator InputKeyFullCharging()
    {
        // countTimer throttles the laser and small-shot checks to once per attackDelay, and later
        // times the hold phase. attackTimer paces the small shots.
        float countTimer = 0;
        float attackTimer = 0f;

        while (true)
        {
            yield return new WaitUntil(() => weapon.AttackActivation && weapon.bulletCount > 0 && !weapon.isReload && (SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f || weapon.Gauge > 0));

            // 차지키 누름
            if (SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f)
            {
                // Timers restart on each new press. The gauge keeps any charge left over from an
                // earlier partial press.
                attackTimer = 0f;
                countTimer = 0f;
                // Stays set through filling. It is cleared on release before full, or after the
                // full shot.
                weapon.limitAutoReload = true;

                // Same fill-time and pitch setup as the charging mode, so audio length matches the
                // time to reach full.
                float multiple = 1 / weapon.IncreaseGauge;
                float defaultAttackSpeed = 1 / weapon.defaultAttackSpeed;

                if (setTimeByPitch)
                {
                    chargingAudioController?.SetTimeByPitch(weapon.attackDelay * weapon.DefaultGauge * multiple);
                }
                else
                {
                    chargingAudioController?.SetPitch(weapon.AttackSpeed * defaultAttackSpeed);
                }
                chargingAudioController?.PlayAudioSpecificTime(weapon.Gauge / weapon.DefaultGauge);

                // 게이지가 최대치에 도달할 때까지 게이지 증가
                while (weapon.isLimitCancel ? weapon.Gauge < weapon.DefaultGauge && !weapon.isReload : SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && weapon.Gauge < weapon.DefaultGauge && !weapon.isReload && weapon.AttackActivation)
                {
                    // With isLimitCancel, filling continues after the button is released until
                    // full or a reload starts. Without it, releasing the button or disabling
                    // attacks stops the fill.
                    weapon.updateCombatMode = true;

                    if (setTimeByPitch)
                    {
                        chargingAudioController?.SetTimeByPitch(weapon.attackDelay * weapon.DefaultGauge * multiple);
                    }
                    else
                    {
                        chargingAudioController?.SetPitch(weapon.AttackSpeed * defaultAttackSpeed);
                    }

                    // Fill rate is IncreaseGauge per attackDelay of held time.
                    weapon.Gauge += Time.deltaTime / weapon.attackDelay * weapon.IncreaseGauge;

                    if (weapon.Gauge >= weapon.DefaultGauge)
                    {
                        weapon.Gauge = weapon.DefaultGauge;
                        // Leaves the loop on the same frame the gauge becomes full, so no small
                        // shot fires on that frame.
                        break;
                    }

                    // Once per attackDelay, the laser is shown or hidden depending on remaining
                    // ammo. A small shot can also fire, but only when attackTimer has reached
                    // attackDelay too.
                    if (countTimer >= weapon.attackDelay)
                    {
                        countTimer = 0;
                        // 만약 제한된 탄알로 발사하고 탄창이 존재할 경우 레이저 점 오브젝트 표시
                        if (weapon.lazerObject != null && !weapon.isLimitAttack)
                        {
                            if (weapon.bulletCount > 0 && !weapon.lazerObject.activeSelf)
                            {
                                weapon.lazerObject.SetActive(true);
                            }
                            else if (weapon.bulletCount <= 0 && weapon.lazerObject.activeSelf)
                            {
                                weapon.lazerObject.SetActive(false);
                            }
                        }
                        
                        // 차지 게이지 증가에 따라 게이지 소모하는 구간에서만 발사
                        if (!weapon.isLimitAttack && weapon.bulletCount > 0 && attackTimer >= weapon.attackDelay)
                        {
                            attackTimer = 0f;
                            weapon.IsAttack = true;
                            Attack(weapon.bulletGroup[0].ammoCount, false, 0, true);
                        }
                    }

                    attackTimer += Time.deltaTime;
                    countTimer += Time.deltaTime;
                    yield return null;
                }

                // The charging sound stops on every exit from the fill loop, whether the gauge is
                // full or not.
                chargingAudioController?.StopAudio();

                // 재장전 중이 아니고 게이지가 최대일 경우 발사
                if (weapon.Gauge >= weapon.DefaultGauge && !weapon.isReload)
                {
                    // Only a full gauge with no reload running reaches the release shot. Anything
                    // else takes the else branch below.
                    chargingCompletedController?.PlayAudio(true);
                    // countTimer is reused here as the clock for the hold phase, checked against
                    // holdTime.
                    countTimer = 0f;

                    // 게이지에 저장된 쿨타임에 따라 발사하는 간격 조절
                    while ((weapon.isHoldTime ? countTimer < weapon.holdTime : true) && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && !weapon.isReload && weapon.AttackActivation)
                    {
                        // Keeps the laser and the paced small shots going while the full charge is
                        // held.
                        weapon.isHolding = true;
                        weapon.updateCombatMode = true;
                        // 레이저 점 표시
                        if (weapon.lazerObject != null && !weapon.isLimitAttack)
                        {
                            if (weapon.bulletCount > 0 && !weapon.lazerObject.activeSelf)
                            {
                                weapon.lazerObject.SetActive(true);
                            }
                            else if (weapon.bulletCount <= 0 && weapon.lazerObject.activeSelf)
                            {
                                weapon.lazerObject.SetActive(false);
                            }
                        }

                        // 차지 게이지 증가에 따라 게이지 소모하는 구간에서만 발사
                        if (!weapon.isLimitAttack && weapon.bulletCount > 0 && attackTimer >= weapon.attackDelay)
                        {
                            attackTimer = 0f;
                            weapon.IsAttack = true;
                            Attack(weapon.bulletGroup[0].ammoCount, false, 0, true);
                        }
                        attackTimer += Time.deltaTime;
                        countTimer += Time.deltaTime;

                        yield return null;
                    }
                    weapon.isHolding = false;

                    // Uses the second bullet group when one exists, the same as the charging mode.
                    int code = weapon.bulletGroup.Length <= 1 ? 0 : 1;

                    // Damage is the flat fullChargingDamage, not scaled by the gauge. The ammo
                    // cost is the whole gauge, so DefaultGauge 3 costs 3 bullets.
                    weapon.bulletGroup[code].bulletDamage = weapon.fullChargingDamage;
                    weapon.IsAttack = true;
                    Attack((int)weapon.Gauge, true, code);
                    
                    if (weapon.lazerObject != null && !weapon.isLimitAttack)
                    {
                        weapon.lazerObject.SetActive(false);
                    }

                    // Clears the charge and timers after the full shot, then waits delayTime
                    // before the next cycle.
                    weapon.limitAutoReload = false;
                    weapon.Gauge = 0f;
                    attackTimer = 0f;
                    countTimer = 0f;

                    yield return new WaitForSeconds(weapon.delayTime);
                }
                else
                {
                    // The partial gauge is kept. On the next pass, if ammo remains and the button
                    // is up, the else branch drains it. If the button is held, filling resumes
                    // from the kept gauge.
                    weapon.limitAutoReload = false;
                    yield return null;
                    continue;
                }
            }

            // 차지 키를 누르지 않을 경우
            else
            {
                // 레이저 점 제거
                if (weapon.lazerObject != null && !weapon.isLimitAttack)
                {
                    // Hides the laser while the attack button is up.
                    weapon.lazerObject.SetActive(false);
                }
                // Stays set while the gauge drains. It is cleared only when the gauge reaches
                // zero. Pressing again mid-drain ends the loop, and the outer loop resumes filling
                // from what is left.
                weapon.limitAutoReload = true;
                attackTimer = 0f;
                countTimer = 0f;

                // 게이지 감소 대기시간이 지나면 게이지 감소
                while (weapon.Gauge > 0f && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() < 0.1f)
                {
                    weapon.updateCombatMode = true;
                    // The gauge drains by DecreaseGauge per attackDelay and is clamped at zero
                    // below.
                    weapon.Gauge -= Time.deltaTime / weapon.attackDelay * weapon.DecreaseGauge;
                    if (weapon.Gauge <= 0)
                    {
                        weapon.Gauge = 0;
                        weapon.limitAutoReload = false;
                        break;
                    }
                    yield return null;
                }
            }
            yield return null;
        }
    }

    // 풀 충전 오토
    IEnumerator InputKeyFullChargingAuto()
    {
        // Unlike the other charging modes, this mode never touches limitAutoReload or isHolding. A
        // full gauge acts as a switch for automatic fire.
        while (true)
        {
            // 마우스 입력시
            yield return new WaitUntil(() => weapon.AttackActivation && weapon.bulletCount > 0 && !weapon.isReload && (SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f || weapon.Gauge > 0));

            float multiple = 1 / weapon.IncreaseGauge;
            float defaultAttackSpeed = 1 / weapon.defaultAttackSpeed;

            if (setTimeByPitch)
            {
                chargingAudioController?.SetTimeByPitch(weapon.attackDelay * weapon.DefaultGauge * multiple);
            }
            else
            {
                chargingAudioController?.SetPitch(weapon.AttackSpeed * defaultAttackSpeed);
            }
            chargingAudioController?.PlayAudioSpecificTime(weapon.Gauge / weapon.DefaultGauge);

            // The fill stops on release, reload or attack deactivation. Any partial gauge is then
            // drained by the loop further down.
            while (weapon.Gauge < weapon.DefaultGauge && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && !weapon.isReload && weapon.AttackActivation)
            {
                weapon.updateCombatMode = true;

                if (setTimeByPitch)
                {
                    chargingAudioController?.SetTimeByPitch(weapon.attackDelay * weapon.DefaultGauge * multiple);
                }
                else
                {
                    chargingAudioController?.SetPitch(weapon.AttackSpeed * defaultAttackSpeed);
                }

                weapon.Gauge += Time.deltaTime / weapon.attackDelay * weapon.IncreaseGauge;

                if (weapon.Gauge >= weapon.DefaultGauge)
                {
                    weapon.Gauge = weapon.DefaultGauge;
                    break;
                }

                yield return null;
            }

            chargingAudioController?.StopAudio();

            // 공격 버튼이 눌려있고 게이지가 최대인 동안 연속 공격 실행
            while (weapon.Gauge >= weapon.DefaultGauge && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && !weapon.isReload && weapon.AttackActivation)
            {
                // Calls Attack every frame while the gauge is full and the button is held. The
                // attackAble gate limits actual shots to one per attackDelay, and firing does not
                // lower the gauge.
                weapon.updateCombatMode = true;
                weapon.IsAttack = true;
                Attack(weapon.bulletGroup[0].ammoCount);
                yield return null;
            }

            // 버튼을 뗀 경우 게이지 감소
            while (weapon.Gauge > 0 && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() < 0.1f && !weapon.isReload)
            {
                // Drains only while the button is up and no reload is running. Pressing again
                // stops the drain, and the outer wait lets filling continue from the current
                // gauge.
                weapon.updateCombatMode = true;
                weapon.Gauge -= Time.deltaTime / weapon.attackDelay * weapon.DecreaseGauge;
                if (weapon.Gauge <= 0)
                {
                    weapon.Gauge = 0;
                    break;
                }
                yield return null;
            }
            // 게이지가 남아 있지만 공격이 비활성화된 경우 게이지 초기화
            if (weapon.Gauge > 0 && !weapon.AttackActivation)
            {
                // A gauge left over while attacks are disabled is dropped instead of being kept
                // for later.
                weapon.Gauge = 0;
            }
            yield return null;
        }
    }

    // 재장전 차지
    IEnumerator InputKeyReloadCharging()
    {
        // Each session begins with an empty magazine and the ammo UI sized to MaxBulletCount.
        ammoUI.MaxAmmoSetting(weapon.MaxBulletCount);
        weapon.bulletCount = 0;
        ammoUI.AmmoRefresh(weapon.bulletCount);
        float timer = 0f;

        while (true)
        {
            // A new load starts only from an empty magazine, on a held press with attacks enabled.
            yield return new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && weapon.AttackActivation && weapon.bulletCount < 1);

            timer = 0f;

            // 자동으로 게이지 증가
            while (weapon.bulletCount < weapon.MaxBulletCount && SingletonBehaviour<InputManager>.Instance.AttackAction.ReadValue<float>() > 0.5f && weapon.AttackActivation)
            {
                // Holding loads one bullet per attackDelay through Reload. The loop then reads
                // bulletCount, so the loaded count comes from Reload, and the line below caps it
                // at MaxBulletCount.
                weapon.updateCombatMode = true;

                timer += Time.deltaTime;
                if (timer >= weapon.attackDelay)
                {
                    timer = 0f;
                    reload.ReloadBullet(1, weapon.attackDelay);

                    if (weapon.bulletCount >= weapon.MaxBulletCount)
                    {
                        weapon.bulletCount = weapon.MaxBulletCount;
                        break;
                    }
                }
                yield return null;
            }
            // 약간의 딜레이를 둔 후 발사
            timer = 0f;
            // Waits 0.1 s after release or a full load before firing. Disabling attacks cuts the
            // wait short.
            while (timer < 0.1f && weapon.AttackActivation)
            {
                weapon.updateCombatMode = true;

                timer += Time.deltaTime;
                yield return null;
            }

            if (weapon.bulletCount > 0)
            {
                if (weapon.isLimitBullet)
                {
                    // Fires one projectile carrying all loaded bullets' damage. For example,
                    // defaultBulletDamage 5 with 4 bullets gives 20, plus fullChargingDamage at
                    // max, and explosion damage is set to match.
                    weapon.bulletGroup[0].bulletDamage = weapon.bulletGroup[0].defaultBulletDamage * weapon.bulletCount;

                    if (weapon.bulletCount >= weapon.MaxBulletCount)
                    {
                        weapon.bulletGroup[0].bulletDamage += weapon.fullChargingDamage;
                    }
                    weapon.bulletGroup[0].explosionDamage = weapon.bulletGroup[0].bulletDamage;
                    weapon.bulletGroup[0].countPerAttack = 1;
                }
                else
                {
                    // Otherwise fires one projectile per loaded bullet, each at default damage.
                    weapon.bulletGroup[0].bulletDamage = weapon.bulletGroup[0].defaultBulletDamage;
                    weapon.bulletGroup[0].countPerAttack = weapon.bulletCount;

                }
                // Ammo is emptied before Attack, so Attack receives 0. Its reload check then lets
                // the shot through, and no further ammo is deducted.
                weapon.bulletCount = 0;
                ammoUI.AmmoRefresh(weapon.bulletCount);

                weapon.IsAttack = true;
                // Not flagged as a charged attack, so Attack does not restore bulletDamage. The
                // values set above stay until the next release rewrites them.
                Attack(weapon.bulletCount);
                yield return new WaitForSeconds(weapon.delayTime);
            }
            yield return null;
        }
    }


    // 공격
    void Attack(int ammoCount, bool isChargingAttack = false, int bulletCode = 0, bool isLimitAttack = false)
    {
        // Attack fires only when attacks are enabled, combat mode is on and no combat wait is
        // active. During a reload, only attacks with zero ammo cost pass the next check.
        if (weapon.AttackActivation && weapon.isCombatMode && !weapon.isCombatWaitTime)
        {
            if (!weapon.isReload || ammoCount <= 0)
            {
                // Charged shots skip the fire-rate gate. Other shots close it until SetAttackAble
                // runs.
                if (attackAble || isChargingAttack)
                {
                    if (!isChargingAttack)
                    {
                        attackAble = false;
                    }
                    // 잔탄 소모(잔탄 종류에 따라 소모되지 않을 수 있으며 여러번 소모될 수 있음)
                    weapon.bulletGroup[bulletCode].playerDamage = player.Damage;
                    weapon.bulletGroup[bulletCode].baseExplosionRangeAbility = SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_ExplosionRange;
                    weapon.bulletGroup[bulletCode].explosionRangeAbility = SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.explosionRange;
                    // One pooled bullet per countPerAttack, taken from the "Bullet" pool at index
                    // bulletCode and placed at the group's bulletPosition.
                    Bullet[] bullets = new Bullet[weapon.bulletGroup[bulletCode].countPerAttack];

                    // 공격 개수만큼 스폰
                    for (int i = 0; i < weapon.bulletGroup[bulletCode].countPerAttack; i++)
                    {
                        bullets[i] = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("Bullet", bulletCode, weapon.bulletGroup[bulletCode].bulletPosition.position, null).GetComponent<Bullet>();
                    }

                    Vector3[] angle = new Vector3[weapon.bulletGroup[bulletCode].countPerAttack];

                    // Either an even fan across ±accuracy, or independent random angles.
                    if (weapon.isEqualAccuracy)
                    {
                        // Even spread divides the full cone (2 × accuracy) into countPerAttack − 1
                        // steps; e.g. accuracy 10 and 5 bullets gives 5° steps at −10, −5, 0, 5,
                        // 10. With countPerAttack of 1 the single bullet flies straight along the aim.
                        var value = weapon.bulletGroup[bulletCode].countPerAttack > 1 ? weapon.accuracy * 2 / (weapon.bulletGroup[bulletCode].countPerAttack - 1) : 0;
                        for (int i = 0; i < weapon.bulletGroup[bulletCode].countPerAttack; i++)
                        {
                            angle[i] = new Vector3(weaponAngle.parent.eulerAngles.x, weaponAngle.parent.eulerAngles.y, weaponAngle.parent.eulerAngles.z + (weapon.bulletGroup[bulletCode].countPerAttack > 1 ? -(weapon.accuracy) + value * i : 0));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < weapon.bulletGroup[bulletCode].countPerAttack; i++)
                        {
                            // Each bullet gets its own uniform random z offset within ±accuracy
                            // around the aim angle.
                            angle[i] = new Vector3(weaponAngle.parent.eulerAngles.x, weaponAngle.parent.eulerAngles.y, weaponAngle.parent.eulerAngles.z + UnityEngine.Random.Range(-(weapon.accuracy), weapon.accuracy));
                        }
                    }
                    // 현재 플레이어의 데미지를 잔탄에 적용
                    weapon.bulletGroup[bulletCode].playerDamage = player.Damage;

                    for (int i = 0; i < weapon.bulletGroup[bulletCode].countPerAttack; i++)
                    {
                        // Each bullet receives the shared group settings and its own angle.
                        bullets[i].SetLaunchBullet(weapon.bulletGroup[bulletCode], angle[i], bulletCode, true);
                    }

                    if (!isLimitAttack)
                    {
                        // Small shots fired during charging pass isLimitAttack = true, so they do
                        // not raise the weapon's or the equipment's startWeapon events.
                        weapon.startWeapon?.Invoke();
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.startWeapon?.Invoke();
                    }

                    if (weapon.reloadActivation)
                    {
                        // Ammo is deducted only when reloadActivation is set, and the count is
                        // clamped at 0.
                        weapon.bulletCount -= ammoCount;
                        weapon.bulletCount = weapon.bulletCount <= 0 ? 0 : weapon.bulletCount;
                        ammoUI.AmmoRefresh(weapon.bulletCount);
                    }

                    if (isChargingAttack)
                    {
                        // Undoes the charged damage written by the charging coroutines, so later
                        // normal shots use the default damage.
                        weapon.bulletGroup[bulletCode].bulletDamage = weapon.bulletGroup[bulletCode].defaultBulletDamage;
                    }

                    // 오른손 무기X Y값 조절
                    weapon.isRecoil = weapon.bulletGroup[bulletCode].isRecoil;

                    // Restarts the countdown that AttackDecision uses to clear IsAttack after the
                    // last shot.
                    weapon.attackDecisionTimer = weapon.attackDecisionTime;
                    if (!isChargingAttack)
                    {
                        // Reopens the fire-rate gate after attackDelay.
                        Invoke(nameof(SetAttackAble), weapon.attackDelay);
                    }
                }
            }
        }
    }

    void SetAttackAble()
    {
        // Called only through the delayed Invoke in Attack.
        attackAble = true;

    }

    // 공격 시간 설정
    IEnumerator AttackDecision()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        // The countdown waits until IsAttack is set and the gauge is empty, so it does not run
        // while a charge is held.
        AssighCondition(waitUntil, () => weapon.IsAttack && weapon.Gauge <= 0);
        while (true)
        {
            // 오른손 무기사용중
            yield return waitUntil;

            // Counts down from the attackDecisionTime set by the last Attack.
            weapon.attackDecisionTimer -= Time.deltaTime;

            if (weapon.attackDecisionTimer <= 0)
            {
                // IsAttack is cleared once the countdown since the last shot has run out.
                weapon.IsAttack = false;
            }

        }
    }
}
