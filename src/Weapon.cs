/*
 * Holds the live stats and runtime state of an equipped weapon: bullet groups, attack gating,
 * charge gauge, recoil, spread, barrels, reload, area attack and combat timers. DeepCopy fills it
 * from a template Weapon and a WeaponGrade. It records the ungraded base values, scales stats by
 * grade level, resets the runtime counters, registers object pools and then destroys the template
 * component. The WeaponGrade setter later calls RefreshGrade, which rebuilds the graded values
 * from those recorded bases, so DeepCopy has to run before the grade is changed. Most capitalised
 * getters recompute from EquipmentManager bonuses on each read, while attackDelay and
 * barrelLerpDelay are cached and refreshed by RefreshGrade, DeepCopy and ChangeAttackSpeed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [Header("WeaponGrade")]
    [SerializeField] WeaponGrade weaponGrade;
    public WeaponGrade WeaponGrade
    {
        get
        {
            return weaponGrade;
        }
        set
        {
            // RefreshGrade reads defaultBulletAbility, which only DeepCopy creates. The inventory
            // page update is skipped when EquipmentManager.Instance is a null reference.
            weaponGrade = value;
            RefreshGrade(weaponGrade);

            EquipmentManager.Instance?.GetInventoryEquipmentPage.SetWeaponGrade(weaponGrade.grade);
        }
    }
    [SerializeField] WeaponGradeAbility weaponGradeAbility;

    /// <summary>
    /// Ungraded per-group values captured in DeepCopy. RefreshGrade restarts from them, so changing
    /// the grade several times never compounds the scaling.
    /// </summary>
    public struct DefaultBulletAbility
    {
        public float bulletDamage;
        public float bulletRange;
        public float bulletSpeed;
        public float bulletForcedSpeed;
    }

    private DefaultBulletAbility[] defaultBulletAbility;
    private float defaultAttackSpeedAbility;
    private float defaultMinAccuracyAbility;
    private float defaultMaxAccuracyAbility;

    #region Bullet
    [Header("Bullet")]
    public BulletGroup[] bulletGroup;
    public GameObject bulletHitPrefab;
    public GameObject bulletWallHitPrefab;
    public GameObject bulletThroughHitPrefab;
    public GameObject disasterHitPrefab;
    public GameObject disasterThroughHitPrefab;
    #endregion

    #region Attack
    [Header("Attack")]
    public GameObject lazerObject;
    public bool attackActivation;
    public bool AttackActivation
    {
        get
        {
            // Attacking needs both the local flag, which SetDeviceActivation toggles, and a
            // positive equipment count.
            return attackActivation && EquipmentManager.Instance.Ability.Weapon.attackActivation > 0;
        }
    }
    [HideInInspector]
    public int attackActivationCount;
    public bool isTryAttack;
    private bool isAttack;
    public bool IsAttack
    {
        get
        {
            return isAttack;
        }
        set
        {
            // Setting true fires no callback. Setting false fires both end callbacks and hides the
            // laser every time, even when the weapon was not attacking.
            if (value)
            {
                isAttack = true;
            }
            else
            {
                endWeapon?.Invoke();
                EquipmentManager.Instance.Ability.Weapon.endWeapon?.Invoke();
                if (lazerObject != null && lazerObject.activeSelf) lazerObject.SetActive(false);
                isAttack = false;
            }
        }
    }
    public float attackDecisionTime;
    [HideInInspector]
    public float attackDecisionTimer;
    public float attackSpeed;
    public float AttackSpeed
    {
        get
        {
            // Starts from defaultAttackSpeed, not from the attackSpeed field. That field is an
            // additive runtime bonus: DeepCopy zeroes it and ChangeAttackSpeed accumulates into
            // it. For example, default 2 with base 0.5 gives 3, and 3 with 0.1 + 0.2 gives 3.9.
            float value = defaultAttackSpeed;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_AttackSpeed;
            return value + value * (attackSpeed + EquipmentManager.Instance.Ability.Weapon.attackSpeed);
        }
    }
    [HideInInspector]
    public float defaultAttackSpeed;
    [HideInInspector]
    public float attackDelay;
    public System.Action startWeapon;
    public System.Action endWeapon;
    public System.Action<HitSensor> enemyHit;
    public System.Action<HitSensor, float> enemyDamaged;
    public System.Action<HitSensor, float> enemyKilled;
    #endregion

    #region Chargeing
    [Header("Charing")]
    public GameObject chargingEffect;
    public Vector3 startSize;
    public Vector3 endSize;
    [HideInInspector]
    public Vector3 sizePerGauge;
    public bool isLimitAttack;
    public bool isLimitCancel;
    public bool isLimitBullet;
    public float gauge;
    /// <summary>
    /// Setting the gauge shows the effect's parent when the gauge becomes positive and hides it at
    /// zero or below, then scales the effect. chargingEffect must have a parent transform.
    /// </summary>
    public float Gauge
    {
        get
        {
            return gauge;
        }
        set
        {
            gauge = value;
            if (chargingEffect != null)
            {
                if (!chargingEffect.transform.parent.gameObject.activeSelf && gauge > 0)
                {
                    chargingEffect.transform.localScale = startSize;
                    chargingEffect.transform.parent.gameObject.SetActive(true);
                }
                else if (gauge <= 0)
                {
                    chargingEffect.transform.localScale = startSize;
                    chargingEffect.transform.parent.gameObject.SetActive(false);
                }
                if (gauge < DefaultGauge)
                {
                    // Grows the effect linearly up to DefaultGauge and uses endSize from there on.
                    // For example, startSize (1,1,1), endSize (2,2,2) and defaultGauge 10 give
                    // sizePerGauge 0.1 per axis, so gauge 4 gives 1.4.
                    chargingEffect.transform.localScale = startSize + sizePerGauge * gauge;
                }
                else
                {
                    chargingEffect.transform.localScale = endSize;
                }
            }
        }
    }
    public float defaultGauge;
    public float DefaultGauge
    {
        get
        {
            // DefaultGauge, IncreaseGauge and DecreaseGauge share the compounding used by the
            // bullet getters. For example, 10 with base 0.2 gives 12, and 12 with 0.5 gives 18.
            float value = defaultGauge;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_Gauge;
            return value + value * EquipmentManager.Instance.Ability.Weapon.gauge;
        }
    }
    public float increaseGauge;
    public float IncreaseGauge
    {
        get
        {
            float value = increaseGauge;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_IncreaseGauge;
            return value + value * EquipmentManager.Instance.Ability.Weapon.increaseGauge;
        }
    }
    public float decreaseGauge;
    public float DecreaseGauge
    {
        get
        {
            float value = decreaseGauge;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_DecreaseGauge;
            return value + value * EquipmentManager.Instance.Ability.Weapon.decreaseGauge;
        }
    }
    [HideInInspector]
    public bool isHolding;
    public bool isHoldTime;
    public float holdTime;
    public float delayTime;
    public float fullChargingDamage;
    public float gaugeDamage;
    #endregion

    #region Recoil
    [Header("Recoil")]
    [Tooltip("총기반동(총기가 뒤로 밀려는 힘을 결정)")]
    public float recoilPower;
    public float recoilDelay;
    [HideInInspector]
    public bool isRecoil;
    #endregion

    #region Accuracy
    [Header("Accuracy")]
    public bool isEqualAccuracy;
    [Tooltip("총기 집탄률")]
    public float accuracy;
    [Tooltip("accuracyTime 안에 다시 발사 시 집탄률이 상승")]
    public float accuracyHoldTime;
    [Tooltip("집탄률 최소값으로 되돌아가는 시간")]
    public float accuracyTime;
    [Tooltip("총기 집탄률 증가량")]
    public float accuracyIncrease;
    [Tooltip("총기 집탄률 최소")]
    public float minAccuracy;
    [Tooltip("총기 집탄률 최대")]
    public float maxAccuracy;

    public float AccuracyHoldTime
    {
        get
        {
            // The three timing getters shrink by the stability bonus. There is no clamp, so a
            // bonus of 1 gives zero and a bonus above 1 gives a negative value.
            return accuracyHoldTime - accuracyHoldTime * EquipmentManager.Instance.Ability.Weapon.accuracyStability;
        }
    }
    public float AccuracyTime
    {
        get
        {
            return accuracyTime - accuracyTime * EquipmentManager.Instance.Ability.Weapon.accuracyStability;
        }
    }
    public float AccuracyIncrease
    {
        get
        {
            return accuracyIncrease - accuracyIncrease * EquipmentManager.Instance.Ability.Weapon.accuracyStability;
        }
    }
    public float MinAccuracy
    {
        get
        {
            // Compounds both percentage bonuses, adds the flat bonus and floors at 0. For example,
            // 10 with 0.1 and 0.1 gives 12.1, and a flat -15 then gives -2.9, returned as 0.
            float value = minAccuracy;
            value += value * EquipmentManager.Instance.Ability.Weapon.base_Accuracy;
            value += value * EquipmentManager.Instance.Ability.Weapon.accuracy;
            value += EquipmentManager.Instance.Ability.Weapon.absoluteAccuracy;
            return value > 0 ? value : 0;
        }
    }
    public float MaxAccuracy
    {
        get
        {
            float value = maxAccuracy;
            value += value * EquipmentManager.Instance.Ability.Weapon.base_Accuracy;
            value += value * EquipmentManager.Instance.Ability.Weapon.accuracy;
            value += EquipmentManager.Instance.Ability.Weapon.absoluteAccuracy;
            return value > 0 ? value : 0;
        }
    }
    #endregion

    #region Barrel
    [Header("Barrel")]
    public float delay;
    public List<Barrel> barrelList = new List<Barrel>();
    public float backTime;
    public float frontTime;
    [HideInInspector]
    public int barrelCount;
    [HideInInspector]
    public float barrelLerpDelay;
    #endregion

    #region Reload
    [Header("Reload")]
    public bool reloadActivation;
    public ReloadType reloadType;
    [HideInInspector]
    public bool limitAutoReload;
    public bool effectiveReload;

    //Reload
    public bool isReload;

    //maxBulletCount
    public int bulletCount;
    [HideInInspector]
    public int maxBulletCount;
    public int MaxBulletCount
    {
        get
        {
            // The float result is truncated to an int before clamping to 1..99999. For example, 30
            // with a 0.25 bonus gives 37.5, which becomes 37.
            float value = maxBulletCount;
            return Mathf.Clamp((int)(value + value * EquipmentManager.Instance.Ability.Weapon.maxBulletCount), 1, 99999);
        }
    }

    public float reloadTime;
    public float ReloadTime
    {
        get
        {
            // Starts from defaultReloadTime. Here the reloadTime field is a runtime bonus that
            // DeepCopy zeroes. Each reduction compounds and the result never drops below 0.1. For
            // example, 2 with base 0.25 gives 1.5, then 1.5 with 0.2 + 0.1 gives 1.05.
            float value = defaultReloadTime;
            value -= value * EquipmentManager.Instance.Ability.Weapon.base_ReloadTime;
            value -= value * (EquipmentManager.Instance.Ability.Weapon.reloadTime + this.reloadTime);
            return value > 0.1f ? value : 0.1f;
        }
    }

    public int reloadBulletCount;

    [HideInInspector]
    public float defaultReloadTime;
    [HideInInspector]
    public float reloadTimeInFrame;
    [HideInInspector]
    public float reloadTimeInAnimation;
    #endregion

    #region RangeAttack
    [Header("RangeAttack")]
    public GameObject rangeAttackPrefab;
    [HideInInspector]
    public RangeAttack rangeAttack;
    public float rangeDamage;
    public float RangeDamage
    {
        get
        {
            // RangeDamage and RangeRadius use the same two-step compounding with no flat term.
            float value = rangeDamage;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_RangeDamage;
            return value + value * EquipmentManager.Instance.Ability.Weapon.rangeDamage;
        }
    }
    public float rangeRadius;
    public float RangeRadius
    {
        get
        {
            float value = rangeRadius;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_RangeRadius;
            return value + value * EquipmentManager.Instance.Ability.Weapon.rangeRadius;
        }
    }
    #endregion

    #region CombatTime
    [Header("CombatTime")]
    public bool isCombatMode;
    public bool isCombatWaitTime;

    public float combatTime;
    public float nonCombatTime;
    public float combatWaitTime;

    [HideInInspector]
    public float combatTimer;
    [HideInInspector]
    public float nonCombatTimer;
    [HideInInspector]
    public float combatWaitTimer;

    [HideInInspector]
    public bool updateCombatMode;
    #endregion

    /// <summary>
    /// gradeLevel is how many steps the grade sits above its minimum, so grade 3 with minimum 1
    /// gives 2. Each bullet stat is reset to its base and raised by base × rate × gradeLevel:
    /// damage 100 at rate 0.1 and level 2 becomes 120. bulletForcedSpeed uses the bulletSpeed rate.
    /// </summary>
    private void RefreshGrade(WeaponGrade weaponGrade)
    {
        int gradeLevel = weaponGrade.grade - weaponGrade.minGrade;

        for (int i = 0; i < bulletGroup.Length; i++)
        {
            bulletGroup[i].bulletDamage = defaultBulletAbility[i].bulletDamage;
            bulletGroup[i].bulletRange = defaultBulletAbility[i].bulletRange;
            bulletGroup[i].bulletSpeed = defaultBulletAbility[i].bulletSpeed;
            bulletGroup[i].bulletForcedSpeed = defaultBulletAbility[i].bulletForcedSpeed;

            bulletGroup[i].bulletDamage += defaultBulletAbility[i].bulletDamage * weaponGradeAbility.bulletDamage * gradeLevel;
            bulletGroup[i].bulletRange += defaultBulletAbility[i].bulletRange * weaponGradeAbility.bulletRange * gradeLevel;
            bulletGroup[i].bulletSpeed += defaultBulletAbility[i].bulletSpeed * weaponGradeAbility.bulletSpeed * gradeLevel;
            bulletGroup[i].bulletForcedSpeed += defaultBulletAbility[i].bulletForcedSpeed * weaponGradeAbility.bulletSpeed * gradeLevel;
        }

        defaultAttackSpeed = defaultAttackSpeedAbility;
        defaultAttackSpeed += defaultAttackSpeed * weaponGradeAbility.attackSpeed * gradeLevel;
        float addAttackSpeed = defaultAttackSpeed;
        addAttackSpeed += addAttackSpeed * EquipmentManager.Instance.Ability.Weapon.base_AttackSpeed;
        addAttackSpeed += addAttackSpeed * (attackSpeed + EquipmentManager.Instance.Ability.Weapon.attackSpeed);
        // The cached delay is the reciprocal of the same speed formula as AttackSpeed. For
        // example, speed 4 gives 0.25 s, and with delay 0.1 the barrel lerp time is 0.15 s, never
        // less than 0.1.
        attackDelay = 1 / addAttackSpeed;
        float lerpDelay = attackDelay - delay;
        lerpDelay = lerpDelay <= 0.1f ? 0.1f : lerpDelay;
        barrelLerpDelay = lerpDelay;

        minAccuracy = defaultMinAccuracyAbility;
        maxAccuracy = defaultMaxAccuracyAbility;
        minAccuracy += minAccuracy * weaponGradeAbility.accuracy * gradeLevel;
        minAccuracy = minAccuracy > 0 ? minAccuracy : 0;
        maxAccuracy += maxAccuracy * weaponGradeAbility.accuracy * gradeLevel;
        maxAccuracy = maxAccuracy > 0 ? maxAccuracy : 0;
        // Spread drops back to the graded minimum whenever the grade changes.
        accuracy = minAccuracy;
    }

    /// <summary>
    /// Initialises this weapon from a template component and a grade. It records ungraded bases for
    /// RefreshGrade, applies grade scaling, copies settings, clears runtime state and callbacks,
    /// derives reload timings, registers object pools and destroys the template component.
    /// </summary>
    public void DeepCopy(Weapon _weapon, WeaponGrade _weaponGrade)
    {
        // Captured before the scaling loop below, so these stay the ungraded values that
        // RefreshGrade restarts from.
        defaultBulletAbility = new DefaultBulletAbility[_weapon.bulletGroup.Length];
        for(int i = 0; i < defaultBulletAbility.Length; i++)
        {
            defaultBulletAbility[i].bulletDamage = _weapon.bulletGroup[i].bulletDamage;
            defaultBulletAbility[i].bulletRange = _weapon.bulletGroup[i].bulletRange;
            defaultBulletAbility[i].bulletSpeed = _weapon.bulletGroup[i].bulletSpeed;
            defaultBulletAbility[i].bulletForcedSpeed = _weapon.bulletGroup[i].bulletForcedSpeed;
        }

        defaultAttackSpeedAbility = _weapon.attackSpeed;
        defaultMinAccuracyAbility = _weapon.minAccuracy;
        defaultMaxAccuracyAbility = _weapon.maxAccuracy;
        
        weaponGradeAbility = _weapon.weaponGradeAbility;
        // Assigning the field skips the WeaponGrade setter, so RefreshGrade and the inventory page
        // update do not run here.
        weaponGrade = _weaponGrade;
        int gradeLevel = weaponGrade.grade - weaponGrade.minGrade;

        lazerObject = _weapon.lazerObject;

        // Arrays are reference types, so this shares the template's array, and the grade scaling
        // below writes into that same array.
        bulletGroup = _weapon.bulletGroup;
        for (int i = 0; i < bulletGroup.Length; i++)
        {
            bulletGroup[i].bulletDamage += bulletGroup[i].bulletDamage * weaponGradeAbility.bulletDamage * gradeLevel;
            bulletGroup[i].bulletRange += bulletGroup[i].bulletRange * weaponGradeAbility.bulletRange * gradeLevel;
            bulletGroup[i].bulletSpeed += bulletGroup[i].bulletSpeed * weaponGradeAbility.bulletSpeed * gradeLevel;
            bulletGroup[i].bulletForcedSpeed += bulletGroup[i].bulletForcedSpeed * weaponGradeAbility.bulletSpeed * gradeLevel;
        }

        bulletHitPrefab = _weapon.bulletHitPrefab;
        bulletWallHitPrefab = _weapon.bulletWallHitPrefab;
        bulletThroughHitPrefab = _weapon.bulletThroughHitPrefab;
        disasterHitPrefab = _weapon.disasterHitPrefab;
        disasterThroughHitPrefab = _weapon.disasterThroughHitPrefab;

        attackActivation = _weapon.attackActivation;
        attackActivationCount = 0;
        isTryAttack = false;
        isAttack = false;

        attackDecisionTime = _weapon.attackDecisionTime;
        attackDecisionTimer = 0;

        // The template's attackSpeed becomes the graded base and the local field is zeroed. From
        // here on it only holds bonuses added by ChangeAttackSpeed.
        defaultAttackSpeed = _weapon.attackSpeed;
        defaultAttackSpeed += defaultAttackSpeed * weaponGradeAbility.attackSpeed * gradeLevel;
        attackSpeed = 0;
        float addAttackSpeed = defaultAttackSpeed;
        addAttackSpeed += addAttackSpeed * EquipmentManager.Instance.Ability.Weapon.base_AttackSpeed;
        addAttackSpeed += addAttackSpeed * (attackSpeed + EquipmentManager.Instance.Ability.Weapon.attackSpeed);
        attackDelay = 1 / addAttackSpeed;

        // All callbacks are cleared, so any subscriber must attach after DeepCopy runs.
        startWeapon = null;
        endWeapon = null;
        enemyHit = null;
        enemyDamaged = null;
        enemyKilled = null;

        chargingEffect = _weapon.chargingEffect;
        startSize = _weapon.startSize;
        endSize = _weapon.endSize;
        // Uses the template's raw defaultGauge. A zero value divides by zero and gives infinite or
        // NaN components.
        sizePerGauge = (endSize - startSize) / _weapon.defaultGauge;
        isLimitAttack = _weapon.isLimitAttack;
        isLimitCancel = _weapon.isLimitCancel;
        isLimitBullet = _weapon.isLimitBullet;

        gauge = 0;
        defaultGauge = _weapon.defaultGauge;
        increaseGauge = _weapon.increaseGauge;
        decreaseGauge = _weapon.decreaseGauge;

        isHolding = false;
        isHoldTime = _weapon.isHoldTime;
        holdTime = _weapon.holdTime;
        delayTime = _weapon.delayTime;
        fullChargingDamage = _weapon.fullChargingDamage;
        gaugeDamage = _weapon.gaugeDamage;

        isRecoil = _weapon.isRecoil;
        recoilPower = _weapon.recoilPower;
        recoilDelay = _weapon.recoilDelay;

        isEqualAccuracy = _weapon.isEqualAccuracy;
        // Current spread starts at the graded minimum, and all three values are floored at 0.
        accuracy = _weapon.minAccuracy;
        minAccuracy = _weapon.minAccuracy;
        maxAccuracy = _weapon.maxAccuracy;
        accuracy += accuracy * weaponGradeAbility.accuracy * gradeLevel;
        accuracy = accuracy > 0 ? accuracy : 0;
        minAccuracy += minAccuracy * weaponGradeAbility.accuracy * gradeLevel;
        minAccuracy = minAccuracy > 0 ? minAccuracy : 0;
        maxAccuracy += maxAccuracy * weaponGradeAbility.accuracy * gradeLevel;
        maxAccuracy = maxAccuracy > 0 ? maxAccuracy : 0;
        accuracyIncrease = _weapon.accuracyIncrease;
        accuracyHoldTime = _weapon.accuracyHoldTime;
        accuracyTime = _weapon.accuracyTime;

        delay = _weapon.delay;
        // Copying element by element gives this weapon its own list instead of the template's.
        barrelList.Clear();
        for (int i = 0; i < _weapon.barrelList.Count; i++)
        {
            barrelList.Add(_weapon.barrelList[i]);
        }
        float lerpDelay = attackDelay - delay;
        lerpDelay = lerpDelay <= 0.1f ? 0.1f : lerpDelay;

        barrelCount = 0;
        backTime = _weapon.backTime;
        frontTime = _weapon.frontTime;
        barrelLerpDelay = lerpDelay;

        reloadActivation = _weapon.reloadActivation;
        reloadType = _weapon.reloadType;
        limitAutoReload = false;
        effectiveReload = _weapon.effectiveReload;

        isReload = _weapon.isReload;
        // The template's bulletCount becomes the base capacity, and the magazine starts full at
        // the bonus-adjusted MaxBulletCount.
        maxBulletCount = _weapon.bulletCount;
        bulletCount = MaxBulletCount;
        reloadTime = 0;
        defaultReloadTime = _weapon.reloadTime;
        // Both reload values are computed once from the bonuses in effect now. For example,
        // ReloadTime 2, MaxBulletCount 30 and reloadBulletCount 5 give an animation rate of 0.5
        // and about 0.333 s per reload step.
        reloadTimeInAnimation = 1f / ReloadTime;
        reloadBulletCount = _weapon.reloadBulletCount;
        reloadTimeInFrame = (ReloadTime / MaxBulletCount) * reloadBulletCount;

        rangeAttackPrefab = _weapon.rangeAttackPrefab;
        rangeAttack = _weapon.rangeAttack;
        rangeDamage = _weapon.rangeDamage;
        rangeRadius = _weapon.rangeRadius;

        //CombatTime
        isCombatMode = false;
        isCombatWaitTime = false;

        combatTime = _weapon.combatTime;
        nonCombatTime = _weapon.nonCombatTime;
        combatWaitTime = _weapon.combatWaitTime;

        combatTimer = 0;
        nonCombatTimer = 0;
        combatWaitTimer = 0;

        updateCombatMode = false;

        //CreatePrefab
        GameObject[] bulletPrefab = new GameObject[bulletGroup.Length];
        for (int i = 0; i < bulletGroup.Length; i++)
        {
            bulletPrefab[i] = bulletGroup[i].bulletPrefab;
        }
        ObjectPoolManager.Instance.SetObjectPool("Bullet", bulletPrefab, InstantiateType.None);

        ObjectPoolManager.Instance.SetObjectPool("BulletHit", bulletHitPrefab);
        ObjectPoolManager.Instance.SetObjectPool("BulletWallHit", bulletWallHitPrefab);
        ObjectPoolManager.Instance.SetObjectPool("ThroughHit", bulletThroughHitPrefab);
        ObjectPoolManager.Instance.SetObjectPool("DisasterHit", disasterHitPrefab);
        ObjectPoolManager.Instance.SetObjectPool("DisasterThroughHit", disasterThroughHitPrefab);

        if (bulletGroup[0].explosionPrefab != null)
        {
            ObjectPoolManager.Instance.SetObjectPool("BulletExplosion", bulletGroup[0].explosionPrefab);
        }

        // Destroy removes the template component after the current frame's update, not
        // immediately.
        Destroy(_weapon);
    }

    /// <summary>
    /// Each false call adds a deactivation and each true call removes one. Attacks stay blocked
    /// while any remain. For example, two false calls followed by one true call leave 1 and the
    /// weapon stays off; a second true call re-enables it. The counter is reset to 0 so extra true
    /// calls bank no credit. The isAttack field is written directly, so the end callbacks in
    /// IsAttack do not fire.
    /// </summary>
    public void SetDeviceActivation(bool _activeSelf)
    {
        attackActivationCount += _activeSelf ? -1 : 1;
        if (attackActivationCount > 0)
        {
            attackActivation = false;
            isTryAttack = false;
            isAttack = false;
        }
        else
        {
            attackActivation = true;
            attackActivationCount = 0;
        }
    }

    public void ChangeAmplifyDamage(float _damage)
    {
        for (int i = 0; i < bulletGroup.Length; i++)
        {
            // Adds to every group, so a negative argument removes an earlier amplification.
            bulletGroup[i].amplifyDamage += _damage;
        }
    }

    public void ChangeAttackSpeed(float _attackSpeed)
    {
        // Accumulates into the runtime bonus and recomputes the cached delays with the same
        // formula as RefreshGrade, so attackDelay stays consistent with AttackSpeed.
        attackSpeed += _attackSpeed;
        float value = defaultAttackSpeed;
        value = value + value * EquipmentManager.Instance.Ability.Weapon.base_AttackSpeed;
        float newAttackSpeed = value + value * (attackSpeed + EquipmentManager.Instance.Ability.Weapon.attackSpeed);
        attackDelay = 1 / newAttackSpeed;
        float lerpDelay = attackDelay - delay;
        lerpDelay = lerpDelay <= 0.1f ? 0.1f : lerpDelay;
        barrelLerpDelay = lerpDelay;
    }

    public void ChangeRangeAttackPower(float _attackPower)
    {

    }
}
