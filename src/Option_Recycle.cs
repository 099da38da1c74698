/*
 * Normal bullets (code 0) add curse stacks to the enemy hit. A code 1 bullet spends the stored
 * curse as one hit of damage, scaled by the multiplier and both amplify values, then clears it.
 */
using UnityEngine;

public class Option_Recycle : MonoBehaviour
{
    [SerializeField]                        //탄 하나당 누적 수치
    private float debuffCountPerBullet;
    [SerializeField]                        //누적 수치 당 피해 배율
    private float multiplierDebuffCount;

    private void Awake()
    {
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit += AttackEnemy;
    }

    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance != null)
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit -= AttackEnemy;
        }
    }

    //기본 탄은 누적, 다른 탄은 누적치만큼 피해 후 초기화
    private void AttackEnemy(HitSensor _hitSensor, Bullet _bullet)
    {
        // The 1000 check happens before adding, so the count can end up past 1000 by at most one
        // step.
        if (_bullet.bulletCode == 0 && _hitSensor.CurseCount < 1000f)
        {
            _hitSensor.CurseCount += debuffCountPerBullet;
        }
        else if (_bullet.bulletCode == 1 && _hitSensor.CurseCount > 0.001f)
        {
            _hitSensor.Hit(GetCurseDamage(_hitSensor.CurseCount * multiplierDebuffCount), 1f, true);
            _hitSensor.CurseCount = 0f;
        }
    }

    //증폭 피해량 반영
    private float GetCurseDamage(float _value)
    {
        // The two amplifiers compound. Example: 10 with a base of 0.5 becomes 15, then 18 with an
        // amplifyDamage of 0.2.
        _value += _value * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_AmplifyDamage;
        _value += _value * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.amplifyDamage;
        return _value;
    }
}
