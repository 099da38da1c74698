/*
 * Each enemy hit raises that enemy's NoticeCount by one. No more is added once the count reaches
 * 40.
 */
using UnityEngine;

public class Option_SoulFlame : MonoBehaviour
{
    private float debuffCountPerBullet = 1f;		//누적수치
    
    private void Awake()
    {
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit += AttackEnemy;
    }

    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance != null)
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit -= AttackEnemy;
        }
    }

    private void AttackEnemy(HitSensor _hitSensor)
    {
        // The check comes before the add, so the count can exceed 40 only if it started at a
        // fractional value.
        if(_hitSensor.NoticeCount < 40f)
        {
            _hitSensor.NoticeCount += debuffCountPerBullet;
        }
    }
}
