/*
 * Holds the player's combat stats and applies hits, healing, barrier, knockback, death and
 * hit-slow to the player object. Most stat getters combine the player's base and multiplier fields
 * with bonuses read from EquipmentManager on every access, so equipment changes take effect
 * without recalculation here. HitDetection drives the main damage path: it scales incoming damage,
 * drains the barrier first, then applies resistance and defense, and finally writes through the
 * Health setter, which clamps, toggles the low-health screen effect and refreshes the health bar.
 * Awake applies saved upgrades, and Start wires the UI and starts the slow coroutine, so setters
 * that refresh the bars rely on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Cinemachine;

/// <summary>
/// 플레이어 클래스
/// </summary>
public class Player : MonoBehaviour, IHitSensor
{
    //Death
    [Header("Death")]
    [SerializeField] SpriteRenderer playerSprite;
    [SerializeField] SpriteRenderer deathFadeSprite;
    [SerializeField] GameObject deathEffect;

    //Animator
    [Header("Animator")]
    [SerializeField] RuntimeAnimatorController[] animators;

    //Shake
    [Header("Cinemachine")]
    [SerializeField] CinemachineImpulseSource impulseSource;
    /// <summary>
    /// Force passed to the impulse source when a heavy hit triggers HitCriticalEffect.
    /// </summary>
    [SerializeField] float impulsePower;

    //Volume
    [SerializeField] VolumeEffectController volumeEffectController;

    [Header("Canvas")]
    public Transform playerParent;
    [SerializeField] public CinemachineFollowZoom cinemachineFollowZoom;
    [HideInInspector] public CinemachineVirtualCamera cinemachineVirtualCamera;

    //Money
    [Header("Money")]
    [SerializeField] int gold;
    /// <summary>
    /// Every write goes through moneyUI.InputMoney, so the display stays in step; Awake writes the
    /// backing field directly because moneyUI is only fetched in Start.
    /// </summary>
    public int Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            moneyUI.InputMoney(gold);
        }
    }

    //Damage
    [Header("Damage")]
    public float damage;
    public float amplifyDamage;
    /// <summary>
    /// Base damage times its multiplier, e.g. 10 with amplifyDamage 1.1 gives 11.
    /// </summary>
    public float Damage
    {
        get { return damage * amplifyDamage; }
    }

    //HP
    [Header("Health Point")]
    public int invincibilityCount;
    [SerializeField] float health;
    public float defaultHealth;
    public float amplifyHealth;
    [HideInInspector] public float plusHP;
    /// <summary>
    /// A counter rather than a flag, so overlapping sources can each grant invincibility; each set
    /// to true must be paired with a set to false, and the player stays invincible while any grant
    /// remains.
    /// </summary>
    public bool IsInvincibility
    {
        get { return invincibilityCount > 0; }
        set
        {
            if (value) invincibilityCount++;
            else invincibilityCount--;
        }
    }
    /// <summary>
    /// Raw write that skips the clamping, healing-rate bonus and low-health effect of Health, and
    /// only refreshes the bars.
    /// </summary>
    public float NonEffectiveHealth
    {
        get { return health; }
        set 
        { 
            health = value;
            healthBar.HealthRefresh(health, MaxHealth, Barrier);
            healthBar.ShieldRefresh(health, MaxHealth, Barrier);
        }
    }
    /// <summary>
    /// The setter works on the difference from current health: a positive difference is a heal and
    /// gets the armor healing-rate bonus, while a negative one is applied unchanged.
    /// </summary>
    public float Health
    {
        get { return health; }
        set 
        {
            float amount = value - health;
            if (amount > 0)
            {
                // The clamp floors the rate at -1, so a heal can shrink to zero but never turn
                // into damage; e.g. a heal of 10 with rate 0.5 becomes 15.
                amount += amount * Mathf.Clamp(EquipmentManager.Instance.Ability.Armor.healingRate, -1, EquipmentManager.Instance.Ability.Armor.healingRate);
            }
            health += amount;

            // 최대값 고정 설정
            if (health > MaxHealth) {
                // Keeps health within 0..MaxHealth whatever value the caller passes.
                health = MaxHealth;
            }
            else if (health <= 0) {
                health = 0;
            }
            // The low-blood screen effect starts at or below a quarter of max, e.g. 25 of 100, and
            // ends once health rises above it.
            if (health <= MaxHealth * 0.25f)
            {
                volumeEffectController.StartVolumeEffect(VolumeEffect.LowBlood, 1);
            }
            else
            {
                volumeEffectController.EndVolumeEffect(VolumeEffect.LowBlood);
            }

            // HealthUI 갱신
            healthBar.HealthRefresh(health, MaxHealth, Barrier);
            healthBar.ShieldRefresh(health, MaxHealth, Barrier);
        }
    }
    /// <summary>
    /// Computed on each read: defaultHealth 100, amplifyHealth 1.2, plusHP 10 and armor plusHP 0
    /// give 130.
    /// </summary>
    public float MaxHealth
    {
        get 
        {
            float result = defaultHealth * amplifyHealth;
            result += plusHP + EquipmentManager.Instance.Ability.Armor.plusHP;
            // An absolute HP value from the armor replaces the whole sum, discarding the
            // multiplier and bonuses.
            if (EquipmentManager.Instance.Ability.Armor.isAbsoluteHP)
            {
                result = EquipmentManager.Instance.Ability.Armor.absoluteHP;
            }
            // The result is held in 1..99999, so max health never reaches zero even with negative
            // bonuses.
            return Mathf.Clamp(result, 1, 99999);
        }
    }

    //Barrier
    [SerializeField] float barrier;
    public float maxBarrier;
    /// <summary>
    /// The setter clamps to 0..maxBarrier and refreshes both bars; HitDetection reads and writes
    /// the barrier through it.
    /// </summary>
    public float Barrier
    {
        get { return barrier; }
        set
        {
            barrier = value;

            // 최대값 고정 설정
            if (barrier > maxBarrier) {
                barrier = maxBarrier;
            }
            else if (barrier < 0) {
                barrier = 0;
            }

            // HealthUI/BarrierUI 갱신
            healthBar.HealthRefresh(health, MaxHealth, Barrier);
            healthBar.ShieldRefresh(health, MaxHealth, Barrier);
        }
    }

    //Resistance
    public float resistance;
    public float amplifyResistance;
    /// <summary>
    /// Two compounding armor steps: resistance 0.2 with multiplier 1.1 is 0.22; base_Resistance 0.5
    /// raises it to 0.33; a combined armor and device resistance of 0.1 raises it to 0.363, which
    /// HitDetection uses as the fraction of damage removed.
    /// </summary>
    public float Resistance
    {
        get 
        {
            float resistant = resistance * amplifyResistance;
            float result = resistant + (resistant * EquipmentManager.Instance.Ability.Armor.base_Resistance);

            return result + (result * (EquipmentManager.Instance.Ability.Armor.resistance + EquipmentManager.Instance.ArmorDevice.resistance));
        }
    }

    //Defense
    public float defense;
    /// <summary>
    /// Flat amount subtracted from each hit after resistance, summing the player, ability armor and
    /// armor device values.
    /// </summary>
    public float Defense
    {
        get { return defense + EquipmentManager.Instance.Ability.Armor.defense + EquipmentManager.Instance.ArmorDevice.defense; }
    }

    //Damaged
    [HideInInspector] public float fixedDamage;
    [HideInInspector] public float calculatedDamage;
    [HideInInspector] public Action<float> damagedAction;
    /// <summary>
    /// Fraction by which HitDetection cuts damage in its final step, summed across three equipment
    /// sources.
    /// </summary>
    public float DamagedBuff
    {
        get { return EquipmentManager.Instance.ArmorDevice.damagedBuff + EquipmentManager.Instance.ShieldDevice.damagedBuff + EquipmentManager.Instance.Ability.Armor.damagedBuff; }
    }
    /// <summary>
    /// Fraction added to raw incoming damage before the barrier; 0.2 turns a hit of 10 into 12.
    /// </summary>
    public float DamagedDebuff
    {
        get { return EquipmentManager.Instance.ArmorDevice.damagedDebuff + EquipmentManager.Instance.Ability.Armor.damagedDebuff; }
    }

    //Death
    [HideInInspector] public Action deathAction;

    //KnockBackPower
    [Header("Knockback")]
    public float knockBackPower;
    /// <summary>
    /// The getter adds the shield device's knockback bonus; the setter writes only the base field.
    /// </summary>
    public float KnockBackPower
    {
        get { return knockBackPower + EquipmentManager.Instance.ShieldDevice.knockBack; }
        set { knockBackPower = value; }
    }

    //KnockBackResistance
    public float knockBackResistance;
    /// <summary>
    /// KnockBack uses 1 minus this value, so values of 1 or more cancel knockback entirely.
    /// </summary>
    public float KnockBackResistance
    {
        get { return knockBackResistance + EquipmentManager.Instance.Ability.Armor.knockBack; }
        set { knockBackResistance = value; }
    }

    //MoveSpeed
    [Header("MoveSpeed")]
    public float moveSpeed;
    public float amplifyMoveSpeed;
    /// <summary>
    /// Base move speed times its multiplier.
    /// </summary>
    public float MoveSpeed
    {
        get { return moveSpeed * amplifyMoveSpeed; }
    }

    //Fall Speed
    public float limitFallVelocity;

    //UpwardCount
    [Header("UpwardCount")]
    public int upwardCount;

    //IsDeath
    bool isDeath;
    /// <summary>
    /// Read-only; it is set to true only inside Death, after which hits are ignored.
    /// </summary>
    public bool IsDeath
    {
        get { return isDeath; }
    }


    //Audio
    [Header("Audio Controller")]
    [SerializeField] AudioController attackAudio;
    [SerializeField] AudioController barrierAttackAudio;
    [SerializeField] AudioController specialHitAudio;


    //Player Rig
    Transform playerImg;
    Rigidbody2D playerRig;
    CapsuleCollider2D playerCollider;
    CheckLayer checkLayer;

    // Status Bar
    [HideInInspector] public HealthBarUI healthBar;
    MoneyUI moneyUI;

    //Critical Slow
    bool isCriticalSlow;
    /// <summary>
    /// Seconds left in the current hit-slow; each heavy hit resets it to 0.5, and CriticalSlow
    /// counts it down.
    /// </summary>
    float criticalSlowTimer;

    /// <summary>
    /// GetComponent
    /// </summary>
    private void Awake()
    {
        // Caches components on this object; the sprite transform is taken as the first child, so
        // the hierarchy must keep it at index 0.
        playerCollider = GetComponent<CapsuleCollider2D>();
        playerRig = GetComponent<Rigidbody2D>();
        playerImg = transform.GetChild(0);
        checkLayer = GetComponent<CheckLayer>();

        // Saved upgrades are applied in Awake, so the multipliers are set before this object's own
        // Start runs.
        SetPlayerStatus();
        AudioManager.Instance.EnableCombatSFXVolume(true);
    }

    /// <summary>
    /// return 값이 없는 초기회
    /// </summary>
    private void Start()
    {
        // healthBar and moneyUI are only available from this point, and the Health, Barrier and
        // Gold setters dereference them.
        healthBar = UIManager.Instance.hpAndAmmo.GetChild(0).GetComponent<HealthBarUI>();
        moneyUI = UIManager.Instance.moneyUI;
        InputManager.Instance.ResetPlayerKey();

        // The coroutine lasts for the object's lifetime and idles until a heavy hit sets
        // isCriticalSlow.
        StartCoroutine(CriticalSlow());

        healthBar.HealthRefresh(Health, MaxHealth, Barrier);
        healthBar.ShieldRefresh(Health, MaxHealth, Barrier);
    }

    private void OnDestroy()
    {
        // Clears every damagedAction subscriber when the player is destroyed.
        damagedAction = null;
    }

    #region 플레이어 상태 설정

    /// <summary>
    /// SetPlayerStatus : 저장된 XML File을 불러와 업그레이드 내용 적용
    /// </summary>
    void SetPlayerStatus()
    {
        // Each unlocked upgrade adds 0.1 to its multiplier, e.g. amplifyDamage 1.0 becomes 1.1.
        if (GameManager.Instance.LoadStatusXMLFile(UnlockStatus.Damage))
        {
            amplifyDamage += 0.1f;
        }

        if (GameManager.Instance.LoadStatusXMLFile(UnlockStatus.Movement))
        {
            amplifyMoveSpeed += 0.1f;
        }

        if (GameManager.Instance.LoadStatusXMLFile(UnlockStatus.Resistance))
        {
            amplifyResistance += 0.1f;
        }

        // Written to the field rather than Gold, since moneyUI is still null during Awake.
        gold = GameManager.Instance.LoadStartSettingXMLFile(StartSetting.Money);
    }

    #endregion
    
    #region HP/실드/저항력/방어력/넉백 감소율 설정

    //플레이어 체력을 직접 설정
    public void SetPlayerHealth(float _health)
    {
        // Sets health directly, with no clamp, heal bonus or death check.
        health = _health;
        healthBar.HealthRefresh(health, MaxHealth, Barrier);
        healthBar.ShieldRefresh(health, MaxHealth, Barrier);
    }

    //애니메이터의 RuntimeAnimator를 변경
    public void SetRuntimeAnimator(int _index)
    {
        // Indices past the end of animators are ignored.
        if (_index >= animators.Length) return;

        Animator animator = playerImg.GetComponent<Animator>();

        animator.runtimeAnimatorController = animators[_index];
    }

    #endregion

    #region 피격 처리

    /// <summary>
    /// HitDetection : 플레이어가 공격을 맞았을 때 호출
    /// </summary>
    /// <param name="_damage">공격 대미지</param>
    /// <param name="_penetrate">저항력 또는 보호막 관통의 백분율(1이 100%)</param>
    /// <param name="isSound">소리 종류</param>
    /// <returns>최종 대미지</returns>
    public float HitDetection(float _damage, float _penetrate = 0, bool isSound = true)
    {
        // An invincible or dead player takes no damage, plays no sound and fires no damagedAction.
        if (IsInvincibility || isDeath) return 0;

        // Example used below: a hit of 10 with DamagedDebuff 0.2 gives 12.
        fixedDamage = _damage + _damage * DamagedDebuff;                            // 들어온 대미지 * 대미지 증감율
        fixedDamage = fixedDamage > 0.1f ? fixedDamage : 0.1f;                      // 최종 대미지가 0 이하면 0.1로 고정

        // The heavy-hit effect triggers when fixed damage exceeds 20 percent of max health, e.g.
        // above 20 of 100, and never when max health is 5 or less.
        if (MaxHealth > 5 && fixedDamage > MaxHealth * 0.2f) HitCriticalEffect();   //일정 데미지 이상시 슬로모 및 화면 흔들림 효과

        float calculatingDamage = fixedDamage;                                      // 계산용 대미지 변수

        //실드 보유시 실드 체력 깎기
        if (Barrier > 0)
        {
            if (isSound) barrierAttackAudio.PlayAudio(false);                       // 실드 타격음 : true
            else specialHitAudio.PlayAudio(false);                                  // 실드 타격음 : false

            //최종 대미지가 실드를 크거나 같을 경우
            if (Barrier <= calculatingDamage)
            {
                // Example: a barrier of 5 against 12 leaves 7 for health and empties the barrier;
                // a barrier of 15 would instead drop to 3 and absorb the whole hit.
                calculatingDamage -= Barrier;
                Barrier = 0;
            }
            //최종 대미지가 실드보다 작을 경우
            else
            {
                Barrier -= calculatingDamage;
                calculatingDamage = 0;
            }
        }
        //실드가 없을 경우 플레이어 타격음 재생
        else
        {
            if (isSound) attackAudio.PlayAudio(false);                              // 일반 타격음 : true
            else specialHitAudio.PlayAudio(false);                                  // 일반 타격음 : false
        }

        //아직 최종 대미지가 0보다 크다면
        if (calculatingDamage > 0)
        {
            //저항력 해금되어 있다면
            if (EquipmentManager.Instance.Ability.Armor.resistanceActivate > 0)
            {
                //대미지를 저항력만큼 퍼센트로 깎고
                calculatingDamage *= (1 - Resistance * (1 - _penetrate));
            }

            //최종 대미지 = 대미지 - 방어력 - (대미지상승률 + 대미지하락률)
            calculatingDamage -= Defense * (1 - _penetrate);
            // Continuing the example with resistance 0.3, no penetration, defense 1 and
            // DamagedBuff 0.1: 7 becomes 4.9, then 3.9, then 3.51. A _penetrate of 1 skips both
            // resistance and defense.
            calculatingDamage -= calculatingDamage * DamagedBuff;

            // A hit that reaches this branch always costs at least 0.1 health, even when defense
            // exceeds it.
            calculatedDamage = calculatingDamage > 0 ? calculatingDamage : 0.1f;    // 최종 대미지가 0 이하면 0.1로 고정
            Health -= calculatedDamage;                                             // 체력 감소

            damagedAction?.Invoke(calculatedDamage);                                // 데미지 발생시, 호출되는 함수들 실행
        }
        else
        {
            /*************************************************************************************************
             * 함수 추가시 굳이 "if (calculatingDamage > 0)" 내부로 추가할 필요 없음. Action을 실행시키면 됨..
            *************************************************************************************************/
            calculatedDamage = 0;
            // Fully absorbed hits still notify subscribers, passing the pre-barrier damage instead
            // of the health loss.
            damagedAction?.Invoke(fixedDamage);                                     // 데미지 발생시, 호출되는 함수들 실행
        }

        // 캐릭터 사망시 처리
        if (Health <= 0)
        {
            // Death returns at once if the player is already dead, so this check needs no extra
            // guard.
            Death();
        }

        // Returns calculatedDamage, the damage this hit dealt to health (0 when fully absorbed).
        return calculatedDamage;
    }
    #endregion
    
    #region  넉백 처리

    //특정 Transform 위치에서 넉백 발생
    public void KnockBack(Transform _target, float _power)
    {
        // 최종 넉백량
        float power = (_power + EquipmentManager.Instance.ShieldDevice.knockBack) * (1 - KnockBackResistance > 0 ? 1 - KnockBackResistance : 0);

        // Pushes away from _target; the shield device's knockback bonus is added before the
        // resistance factor, e.g. power 5 plus 1 with resistance 0.25 gives 4.5.
        Vector2 dir = (transform.position - _target.transform.position).normalized * power; //Mob에서 캐릭터의 방향벡터 구하기

        // Per-axis caps are the larger of the impulse component and the current speed, both taken
        // before AddForce.
        float horizontal = Mathf.Abs(dir.x) > Mathf.Abs(playerRig.velocity.x) ? Mathf.Abs(dir.x) : Mathf.Abs(playerRig.velocity.x);
        float vertical = Mathf.Abs(dir.y) > Mathf.Abs(playerRig.velocity.y) ? Mathf.Abs(dir.y) : Mathf.Abs(playerRig.velocity.y);

        playerRig.AddForce(dir, ForceMode2D.Impulse);
        // After the impulse, any axis now faster than its cap is cut back to the cap with its sign
        // kept; e.g. an impulse x of 6 on a velocity of 2 caps x at 6 however light the body is.
        if (Mathf.Abs(playerRig.velocity.x) > horizontal)
        {
            horizontal = playerRig.velocity.x > 0 ? horizontal : -1 * horizontal;
            playerRig.velocity = new Vector2(horizontal, playerRig.velocity.y);
        }
        if (Mathf.Abs(playerRig.velocity.y) > vertical)
        {
            vertical = playerRig.velocity.y > 0 ? vertical : -1 * vertical;
            playerRig.velocity = new Vector2(playerRig.velocity.x, vertical);
        }
    }

    //특정 방향에 넉백 발생
    public void KnockBack(Vector3 _dir, float _power)
    {
        // 최종 넉백량
        float power = (_power + EquipmentManager.Instance.ShieldDevice.knockBack) * (1 - KnockBackResistance > 0 ? 1 - KnockBackResistance : 0);

        // Works like the Transform overload but with a caller-supplied direction; its length
        // scales the force, so a normalized vector gives exactly the computed power.
        _dir *= power; // 최종 넉백량만큼 방향벡터 곱하기

        float horizontal = Mathf.Abs(_dir.x) > Mathf.Abs(playerRig.velocity.x) ? Mathf.Abs(_dir.x) : Mathf.Abs(playerRig.velocity.x);
        float vertical = Mathf.Abs(_dir.y) > Mathf.Abs(playerRig.velocity.y) ? Mathf.Abs(_dir.y) : Mathf.Abs(playerRig.velocity.y);

        playerRig.AddForce(_dir, ForceMode2D.Impulse);
        if (Mathf.Abs(playerRig.velocity.x) > horizontal)
        {
            horizontal = playerRig.velocity.x > 0 ? horizontal : -1 * horizontal;
            playerRig.velocity = new Vector2(horizontal, playerRig.velocity.y);
        }
        if (Mathf.Abs(playerRig.velocity.y) > vertical)
        {
            vertical = playerRig.velocity.y > 0 ? vertical : -1 * vertical;
            playerRig.velocity = new Vector2(playerRig.velocity.x, vertical);
        }
    }

    //특정 방향에 넉백 발생
    //_isResistance가 true인 경우 넉백 저항력 적용
    public void KnockBack(Vector3 _dir, float _power, bool _isResistance = true)
    {
        // 최종 넉백량
        if (_isResistance)
            _power *= (1 - KnockBackResistance > 0 ? 1 - KnockBackResistance : 0);

        // Unlike the two-argument overloads, this one adds no shield device bonus and can skip
        // resistance; a call with two arguments binds to the previous overload, not this one.
        _dir *= _power; // 최종 넉백량만큼 방향벡터 곱하기

        float horizontal = Mathf.Abs(_dir.x) > Mathf.Abs(playerRig.velocity.x) ? Mathf.Abs(_dir.x) : Mathf.Abs(playerRig.velocity.x);
        float vertical = Mathf.Abs(_dir.y) > Mathf.Abs(playerRig.velocity.y) ? Mathf.Abs(_dir.y) : Mathf.Abs(playerRig.velocity.y);

        playerRig.AddForce(_dir, ForceMode2D.Impulse);
        if (Mathf.Abs(playerRig.velocity.x) > horizontal)
        {
            horizontal = playerRig.velocity.x > 0 ? horizontal : -1 * horizontal;
            playerRig.velocity = new Vector2(horizontal, playerRig.velocity.y);
        }
        if (Mathf.Abs(playerRig.velocity.y) > vertical)
        {
            vertical = playerRig.velocity.y > 0 ? vertical : -1 * vertical;
            playerRig.velocity = new Vector2(playerRig.velocity.x, vertical);
        }
    }

    #endregion

    #region 죽었을 시 처리

    /// <summary>
    /// 플레이어가 죽었을 경우 호출
    /// </summary>
    public void Death()
    {
        // Repeat calls after death do nothing.
        if (isDeath) return;

        //체력 - 보호막 초기값으로 설정
        Health = 0;
        // Setting Health to 0 through the setter also switches on the low-blood effect.
        Barrier = 0;
        healthBar.HealthRefresh(Health, MaxHealth, Barrier);
        healthBar.ShieldRefresh(Health, MaxHealth, Barrier);
        
        // Subscribers run after health is zeroed; if any of them raises Health above zero, the
        // check below cancels the death, though the death effect object has still been spawned.
        deathAction?.Invoke();
        ObjectPoolManager.Instance.GetObject("DeathEffect", 0, transform.position, transform);

        if (Health > 0) return;
        isDeath = true;

        //죽음 처리 직전 죽음 카운트 증가
        GameManager.Instance.SaveCountXMLFile(Count.DeathCount, GameManager.Instance.LoadCountXMLFile(Count.DeathCount) + 1);

        // 키입력 불가능하도록 설정
        InputManager.Instance.DisablePlayerKey();

        // Turns off the HitSensor's hit and knockback flags on this object.
        HitSensor hitSensor = GetComponent<HitSensor>();
        hitSensor.isHit = false;
        hitSensor.isKnockBack = false;

        // 상태창, 인벤토리 비활성화
        UIManager.Instance.hpAndAmmo.gameObject.SetActive(false);
        UIManager.Instance.inventory.gameObject.SetActive(false);

        // 사망 애니메이션 실행
        GetComponent<AnimatorController>().StartDeathAnimation();
        // Hides the gun through the weapon device's first child.
        EquipmentManager.Instance.WeaponDevice.transform.GetChild(0).GetComponent<WeaponRotation>().DisableGun(1);

        // 죽음 연출값 설정
        DeathFadeIn(2);
    }

    // 사망 연출
    private void DeathFadeIn(float _time)
    {
        // 스프라이트 상단 출력
        playerSprite.sortingLayerID = SortingLayer.NameToID("FrontGroundLightingObj");
        // Moves the player sprite to the named front lighting layer at order 100 for the death
        // sequence.
        playerSprite.sortingOrder = 100;

        // 기존 전투중 BGM OFF, 다음 BGM ON
        AudioManager.Instance.EnableCombatSFXVolume(false);
        AudioManager.Instance.FadeInSecondBGM(0.5f);

        // 사망 UI 활성화
        UIManager.Instance.dieImage.GetComponent<DyingAnimation>().AnimStart();
    }

    #endregion


    #region 방향 전환 처리

    /// <summary>
    /// SetDirection : 캐릭터가 _dir 방향을 바라보도록 설정합니다.
    /// </summary>
    /// <param name="_dir"></param>
    public void SetDirection(int _dir)
    {
        // Expects _dir of 1 or -1; the absolute value keeps the sprite's size, and only the sign
        // of x flips.
        playerImg.localScale = new Vector3(Mathf.Abs(playerImg.localScale.x) * _dir, playerImg.localScale.y, playerImg.localScale.z);
    }

    /// <summary>
    /// GetDirection : 캐릭터의 방향을 반환합니다.
    /// </summary>
    public int GetDirection()
    {
        // A zero x scale counts as facing right.
        return playerImg.localScale.x < 0 ? -1 : 1;
    }

    #endregion

    #region 플레이어 콜라이더 조정

    /// <summary>
    /// SetCollisionRange : 캐릭터의 Collider2D 조정
    /// </summary>
    /// <param name="_collisionRange"></param>
    public void SetCollisionRange(CollisionRange _collisionRange)
    {
        // Stand and Sit differ only in collider offset and height, while the sprite position is
        // the same for both; Run leaves the collider as it is.
        switch (_collisionRange)
        {
            case CollisionRange.Stand:
                playerImg.transform.localPosition = new Vector3(playerImg.localPosition.x, -0.433f, 0);
                playerCollider.offset = new Vector2(playerCollider.offset.x, -0.02f);
                playerCollider.size = new Vector2(playerCollider.size.x, 0.8f);
                break;
            case CollisionRange.Sit:
                playerImg.transform.localPosition = new Vector3(playerImg.localPosition.x, -0.433f, 0);
                playerCollider.offset = new Vector2(playerCollider.offset.x, -0.1f);
                playerCollider.size = new Vector2(playerCollider.size.x, 0.65f);
                break;
            case CollisionRange.Run:
                break;
        }
    }

    #endregion

    #region 속도 제한

    /// <summary>
    /// 캐릭터의 최대 속도 제한
    /// </summary>
    /// <param name="_isSit">앉은 상태면 true</param>
    public Vector2 SetVelocityLimit(bool _isVerticalZero = true, bool _isSit = false)
    {
        // Returns a clamped copy of the current velocity without assigning it; the caller must
        // write it back.
        if (!_isSit)
        {
            if(_isVerticalZero)
            {
                // With _isVerticalZero, the vertical component is dropped to 0.
                return new Vector2(
                Mathf.Clamp(playerRig.velocity.x
                , (EquipmentManager.Instance.MoveDevice.MaxSpeed * -1)
                , EquipmentManager.Instance.MoveDevice.MaxSpeed), 0);
            }
            else
            {
                // Vertical speed is limited to limitFallVelocity downward but five times that
                // upward, e.g. 10 gives -10..50.
                return new Vector2(
                Mathf.Clamp(playerRig.velocity.x
                , (EquipmentManager.Instance.MoveDevice.MaxSpeed * -1)
                , EquipmentManager.Instance.MoveDevice.MaxSpeed)
                , Mathf.Clamp(playerRig.velocity.y
                , limitFallVelocity * -1
                , limitFallVelocity * 5));
            }
        }
        else
        {
            if (_isVerticalZero)
            {
                // Crouching scales the horizontal limit by SitMultiplier, e.g. MaxSpeed 8 with 0.5
                // allows -4..4.
                return new Vector2(
                Mathf.Clamp(playerRig.velocity.x
                , (EquipmentManager.Instance.MoveDevice.MaxSpeed * EquipmentManager.Instance.MoveDevice.SitMultiplier * -1)
                , EquipmentManager.Instance.MoveDevice.MaxSpeed * EquipmentManager.Instance.MoveDevice.SitMultiplier), 0);
            }
            else
            {
                return new Vector2(
                Mathf.Clamp(playerRig.velocity.x
                , (EquipmentManager.Instance.MoveDevice.MaxSpeed * EquipmentManager.Instance.MoveDevice.SitMultiplier * -1)
                , EquipmentManager.Instance.MoveDevice.MaxSpeed * EquipmentManager.Instance.MoveDevice.SitMultiplier)
                , Mathf.Clamp(playerRig.velocity.y
                , limitFallVelocity * -1
                , limitFallVelocity * 5));
            }
        }
    }

    #endregion

    #region 타격시 슬로우 및 쉐이킹 효과

    //쉐이킹 효과 활성화
    void HitCriticalEffect()
    {
        // Shakes the camera and arms the slow; a second heavy hit while slowed only resets the
        // timer, so the speed penalty is not stacked.
        impulseSource.GenerateImpulseWithForce(impulsePower);
        isCriticalSlow = true;
        criticalSlowTimer = 0.5f;
    }

    //슬로우 시간 지속 체크
    IEnumerator CriticalSlow()
    {
        // isCriticalSlow가 True가 될 때까지 대기
        CustomWaitUntil customWaitUntil = new CustomWaitUntil();
        // Builds the wait once and reuses it on each loop, resuming whenever isCriticalSlow is
        // true.
        CustomWaitUntil.AssighCondition(customWaitUntil, () => { return isCriticalSlow; });
        while (true)
        {
            yield return customWaitUntil;

            // 느려지게 관련 스탯 설정
            EquipmentManager.Instance.Ability.Move.SetMoveSpeed(-0.25f, false);
            // Both speed and max speed drop by 0.25 during the slow, and the matching +0.25 below
            // restores them.
            EquipmentManager.Instance.Ability.Move.SetMaxSpeed(-0.25f, false);

            // criticalSlowTimer가 0이 될 때까지 대기
            while (criticalSlowTimer > 0)
            {
                // Counts down in scaled time, so the slow's length follows Time.timeScale.
                criticalSlowTimer -= Time.deltaTime;
                yield return null;
            }

            // 원상 복귀
            EquipmentManager.Instance.Ability.Move.SetMoveSpeed(0.25f, false);
            EquipmentManager.Instance.Ability.Move.SetMaxSpeed(0.25f, false);

            // Clears the flag only after restoring the speeds, then yields a frame before waiting
            // again.
            isCriticalSlow = false;
            yield return null;
        }
    }

    #endregion
}
