using System;
using UnityEngine;

/// <summary>
/// 어떤 상승 장치를 장착했는지에 대해 콜라이더에 닿았을 때와 장비를 장착하였을 때 어비리티 비교 설정
/// 이펙트 관리
/// </summary>
public class Upward : MonoBehaviour {
    [HideInInspector] public bool upwardActivation = true;
    [HideInInspector] public int upwardActivationCount = 0;

    public bool isTryUpward = false;
    public bool isUpward = false;
    [HideInInspector] public bool isJump = false;

    //상승 스킬을 사용할 때 실행해주는 메소드
    public Action startUpward;

    //상승 스킬이 끝났을 때 실행해주는 메소드
    public Action endUpward;

    [Header("UpwardType")]
    public UpwardType upwardType;
    /// <summary>
    /// Use requires both this device's own flag and an ability activation value above zero.
    /// </summary>
    public bool UpwardActivation { //상승 장치에 대한 능력치가 활성화 상태일 때만 장치를 사용할 수 있다
        get { return upwardActivation && SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.upwardActivation > 0; }
    }
    public GameObject upwardEffectStart;
    public GameObject upwardEffectEnd;

    [Header("UpwardPower")]
    public float upwardPower; 
    /// <summary>
    /// Example: a default of 10, a base of 0.2 and bonuses of 0.5 give 12, then 12 + 12 × 0.5 = 18.
    /// </summary>
    public float UpwardPower { //UpwardPower는 장치의 플러스 수치 + 장착 상승 장치의 플러스 수치 + 상승 기기의 곱하기 수치
        get { 
            float basic = defaultUpwardPower;
            float abilityBasic = basic + basic * SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.base_UpwardPower;
            return abilityBasic + abilityBasic * (SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.upwardPower + this.upwardPower); 
        }
    }
    public float maxFlyPower; //Fly 타입의 상승에서 올라갈 수 있는 최대 속도를 설정하는 변수
    [HideInInspector] public float defaultUpwardPower;
    
    [Header("UpwardCount")]
    public int multiplyUpwardCount; //상승 기기 장치의 곱하기 수치
    [HideInInspector] public int upwardCount;
    /// <summary>
    /// The player count plus the ability bonus is multiplied by the device's own multiplier. A
    /// multiplier of 0 makes the maximum 0.
    /// </summary>
    public int MaxUpwardCount => (player.upwardCount + SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.maxUpwardCount) * multiplyUpwardCount;

    [Header("UpwardTime")]
    public float upwardTime; //상승 장치의 시간
    public float UpwardTime { //상승 장치의 시간
        get {
            float basic = defaultUpwardTime;
            float abilityBasic = basic + basic * SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.base_UpwardTime;
            return abilityBasic + abilityBasic * (SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.upwardTime + this.upwardTime);
        }
    }
    [HideInInspector] public float flyTime; //Fly의 시간을 계산해주는 변수
    [HideInInspector] public float defaultUpwardTime;

    //쿨타임
    [Header("CoolTime")]
    public float cooldownTime; // 상승 횟수를 채우기 위한 쿨타임
    /// <summary>
    /// This uses the same percentage form as UpwardPower: the default is scaled by the ability
    /// bonus plus the device's own bonus.
    /// </summary>
    public float CooldownTime { get { return defaultCooldownTime + defaultCooldownTime * (SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.cooldownTime + this.cooldownTime); } }

    [HideInInspector] public float defaultCooldownTime;
    [HideInInspector] public float cooldownTimer;

    //플레이어의 Rigidbody2D 참조를 위한 컴포넌트
    private Rigidbody2D playerRig;

    //플레이어의 컴포넌트를 참조하기 위해
    private Player player;

    private void Awake() {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        playerRig = player.gameObject.GetComponent<Rigidbody2D>();
    }

    //SetUpward에서 호출하는 상승기기의 범용변수 초기화를 위한 DeepCopy 메소드
    public void DeepCopy(Upward _upward) {
        // The template's inspector values become this device's defaults. The own bonuses are reset
        // to 0, so the getters start from those defaults.
        upwardActivation = _upward.upwardActivation;
        upwardActivationCount = 0;

        isTryUpward = false;
        isUpward = false;
        isJump = false;
        startUpward = null;
        endUpward = null;

        upwardType = _upward.upwardType;
        upwardEffectStart = _upward.upwardEffectStart;
        upwardEffectEnd = _upward.upwardEffectEnd;

        upwardPower = 0;
        maxFlyPower = _upward.maxFlyPower;
        defaultUpwardPower = _upward.upwardPower;

        multiplyUpwardCount = _upward.multiplyUpwardCount;
        // This reads MaxUpwardCount only after multiplyUpwardCount is copied, so the device starts
        // with all charges.
        upwardCount = MaxUpwardCount;

        upwardTime = 0;
        defaultUpwardTime = _upward.upwardTime;
        // Flight time is the number of charges times the rise time. For example, 3 × 0.5 s gives
        // 1.5 s.
        flyTime = MaxUpwardCount * UpwardTime;

        cooldownTime = 0;
        defaultCooldownTime = _upward.cooldownTime;
        cooldownTimer = 0;

        //Effect
        SingletonBehaviour<ObjectPoolManager>.Instance.SetObjectPool("UpwardStart", upwardEffectStart);
        SingletonBehaviour<ObjectPoolManager>.Instance.SetObjectPool("UpwardEnd", upwardEffectEnd);

        // The template component is destroyed after copying, so it must not be used after this
        // call.
        Destroy(_upward);
    }

    //Weapon기기 능력으로 인한 Upward기기 비활성화
    public void SetDeviceActivation(bool _activeSelf) {
        // Disables are counted so that overlapping disable requests need the same number of
        // enables. Disabling also stops the player.
        upwardActivationCount += _activeSelf ? -1 : 1;

        if (upwardActivationCount > 0) {
            upwardActivation = false;
            playerRig.velocity = Vector2.zero;
        } else {
            upwardActivation = true;
            // The count is set to 0 so that extra enables cannot build up a negative credit.
            upwardActivationCount = 0; //상승을 활성화 시키고 카운트는 초기화
        }
    }

    //원거리 무기에 대한 대처
    public void ChangeRangeAttackPower(float _attackPower) {
    }
}
