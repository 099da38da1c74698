/*
 * Manages a pool of three time-slowing projectiles. The constructor instantiates them under the
 * "AllMobprojectiles" object, sets them up, hides them and queues them. FireBullet drains the
 * queue, scattering each projectile 1–3 units from the mob in a mostly upward direction. Each
 * projectile's funcDisable hands it back to the queue through DisableBullet. CheckCondition needs
 * at least one pooled projectile, a 6-second cooldown, tracking and the target within 6 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueFaceTp2 : MobAttackCollect, IMobAttackCollect {
    private const float SLOW_RATIO = 0.3f;
    private const float MAX_COOLTIME = 6;
    private const float SLOW_MAX_TIME = 5;
    private float curDelayTime;
    private GameObject[] bullets = new GameObject[3];
    private CustomWaitUntil waitUntil = new CustomWaitUntil();
    private Queue<GameObject> queueBullet = new Queue<GameObject>();
    public UnionFactorRead.UnionDelegateBool<string> funcCheckIsAnimOver;

    public HitPatternStatueFaceTp2(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitUntil, delegate () { return funcCheckIsAnimOver("ClipAtckTp2StatueFace"); });
        for (int i = 0; i < bullets.Length; i++) {
            bullets[i] = Object.Instantiate(UnionFactorRead.prjsMobDictionary[UnionFactorRead.getMobPrjClone.prjcStatueFaceTp1.AssetGUID], GameObject.Find("AllMobprojectiles").transform);
            // The damage field carries the slow ratio of 0.3, and the knockBack field carries the
            // slow duration of 5.
            bullets[i].GetComponent<IdamageBox>().damage = SLOW_RATIO;
            bullets[i].GetComponent<IdamageBox>().knockBack = SLOW_MAX_TIME;
            // Disabling a projectile calls back into this pattern to requeue it, which is what
            // refills the pool.
            bullets[i].GetComponent<DmgBoxBlaspTimeSlow>().funcDisable = DisableBullet;
            bullets[i].SetActive(false);

            queueBullet.Enqueue(bullets[i]);
        }
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() {
        while (true) {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            animFunc();
            yield return waitUntil;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if (!refInforms.p_enableTrack) return false;
        // Passes if even one projectile has returned, and FireBullet then fires only those in the
        // queue.
        if (queueBullet.Count > 0 && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 6) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if (MAX_COOLTIME < curDelayTime) return true;
        return false;
    }

    public void FireBullet() {
        while(queueBullet.Count > 0) {
            var _bullet = queueBullet.Dequeue();
            // x comes from the float range -10 to 11, and y from the int overload 0–10, so after
            // normalizing the direction never points below horizontal. Scaling by 1–3 sets the
            // distance.
            var randomRange = new Vector2(Random.Range(-10f, 11f), Random.Range(0, 11)).normalized;
            var resultPoint = refInforms.getCurPosition + randomRange * Random.Range(1f, 3f);
            _bullet.transform.position = resultPoint;
            _bullet.SetActive(true);
        }
    }

    private void DisableBullet(GameObject _bullet) {
        // The null-conditional skips requeuing once teardown has set the queue to null.
        queueBullet?.Enqueue(_bullet);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        queueBullet.Clear();
        queueBullet = null;
        bullets = null;
        funcCheckIsAnimOver = null;
    }
}
