/*
 * Adds extra shots and charge visuals. On each weapon start event, Fire spawns one pooled bullet
 * at every charging effect position, whether or not that effect is shown. Each bullet uses the
 * first bullet group and weaponAngle's rotation. While the default effect is visible, EffectActive
 * shows more charging effects as the gauge rises, and it hides them all once the default effect
 * turns off.
 */
using System.Collections;
using UnityEngine;

public class Option_SevenStar : MonoBehaviour
{
    [SerializeField]                        //기본 발사 이펙트
    private Transform defaultEffect;
    [SerializeField]                        //차징 이펙트 배열
    private Transform[] chargingEffects;
    [SerializeField]                        //각도값
    private Transform weaponAngle;
    private BulletGroup bulletGroup;

    private void Start()
    {
        StartCoroutine(EffectActive());
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.startWeapon += Fire;
    }

    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null)
        {
            return;
        }
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.startWeapon -= Fire;
    }
    
    /// <summary>
    /// 총알 발사
    /// </summary>
    private void Fire()
    {
        bulletGroup = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0];
        Bullet[] bullets = new Bullet[chargingEffects.Length];
        for (int i = 0; i < chargingEffects.Length; i++)
        {
            // Each spawned bullet takes its start position from its effect, but all of them share
            // the same angle.
            bullets[i] = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(string.Format("Bullet"), chargingEffects[i].position).GetComponent<Bullet>();
            Vector3 angle = weaponAngle.eulerAngles;
			bullets[i].SetLaunchBullet(bulletGroup, angle, 0, false);
        }
    }

    /// <summary>
    /// 이펙트 Active 조정
    /// </summary>
    private IEnumerator EffectActive()
    {
        while (true)
        {
            yield return new WaitUntil(() =>
            {
                return defaultEffect.gameObject.activeSelf;
            });
            // DefaultGauge is split into Length + 1 steps, and effect i appears at step i + 2.
            // Example: 6 effects and DefaultGauge 70 give a step of 10, so the effects appear at
            // 20, 30 and so on up to 70.
            float activeEffectPerGauge = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.DefaultGauge / (chargingEffects.Length + 1);
            while (defaultEffect.gameObject.activeSelf)
            {
                for (int i = 0; i < chargingEffects.Length; i++)
                {
                    // The 0.01 slack lets a gauge sitting just under a threshold through float
                    // error still count as reaching it.
                    if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.Gauge >= activeEffectPerGauge * (i + 2) - 0.01f)
                    {
                        chargingEffects[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        chargingEffects[i].gameObject.SetActive(false);
                    }
                }
                yield return null;
            }

            // Hides every charging effect once the default effect goes inactive.
            for (int i = 0; i < chargingEffects.Length; i++)
            {
                chargingEffects[i].gameObject.SetActive(false);
            }

            yield return null;
        }
    }
}
