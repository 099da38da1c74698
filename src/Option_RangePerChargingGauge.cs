/*
 * Ties explosion range and the first bullet group's explosion damage to the charge gauge. Range
 * follows the integer part of the gauge, and only the change since the last frame is applied.
 * Damage is set to gauge × gaugeDamage. OnDestroy removes the range still applied.
 */
using System.Collections;
using UnityEngine;

public class Option_RangePerChargingGauge : MonoBehaviour
{
    [SerializeField]                        //게이지 당 폭발범위
    private float rangeRatio;
    private int affectCount;                //현재 영향받는 값

    private void Start()
    {
        StartCoroutine(EffectActive());
    }

    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance != null)
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetExplosionRange(-1 * affectCount * rangeRatio, false);
        }
    }

    private IEnumerator EffectActive()
    {
        while (true)
        {
            //활성화 조건
            yield return new WaitUntil(() =>
            {
                // The loop keeps running while range or damage remains at an empty gauge, so both
                // return to zero once charge is gone. When all three are zero, it idles.
                return SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.Gauge > 0 || affectCount > 0
                    || SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].explosionDamage != 0;
            });

            // The gauge is truncated. Example: gauge 2.7 with 1 already applied gives +1 ×
            // rangeRatio, while damage uses the full 2.7.
            int value = (int)SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.Gauge - affectCount;
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetExplosionRange(value * rangeRatio, false);
            affectCount += value;
            SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].explosionDamage = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.Gauge * SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.gaugeDamage;
            yield return null;
        }
    }
}
