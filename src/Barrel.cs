/*
 * Plays a recoil motion on a barrel transform. Each time IsFired is set true, the barrel snaps to
 * its start position, slides toward targetLocalPos and back, and a new shot cuts the current cycle
 * short. The coroutine started in Start takes its timing from the weapon fetched from
 * EquipmentManager.
 */
using System.Collections;
using UnityEngine;

public class Barrel: MonoBehaviour
{
    private Weapon weapon;
    [SerializeField]
    private Transform barrel;
    [SerializeField]
    private Vector3 originLocalPos;
    [SerializeField]
    private Vector3 targetLocalPos;
    public bool IsFired
    {
        private get { return isFired; }
        // Snapping back on a new shot makes an interrupted slide restart from originLocalPos
        // instead of from mid-travel.
        set
        {
            if(value == true)
            {
                barrel.localPosition = originLocalPos;
            }

            isFired = value;
        }
    }
    private bool isFired;

    private void Awake()
    {
        // Replaces any serialized origin with the barrel's actual starting position.
        originLocalPos = barrel.localPosition;
    }

    void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        StartCoroutine(LerpBarrel());
    }

    private IEnumerator LerpBarrel()
    {
        float timer = 0f;
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () => IsFired);

        while (true)
        {
            yield return waitUntil;
            // Clearing the flag right after waking means only a later shot can set it again and
            // end the loops below early.
            IsFired = false;

            timer = 0f;
            // Each leg lasts barrelLerpDelay * barrelList.Count * backTime, with frontTime for the
            // return leg, e.g. 0.1 * 3 * 0.5 = 0.15 s.
            while (timer / (weapon.barrelLerpDelay * weapon.barrelList.Count * weapon.backTime) < 1f && IsFired == false)
            {
                barrel.localPosition = Vector3.Lerp(originLocalPos, targetLocalPos, timer / (weapon.barrelLerpDelay * weapon.barrelList.Count * weapon.backTime));
                timer += Time.deltaTime;

                yield return null;
            }

            timer = 0f;
            while (timer / (weapon.barrelLerpDelay * weapon.barrelList.Count * weapon.frontTime) < 1f && IsFired == false)
            {
                barrel.localPosition = Vector3.Lerp(targetLocalPos, originLocalPos, timer / (weapon.barrelLerpDelay * weapon.barrelList.Count * weapon.frontTime));
                timer += Time.deltaTime;

                yield return null;
            }

            yield return null;
        }
    }
}
