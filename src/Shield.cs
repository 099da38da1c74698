/*
 * Holds a shield device's configuration and live state for other components to read: prefabs,
 * activation, buff and knockback settings, timers and charge counts. Most exposed values add the
 * equipment manager's shield ability bonus to the local field, and cooldown and hold time are
 * floored at 0.1 seconds. IsShield reference-counts overlapping shield activations: player buff,
 * knockback resistance and invincibility are applied on the first activation and cleared only when
 * the last one ends. DeepCopy transfers a template's values, resets runtime state and sets up or
 * clears the object pools the chosen shield needs.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    #region Device

    [Header("ShieldType")]
    public GameObject shieldPrefab;
    public bool shieldActivation;
    /// <summary>
    /// Number of outstanding disable requests from SetDeviceActivation; shieldActivation stays
    /// false while this is above zero.
    /// </summary>
    [HideInInspector] public  int shieldActivationCount = 0;
    public GameObject shieldProjectile;
    public ShieldType shieldType;
    public bool shieldEnabledCoolTime;

    public System.Action startShield;
    public System.Action endShield;
    public System.Action<float> remainingAmount;
    public System.Action<float> damageShield;

    [Header("PlayerHP Buff")]
    public bool isPlayerInvincibility;
    public bool BuffActivated;
    /// <summary>
    /// Raised once when the first shield goes up and reset to zero when the last active shield
    /// ends.
    /// </summary>
    [HideInInspector] public float damagedBuff;
    public float buffIncrement;
    [Header("KnockBackResistance")]
    public bool knockBackActivated;
    [HideInInspector] public float knockBack;
    public float knockBackIncrement;
    #endregion

    [Header("ShieldHealth")]
    /// <summary> 방어구 사용중일때 체력 향상 비율 활성 </summary>
    public bool deactiveShieldhealth;
    /// <summary> 방어구 사용중일때 체력 향상 비율(플레이어의 체력 x healthRatio) </summary>
    [Range(0, 3)] public float healthRatio;
    /// <summary> 방어구가 데미지를 입는 비율(데미지 x(1 - shieldRatio)) </summary>
    public float shieldRatio;
    /// <summary> 방어구가 입은 데미지 비율로 분하는 갯수 </summary>
    public float divideDamage;
    #region Direct

    [Header("Distance")]
    public ShieldDirect shieldDirect;
    /// <summary>지면에 수직,수평의 거리(0일때 플레이어와 직사각형)</summary>
    [Range(0, 10)] public float shieldDistance;
    /// <summary>마우스를 플레이어가 바라보는 반대 방향 제한O</summary>
    public bool limitOppositeDirection;
    #endregion

    #region CoolTime

    [Header("ShieldTime")]
    /// <summary> 방어구 유지 시간 </summary>
    public float shieldHoldTime;
    /// <summary> 방어구 유지 타이머 </summary>
    [HideInInspector] public float shieldHoldTimer;
    /// <summary> 방어구 쿨 타임 </summary>
    public float cooldownTime;
    /// <summary>
    /// Base cooldown copied from the template's cooldownTime in DeepCopy; after that, cooldownTime
    /// holds only a ratio modifier.
    /// </summary>
    [HideInInspector] public  float defaultShieldCoolTime;
    [HideInInspector] public float cooldownTimer;


    [Header("ShieldCount")]
    public int shieldCount;
    public int maxShieldCount;
    /// <summary>
    /// Number of shields currently raised; the IsShield setter never lets it fall below zero.
    /// </summary>
    [HideInInspector] public int shieldEnabledCount;
    #endregion
    #region Bullet
    [Header("ShieldBullet")]
    /// <summary>방어구 탄환 발사 컨트롤</summary>
    public bool shieldBulletActivation;
    public GameObject shieldBulletPrefab;
    public bool isDirectionRight;
    #endregion 

    #region Scale

    [Header("Scale")]
    public bool scaleX;
    public bool scaleY;
    public float shieldScale;
    #endregion

    public CooldownUI cooldownUI;
    Player player;

    /// <summary>
    /// True only when the local flag is set and the equipment manager's shield ability has a
    /// positive activation value.
    /// </summary>
    public bool ShieldActivation
    {
        get { return shieldActivation && SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.shieldActivation > 0; }
    }

    bool isShield;
    public bool IsShield
    {
        get => isShield;
        set
        {
            // Deactivation decrements the count and clears effects only when it reaches zero, so
            // with two shields up, ending the first leaves the effects in place.
            if (!value)
            {
                shieldEnabledCount--;
                if (shieldEnabledCount <= 0)
                {
                    if (BuffActivated) damagedBuff = 0;
                    if (knockBackActivated) knockBack = 0;
                    if (isPlayerInvincibility) player.IsInvincibility = false;
                    shieldEnabledCount = 0;
                    isShield = false;
                }
            }
            else
            {
                // Effects are applied only on the step up from zero, so a second overlapping
                // activation does not add the buff or knockback increment again.
                if (shieldEnabledCount == 0)
                {
                    if (BuffActivated) damagedBuff += BuffIncrement;
                    if (knockBackActivated) knockBack += KnockBackIncrement;
                    if (isPlayerInvincibility) player.IsInvincibility = true;
                }
                shieldEnabledCount++;
                isShield = true;
            }
        }
    }

    public float BuffIncrement => buffIncrement + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.buffIncrement;
    public float KnockBackIncrement => knockBackIncrement + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.knockBackIncrement;
    #region Sheid
    public float ShieldRatio => shieldRatio + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.shieldRatio;
    public float ShieldDistance => shieldDistance + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.shieldDistance;
    public float ShieldHoldTime
    {
        get
        {
            float shieldHoldTime = this.shieldHoldTime + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.shieldHoldTime;
            return shieldHoldTime > 0.1f ? shieldHoldTime : 0.1f;
        }
    }
    public float CooldownTime
    {
        get
        {
            float toValue = defaultShieldCoolTime;
            // A default of 4 with modifiers totalling 0.25 gives 5 seconds; any result at or below
            // 0.1 becomes 0.1.
            float toCoolDownTime = toValue + (toValue * (this.cooldownTime + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.shieldCoolTime));
            return toCoolDownTime > 0.1f ? toCoolDownTime : 0.1f;
        }
    }
    public int MaxShieldCount { get => maxShieldCount + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.maxShieldCount; }
    public float ShieldScale => shieldScale + SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.shieldScale;
    #endregion



    void Awake()
    {
        cooldownUI = GetComponent<CooldownUI>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    public void DeepCopy(Shield _shield)
    {
        shieldPrefab = _shield.shieldPrefab;
        shieldActivation = _shield.shieldActivation;
        // Runtime counters and timers are reset rather than copied, and the callbacks are cleared
        // so handlers added to the template are not kept.
        shieldActivationCount = 0;

        isShield = false;
        shieldType = _shield.shieldType;
        shieldEnabledCoolTime = _shield.shieldEnabledCoolTime;
        startShield = null;
        endShield = null;
        remainingAmount = null;
        damageShield = null;

        shieldProjectile = _shield.shieldProjectile;
        isPlayerInvincibility = _shield.isPlayerInvincibility;
        BuffActivated = _shield.BuffActivated;
        damagedBuff = 0;
        buffIncrement = _shield.buffIncrement;
        knockBackActivated = _shield.knockBackActivated;
        knockBack = 0;
        knockBackIncrement = _shield.knockBackIncrement;

        deactiveShieldhealth = _shield.deactiveShieldhealth;
        healthRatio = _shield.healthRatio;
        shieldRatio = _shield.shieldRatio;
        divideDamage = _shield.divideDamage;
        shieldDirect = _shield.shieldDirect;
        shieldDistance = _shield.shieldDistance;
        limitOppositeDirection = _shield.limitOppositeDirection;
        shieldHoldTime = _shield.shieldHoldTime;
        shieldHoldTimer = 0;
        cooldownTime = 0;
        // The template's cooldown becomes the base, and the local cooldownTime starts at zero as
        // the ratio modifier used by CooldownTime.
        defaultShieldCoolTime = _shield.cooldownTime;
        cooldownTimer = 0;
        maxShieldCount = _shield.maxShieldCount;
        // Computed after maxShieldCount is copied so the shield starts full, equipment bonuses
        // included.
        shieldCount = MaxShieldCount;
        shieldEnabledCount = 0;
        scaleX = _shield.scaleX;
        scaleY = _shield.scaleY;
        shieldScale = _shield.shieldScale;

        shieldBulletActivation = _shield.shieldBulletActivation;
        shieldBulletPrefab = _shield.shieldBulletPrefab;
        isDirectionRight = _shield.isDirectionRight;


        SingletonBehaviour<ObjectPoolManager>.Instance.SetObjectPool("Shield", shieldPrefab);
        // Pools are registered only for the features this shield uses; otherwise any objects under
        // that pool key are destroyed.
        if (shieldBulletActivation) SingletonBehaviour<ObjectPoolManager>.Instance.SetObjectPool("ShieldBullet", shieldBulletPrefab);
        else SingletonBehaviour<ObjectPoolManager>.Instance.DestroyAllObject("ShieldBullet");
        if (shieldType == ShieldType.MountAddForce) SingletonBehaviour<ObjectPoolManager>.Instance.SetObjectPool("ShieldProjectile", shieldProjectile);
        else SingletonBehaviour<ObjectPoolManager>.Instance.DestroyAllObject("ShieldProjectile");
        Destroy(_shield);
    }

    public void SetDeviceActivation(bool _activeSelf)
    {
        // Disable requests increment the count and enable requests decrement it. The shield is
        // re-enabled only when the count returns to zero or below, and the count is then clamped
        // to zero.
        shieldActivationCount += (_activeSelf) ? -1 : 1;
        if (shieldActivationCount > 0)
        {
            shieldActivation = false;
        }
        else
        {
            shieldActivation = true;
            shieldActivationCount = 0;
        }
    }

    public void ChangeShieldCount(int _count)
    {
        maxShieldCount += _count;
    }

    /// <summary>
    /// Adds seconds rather than a ratio, since ShieldHoldTime simply sums this field with the
    /// equipment bonus.
    /// </summary>
    public void ChangeShieldHoldTime(float _rate)
    {
        shieldHoldTime += _rate;
    }

    public void ChangeShieldRatio(float _rate)
    {
        shieldRatio += _rate;
    }
    public void ChangeShieldScale(float _scale)
    {
        shieldScale += _scale;
    }

    /// <summary>
    /// Adds to the ratio modifier used by CooldownTime, not to the base: 0.1 lengthens a 4 second
    /// base cooldown by 0.4 seconds.
    /// </summary>
    public void ChangeShieldCoolTime(float _time, bool isRatio = true)
    {
        cooldownTime += _time;
    }
    /// <summary>
    /// Adjusts the running timer directly, moving the current cooldown's progress without changing
    /// its length.
    /// </summary>
    public void ChangeShieldCoolTimer(float _timer)
    {
        cooldownTimer += _timer;
    }

}
