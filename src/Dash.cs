/*
 * Holds a dash device's settings and live state: charge count, cooldown timer, enable flag and
 * start/end callbacks. TypeOfDash spends the charges and CooldownTime refills them. Effective
 * power, maximum charges and cooldown combine the local fields with the equipment manager's dash
 * ability bonuses. DeepCopy makes a template's inspector values the defaults here, zeroes the
 * modifier fields, registers the wave effect pool and destroys the template.
 */
using UnityEngine;
using DG.Tweening;

public class Dash : MonoBehaviour
{
    #region Device
    public  bool dashActivation = true;
    public  bool DashActivation
    {
        get { return (dashActivation && SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.dashActivation > 0) ; }
    }


    public bool dashOnlyGround;
    [HideInInspector] public int dashActivationCount;
    /// <summary>
    /// Counts disable requests: each false call adds one and each true call removes one, so the
    /// dash stays off until every disable is matched. The count is clamped at zero, and disabling
    /// also stops the player's velocity.
    /// </summary>
    public void SetDeviceActivation(bool _activeSelf)
    {
        dashActivationCount += _activeSelf ? -1 : 1;
        if (dashActivationCount > 0)
        {
            dashActivation = false;
            playerRig.velocity = Vector2.zero;
        }
        else
        {
            dashActivation = true;
            dashActivationCount = 0;
        }
    }


    public bool isDash;
    public System.Action startDash;
    public System.Action endDash;


    [Header("DashType")]
    public DashType dashType;
    public GameObject dashEffectWave;
    #endregion Device

    #region Power
    [Header("DashPower")]
    public float dashPower;
    [HideInInspector] public float defaultDashPower;
    /// <summary>
    /// Applies two multiplicative stages: a default of 10 with a base bonus of 0.2 gives 12, and a
    /// further combined bonus of 0.5 gives 18.
    /// </summary>
    public float DashPower
    {
        get
        {
            float toValue = defaultDashPower;
            float dashPower = toValue + (toValue * SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.base_DashPower);
            return dashPower + (dashPower * (SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.dashPower + this.dashPower));
        }
    }


    public void ChangeDashPower(float _power, bool isRatio = true)
    {
        dashPower += _power;
    }
    public void ChangeRangeAttackPower(float _power)
    {
    }
    #endregion Power

    #region Count
    [Header("DashCount")]
    public int dashCount;
    public int maxDashCount;
    public int MaxDashCount
    {
        get { return maxDashCount + SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.maxDashCount; }
    }
    public void ChangeDashCount(int _count)
    {
        maxDashCount += _count;
    }
    #endregion Count

    #region CoolDown
    [Header("DashTime")]
    public float dashTime;
    [HideInInspector] public float defaultDashTime;
    public float cooldownTime;
    [HideInInspector] public float defaultCooldownTime;
    [HideInInspector] public float cooldownTimer;
    public float CooldownTime
    {
        get
        {
            float toValue = defaultCooldownTime;
            // Scales the default by the summed modifiers and floors the result at 0.1 seconds: a
            // default of 2 with modifiers totalling -0.5 gives 1, and -1 or less gives 0.1.
            float toCooldownTime = toValue + (toValue * (SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.cooldownTime + this.cooldownTime));
            return toCooldownTime > 0.1f ? toCooldownTime : 0.1f;
        }
    }
    public void ChangeCooldownTime(float _time, bool isRatio = true)
    {
        cooldownTime += _time;
    }
    #endregion

    Rigidbody2D playerRig;
    public CooldownUI coolDownUI;

    void Awake()
    {
        playerRig = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
        coolDownUI = GetComponent<CooldownUI>();
    }

    public void DeepCopy(Dash _dash)
    {
        dashActivation = _dash.dashActivation;
        dashOnlyGround = _dash.dashOnlyGround;

        dashActivationCount = 0;
        isDash = _dash.isDash;
        startDash = null;
        endDash = null;
        dashType  = _dash.dashType;
        dashEffectWave = _dash.dashEffectWave;

        dashPower = 0;
        defaultDashPower = _dash.dashPower;
        maxDashCount = _dash.maxDashCount;
        // Must follow the maxDashCount assignment so the device starts fully charged, equipment
        // bonuses included.
        dashCount = MaxDashCount;
        dashTime = _dash.dashTime;
        defaultDashTime = _dash.dashTime;
        cooldownTime = 0;
        defaultCooldownTime = _dash.cooldownTime;
        cooldownTimer = 0;

        SingletonBehaviour<ObjectPoolManager>.Instance.SetObjectPool("DashWave", dashEffectWave);
        Destroy(_dash);
    }
}
