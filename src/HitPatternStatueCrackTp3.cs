/*
 * Makes a burst attack with an 18-second cooldown by placing two damage boxes around a mob. The
 * boxes are created once in the constructor as inactive children of the mob. Each attack moves and
 * activates them, and a downward raycast decides whether they may land below the mob.
 * CheckCondition fails while the first box is still active.
 */
using System;
using System.Collections;
using UnityEngine;

// 파괴된 상, 아우라

class HitPatternStatueCrackTp3 : MobAttackCollect, IMobAttackCollect
{
    private float curDelayTime;
    private float MAX_COOLTIME = 18f;
    GameObject[] dmgBoxs = new GameObject[2];
    public HitPatternStatueCrackTp3(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        for (int i = 0; i < dmgBoxs.Length; i++)
        {
            dmgBoxs[i] = GameObject.Instantiate(UnionFactorRead.dmgObjMobDictionary[UnionFactorRead.getMobDmgClone.dmgObStatueCrackTp3.AssetGUID], refInforms.getMobObject.transform);
            dmgBoxs[i].SetActive(false);
        }

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // Casts down for the collider height plus 0.1 on the ground layer mask. A hit means
            // the mob stands on ground, so type 0 keeps the boxes at or above it.
            if (Physics2D.Raycast(refInforms.getCurPosition, Vector2.down, refInforms.getColliderHeight + 0.1f, 1 << UnionFactorRead.getLayerNumberInforms.forGround).transform != null)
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
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 10f && !dmgBoxs[0].activeSelf)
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
                // Taking the absolute value keeps the direction in the upper half, so -0.4 becomes
                // 0.4.
                yValue = Mathf.Abs(yValue);
            }

            // Both components are random in -1..1 and then normalized. (0.6, 0.8) is already unit
            // length and, scaled by 1..2, lands the box 1 to 2 units from the parent. If both come
            // out near zero, normalized gives a zero vector and the box sits on the parent's
            // origin.
            Vector2 vector = new Vector2(UnityEngine.Random.Range(-1f, 1f), yValue).normalized;

            dmgBoxs[i].transform.localPosition = vector * UnityEngine.Random.Range(1f, 2f);

            dmgBoxs[i].SetActive(true);
        }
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
