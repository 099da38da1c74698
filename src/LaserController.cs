/*
 * Draws the laser beam for the equipped weapon's first bullet group each frame and deals no
 * damage. Update casts a ray from the muzzle along its right vector, up to the bullet range. The
 * beam ends at the first ground hit when walls block it, at the enemy that uses up the pierce
 * budget, or otherwise at full range. SetLinePosition writes both ends into every LineRenderer and
 * moves endTarget to the beam's end.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserController : MonoBehaviour
{
    Weapon weapon;
    [SerializeField]
    Transform weaponAngle;
    [SerializeField]
    Transform endTarget;
    [SerializeField]
    LineRenderer[] line;
    [SerializeField]
    LayerMask layerMask;
    List<GameObject> targets;

    void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        // The capacity comes from the pierce count read at start; the list can still grow beyond
        // it.
        targets = new List<GameObject>((int)weapon.bulletGroup[0].ThroughEnemyCount);
    }

    void OnDisable()
    {
        // Collapses the beam to the origin so that a disabled laser leaves no stale line behind.
        SetLinePosition(Vector3.zero, Vector3.zero);
    }

    void Update()
    {
        RaycastHit2D[] results = Physics2D.RaycastAll(
            weapon.bulletGroup[0].bulletPosition.position,
            weapon.bulletGroup[0].bulletPosition.right,
            weapon.bulletGroup[0].BulletRange, layerMask);

        if(results.Length == 0)
        {
            SetLinePosition(weapon.bulletGroup[0].bulletPosition.position, weapon.bulletGroup[0].bulletPosition.position + weapon.bulletGroup[0].bulletPosition.right * weapon.bulletGroup[0].BulletRange);
            return;
        }

        targets.Clear();

        // Budget example: a count of 2 with three plain enemies in a row goes 1, 0, -1, so the
        // beam stops at the third. A monster subtracts its curMultiPiecingSize instead of 1.
        float throughEnemys = weapon.bulletGroup[0].ThroughEnemyCount;

        // RaycastAll returns hits sorted by distance, so the first blocking hit found is the
        // nearest one.
        for(int i = 0; i < results.Length; ++i)
        {
            if(!weapon.bulletGroup[0].ThroughWallAble)  //벽관통 비활성화시
            {
                if (results[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") ||
                    results[i].collider.gameObject.layer == LayerMask.NameToLayer("PlatformGround"))
                {
                    SetLinePosition(weapon.bulletGroup[0].bulletPosition.position, results[i].point);
                    return;
                }
            }

            // 히트 센서에 컴포넌트가 존재하는 경우 동시에 관통 가능한 적 숫자가 남아있는 경우 데미지 판정.
            // 타겟에 포함된 충돌체가 겹치는 경우 데미지 판정 X
            if (results[i].collider.gameObject.TryGetComponent(out HitSensor hitSensor) && throughEnemys >= 0 && targets.Contains(hitSensor.hitObject) == false)
            {
                // Recording hitObject keeps an enemy with several colliders from spending the
                // budget more than once.
                targets.Add(hitSensor.hitObject);

                if (hitSensor.hitObject.TryGetComponent(out MonsterController monsterController))
                {
                    throughEnemys -= monsterController.refCollector.getMobStat.curMultiPiecingSize;
                }
                else
                {
                    --throughEnemys;
                }

                if (throughEnemys < 0)
                {
                    SetLinePosition(weapon.bulletGroup[0].bulletPosition.position, results[i].point);
                    return;
                }
            }
        }

        SetLinePosition(weapon.bulletGroup[0].bulletPosition.position, 
            weapon.bulletGroup[0].bulletPosition.position + weapon.bulletGroup[0].bulletPosition.right * weapon.bulletGroup[0].BulletRange);
    }

    void SetLinePosition(Vector3 startPos, Vector3 endPos)
    {
        for(int i = 0; i < line.Length; ++i)
        {
            line[i].SetPosition(0, startPos);
            line[i].SetPosition(1, endPos);

            endTarget.position = line[i].GetPosition(1);
        }
        endTarget.localEulerAngles = weaponAngle.localEulerAngles;
    }
}
