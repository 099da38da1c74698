using UnityEngine;

/// <summary>
/// 방어 기기의 장치를 총괄하는 클래스
/// </summary>
public class Armor : MonoBehaviour {
    [Header("Barrier")]
    // 1. decreaseRate : 배리어 감소 비율
    public float decreaseRate;

    // 2. minDecrease : 배리어 감소량이 이 수치 이하로 내려가지 않음
    public float minDecrease;

    // 3. maxDecrease: 배리어 감소량이 이 수치 이상으로 올라가지 않음
    public float maxDecrease;

    // 4. ratioOfBarrier : 장비로 얻은 배리어의 varient
    public float ratioOfBarrier;

    //배리어 감소 시간
    public float barrierTime;

    [Header("HP")]
    //장비의 체력 증가 수치
    public float plusHP;

    public float damagedBuff;
    public float damagedDebuff;

    //내성
    [Header("Resistance")]
    [HideInInspector] public float resistance;
    public float defaultResistance;

    //방어도
    [Header("Defense")]
    [HideInInspector] public float defense;
    public float defaultDefense;

    [Header("Components")]
    private Player player;

    //배리어 감소량 계산
    public float DecreaseBarrier {
        get {
            // The loss per tick is proportional to the current barrier, then clamped. For example,
            // a barrier of 50 at a rate of 0.1 gives 5, raised to minDecrease if it is lower.
            float origin = player.Barrier * decreaseRate;
            return Mathf.Clamp(origin + origin * SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.decreaseBarrier, minDecrease, maxDecrease);
        }
    }

    public float RatioOfBarrier { get { return ratioOfBarrier + SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.barrier; } }

    private void Awake() {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    //장비의 배리어 획득
    public void ChangeBarrier(float _barrier) {
        // The ability bonus adds a percentage. For example, 10 with a ratio of 0.5 gives 15.
        float tmpBarrier = _barrier + _barrier * RatioOfBarrier;
        player.Barrier += tmpBarrier;

        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }

    //장비의 체력 증가
    public void ChangeHP(float _healthPoint) {
        player.Health += _healthPoint;

        if (player.Health > player.MaxHealth) {
            player.Health = player.MaxHealth; //체력을 최대치 이상으로 올리지 않기
        }

        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }

    //장비의 기본 체력 증가량
    public void ChangePlusHP(float _healthPoint) {
        plusHP += _healthPoint;

        // Raising the maximum also heals by the same amount. Lowering it only clamps the current
        // health down to the new maximum.
        if(_healthPoint > 0) {
            player.Health += _healthPoint;
        } else {
            if(player.Health > player.MaxHealth) {
                player.Health = player.MaxHealth;
            }
        }

        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }

    //내성에 대한 어비리티 적용
    public void ChangeResistance(float _resistance) {
        resistance += _resistance;
    }

    //방어도의 어비리티 적용
    public void ChangeDefense(float _defense) {
        defense += _defense;
    }
}
