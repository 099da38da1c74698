/*
 * Drives a colony mob whose direct child objects carrying a MonsterController act as its dust
 * units. The constructor records each such child and its starting local position, and hooks the
 * child's pool-return and hurt events. AttackRun then re-places and freezes every child, waits
 * until a child is hurt or the colony starts tracking, and releases them all. Once every recorded
 * child has returned to the pool, it hurts the colony itself. The child counter is shared:
 * AttackRun resets it and RunWhileChildDying lowers it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternColonyForDust : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1
    private bool isActive;
    private bool isHittedStart;
    /// <summary>
    /// Number of recorded children still alive. RunWhileChildDying lowers it, and AttackRun
    /// restores it from maxCount at each restart.
    /// </summary>
    private int childDustCount;
    private int maxCount;

    private List<GameObject> childDust = new List<GameObject>();
    
    /// <summary>
    /// Matches childDust by index; each entry is the local position a child is put back to on
    /// restart.
    /// </summary>
    private List<Vector2> childIniPoint = new List<Vector2>();

    private CustomWaitForSeconds delay = new CustomWaitForSeconds();

    public HitPatternColonyForDust(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();

        // Only direct children are scanned, and only those with a MonsterController are recorded,
        // so childDust, childIniPoint and the count stay index-aligned.
        for (int i = 0; i < refInforms.getMobObject.transform.childCount; i++)
        {
            if (refInforms.getMobObject.transform.GetChild(i).TryGetComponent(out MonsterController cont))
            {
                childDust.Add(refInforms.getMobObject.transform.GetChild(i).gameObject);
                childIniPoint.Add(refInforms.getMobObject.transform.GetChild(i).gameObject.transform.localPosition);
                cont.FuncReturnResourceToObjectPooling += RunWhileChildDying;
                cont.refCollector.funcsRunWhenHurtStart += ReactHurt;
                childDustCount++;
            }
        }

        maxCount = childDustCount;
        CustomWaitForSeconds.AssighDelayTime(delay, 0.1f);

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// The body runs only when the iterator is stepped. It starts with two 0.1 s waits, so the
    /// restart begins about 0.2 s in.
    /// </summary>
    public IEnumerator AttackRun()
    {
        // re start
        yield return delay;
        yield return delay;

        for (int i = 0; i < childDust.Count; i++)
        {
            childDust[i].SetActive(true);
            // Frozen so the child holds its restored place until the group is released.
            childDust[i].GetComponent<MonsterController>().refCollector.getMobRigid.constraints = RigidbodyConstraints2D.FreezeAll;
            childDust[i].transform.localPosition = childIniPoint[i];
            // Children reappear one by one, 0.1 s apart; with 4 children the restore takes about
            // 0.4 s.
            yield return delay;
        }

        isActive = false;
        isHittedStart = false;
        childDustCount = maxCount;
        
        while (true)
        {

            if (isActive == false)
            {
                // A hurt on any child (through ReactHurt) or tracking on the colony releases the
                // whole group at once; isActive keeps this from repeating every frame.
                if (isHittedStart || refInforms.p_enableTrack)
                {
                    for (int i = 0; i < childDust.Count; i++)
                    {
                        childDust[i].GetComponent<MonsterController>().refCollector.p_enableTrack = true;
                        childDust[i].GetComponent<MonsterController>().refCollector.getMobRigid.constraints = RigidbodyConstraints2D.None;
                        // The second assignment overwrites the first, so the child ends with only
                        // rotation frozen.
                        childDust[i].GetComponent<MonsterController>().refCollector.getMobRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
                        isActive = true;
                    }
                }
            }


            // Example: with maxCount 4, the fourth pool return brings the count to 0, and this
            // branch hurts the colony object with 10000 and 10. If childDust is empty, isActive is
            // never set and this branch is not reached.
            if (isActive && childDustCount == 0)
            {
                MobLevelStatCollect.MobHurtFunc(refInforms.getMobObject, 10000, 10);
                isHittedStart = false;
            }

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 수행 완료 후 호출되는 함수, undo 같은 역할


        return true;
    }

    public bool CheckCondition()
    {
        // 환경을 체크하고, 조건을 만족시키면 true를 반환한다.


        return true;
    }

    public bool isReady()
    {
        return false;
    }

    private void RunWhileChildDying(GameObject _ob)
    {
        // Subscribed to every recorded child, so each pool return lowers the shared count once,
        // whichever child it came from.
        childDustCount--;
    }

    private void ReactHurt()
    {
        // AttackRun clears this flag on restart and after hurting the colony.
        isHittedStart = true;
    }

    #region dispose field

    /// <summary>
    /// Runs through funcsRunOnDestroy. Afterwards childDust and delay are null, so AttackRun must
    /// not be stepped again.
    /// </summary>
    void RunDuringDestroy()
    {
        // apply subject
        damageBoxAvailableFunc = null;

        reInitialzationFunc = null;

        animFunc = null;

        childDust.Clear();
        childIniPoint.Clear();
        childDust = null;
        delay = null;
    }
    #endregion
}
