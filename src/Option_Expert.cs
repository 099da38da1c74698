using System;
using UnityEngine;

/// <summary>
/// Damage to non-object targets builds a stack up to maxAffectCount, and each hit deals bonus
/// damage of damagePerCount times the whole stack. Taking damage clears the stack.
/// </summary>
public class Option_Expert : MonoBehaviour
{
    [SerializeField]                //전문가 최대 발동도
    private int maxAffectCount;
    [SerializeField]                //추리 하나당 영향 데미지
    private float damagePerCount;
    private Action cancelAction;    //버프 해제
    
    private Player player;
    private float affectCount;      //현재 발동도

    /// <summary>
    /// 플레이어 정의
    /// </summary>
    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }
    
    /// <summary>
    /// 로직 초기화
    /// </summary>
    private void Start()
    {
        Setting();
    }
    
    /// <summary>
    /// 버프 해제
    /// </summary>
    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null)
        {
            return;
        }
        cancelAction?.Invoke();
    }

    //데미지 발생시 발동도 증가 및 발동도에 따른 데미지 추가
    /// <summary>
    /// 로직 세팅
    /// </summary>
    private void Setting()
    {
        // Lambdas are kept in cancelAction so the same delegate instances can be unsubscribed
        // later.
        Action<HitSensor, float> damagedAction = (_hitSensor, dmg) =>
        {
            if (_hitSensor.objectType == ObjectType.Object)
            {
                return;
            }
            // The stack grows by the damage dealt, not by hit count.
            affectCount += dmg;
            if (affectCount > maxAffectCount)
			{
                affectCount = maxAffectCount;
            }

            if (affectCount > 0)
            {
                // The bonus hit's return is added to the stack, so bonus damage feeds the stack
                // too and is clamped again below. Example: stack 10, damagePerCount 2 gives a 20
                // damage hit.
                affectCount += _hitSensor.Hit(damagePerCount * (int)affectCount, 0.0f, true);
            }

            if (affectCount > maxAffectCount)
            {
                affectCount = maxAffectCount;
            }
        };

        //플레이어 피격시 초기화
        Action<float> playerHitAction = (float value) =>
        {
            affectCount = 0f;
        };
        
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged += damagedAction;
        player.damagedAction += playerHitAction;

        cancelAction = () =>
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged -= damagedAction;
            player.damagedAction -= playerHitAction;
        };
    }
}
