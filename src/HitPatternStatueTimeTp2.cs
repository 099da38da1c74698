/*
 * Places two damage boxes around a mob on a five-second cooldown. The boxes are created once as
 * inactive children. Each attack casts a ray down to see whether the mob is on ground, then moves
 * both boxes to random offsets and activates them. CheckCondition also needs every box to be
 * inactive, so a new burst waits until both are off.
 */
using System;
using System.Collections;
using UnityEngine;
// 파괴된 상, 시간

class HitPatternStatueTimeTp2 : MobAttackCollect, IMobAttackCollect
{
    private float curDelayTime;
    private float MAX_COOLTIME = 5f;

    GameObject[] dmgBoxs = new GameObject[2];
    public HitPatternStatueTimeTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        for (int i = 0; i < dmgBoxs.Length; i++)
        {
            dmgBoxs[i] = GameObject.Instantiate(UnionFactorRead.dmgObjMobDictionary[UnionFactorRead.getMobDmgClone.dmgObStatueTimeTp1.AssetGUID], refInforms.getMobObject.transform);
            dmgBoxs[i].SetActive(false);
        }

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // The ray reaches the collider height plus 0.3. A ground hit picks type 0, which keeps
            // the boxes at or above the mob.
            if (Physics2D.Raycast(refInforms.getCurPosition, Vector2.down, refInforms.getColliderHeight + 0.3f, 1 << UnionFactorRead.getLayerNumberInforms.forGround).transform != null)
            {
                PlaceDmgBox(0);
            }
            else
            {
                PlaceDmgBox(1);
            }

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curDelayTime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 10f && checkIsActive() == true)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        curDelayTime += Time.deltaTime;

        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }

        return false;
    }

    public void PlaceDmgBox(int type)
    {
        for (int i = 0; i < dmgBoxs.Length; i++)
        {
            float yValue = UnityEngine.Random.Range(-1f, 1f);

            if (type == 0)
            {
                yValue = Mathf.Abs(yValue);
            }

            Vector2 vector = new Vector2(UnityEngine.Random.Range(-1f, 1f), yValue).normalized;

            // The offset length is random in 1..5; a direction of (0, 1) scaled by 3 puts the box
            // 3 units straight up from the parent.
            dmgBoxs[i].transform.localPosition = vector * UnityEngine.Random.Range(1f, 5f);

            dmgBoxs[i].SetActive(true);
        }
    }

    private bool checkIsActive()
    {
        // Returns true only when all boxes are inactive; any active box makes it false.
        for (int i = 0; i < dmgBoxs.Length; i++)
        {
            if (dmgBoxs[i].activeSelf) return false;
        }

        return true;
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        for (int i = 0; i < dmgBoxs.Length; i++)
        {
            dmgBoxs[i] = null;
        }

        dmgBoxs = null;
    }

}
