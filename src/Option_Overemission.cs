/*
 * Scales bullet speed, bullet size and explosion range with the bullets still in the magazine,
 * adding the serialized amount once per bullet. A coroutine polls bulletCount and applies only the
 * difference from the count already applied. OnDestroy subtracts the whole amount.
 */
using System.Collections;
using UnityEngine;

public class Option_Overemission : MonoBehaviour
{
    [SerializeField]                                //잔탄 수 하나당 증감 총알속도
    private float absoluteBulletSpeed;
    [SerializeField]                                //잔탄 수 하나당 증감 총알크기
    private float bulletScale;
    [SerializeField]                                //잔탄 수 하나당 증감 폭발범위
    private float explosionScale;
    
    private int affectCount;                        //현재 영향받고있는 총알 수
    
    private void Start()
    {
        StartCoroutine(BulletSetting());
    }
    
    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance != null)
        { 
            SetAffect(-1 * affectCount);
        }
    }

    private IEnumerator BulletSetting()
    {
        while (true)
        {
            yield return new WaitUntil(() =>
            {
                return SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletCount != affectCount;
            });
            // Example: 8 bullets applied and 6 remaining gives SetAffect(-2), which lowers each of
            // the three stats by two per-bullet steps.
            SetAffect(SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletCount - affectCount);
            yield return null;
        }
    }

    //상수들에 대한 수치 반영
    private void SetAffect(int value)
    {
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetAbsoluteBulletSpeed(value * absoluteBulletSpeed);
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetBulletSize(value * bulletScale);
        // Only explosion range takes a base flag, and it goes to the non-base value.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetExplosionRange(value * explosionScale, false);
        affectCount += value;
    }
}
