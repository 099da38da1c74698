/*
 * Steers a flying drone toward its target in a coroutine that runs once per frame. It blends a
 * direction perpendicular to the target line with limitVectorForTarget. Every 0.2 seconds a
 * raycast across the drone's side picks which perpendicular to use, taking the one that points
 * more upward. limitVectorForTarget returns twice getDirTarget when getNormToTaget exceeds 0.5,
 * and the current velocity otherwise, setting speedMultiple as it goes. After 2 seconds while not
 * tracking, with a path finder connected, the drone switches to Random, picks a path edge point
 * and returns to General.
 */
using UnityEngine;
public class MotionsDronePunch : MobMoveCollect, IMobMoveCollect
{
    #region 수치조정 변수

    private float maxRayCycle = 0.2f;
    private float rayCycleDelay;


    #endregion

    #region 변종개체값(Rno) 통보형 변수


    float forRayCycle
    {
        get
        {
            return rayCycleDelay;
        }
        set
        {
            rayCycleDelay = value;
        }
    }

    float binaryRandomValue;
    Vector2 resultVector;
    private float deploymentValue {
        get {
            // The drone moves at half speed while the first state code is false.
            if (!refInforms.getStateCodeArray[0]) {
                return 0.5f;
            }
            else {
                return 1f;
            }
        }
    }

    Vector2 dirForTarget
    {
        get
        {
            return refInforms.getCurTargetPosition - refInforms.getCurPosition;
        }
    }


    Vector2
        vertiDirType1 {
        get {
            // (-y, x) rotates the target offset 90° counterclockwise; vertiDirType2 below is the
            // clockwise rotation. Both are unit length, or zero when the drone sits on the target.
            return new Vector2(-dirForTarget.y, dirForTarget.x).normalized;
        }
    }


    Vector2 vertiDirType2
    {
        get {
            return new Vector2(dirForTarget.y, -dirForTarget.x).normalized;
        }
    }


    Vector2 limitVectorForTarget {
        get {
            if (refInforms.getNormToTaget > 0.5f)
            {
                speedMultiple = 1f;
                return refInforms.getDirTarget * 2f;
            }
            else {
                // Feeding the current velocity back into the blend keeps the drone's previous
                // heading in the result.
                speedMultiple = 0.7f;
                return new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
            }
        }
    }

    #endregion
    public MotionsDronePunch(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsIsLoopOverDeathClip += WaitDelayTime;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 커스텀 움직임
    float dyingdelay;
    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        float randomovingCycleTime = 0;
        // The drone starts on vertiDirType1.
        binaryRandomValue = 1f;
        yield return null;
        yield return null;
        while (true)
        {


            int pastViewX = (int)refInforms.v_curViewX;

            // This branch does not yield, so the loop runs again in the same frame. Once p_dirView
            // matches the view, the move-state step still runs this frame.
            if (refInforms.p_dirView != pastViewX && pastViewX != 0) {
                refInforms.p_dirView = pastViewX;
            }
            else
            {
                // Counts every pass in any state. The timer is not reset when the switch is
                // blocked, so Random follows as soon as tracking ends.
                randomovingCycleTime += Time.deltaTime;


                if (randomovingCycleTime >= 2 && !refInforms.p_enableTrack && refInforms.connectedPathFindScript != null) {
                    randomovingCycleTime = 0;
                    refInforms.p_moveState = MobMoveStateGroup.Random;
                }

                switch (refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:



                        if (ShotPerpendicularRaycastStandardTargetVector()) {
                            // Picks whichever perpendicular points more upward: 1 selects
                            // vertiDirType1, and 0 makes SpiralShapeTrackToPlayer use
                            // vertiDirType2.
                            if (vertiDirType1.y > vertiDirType2.y)
                            {
                                binaryRandomValue = 1f;
                            }
                            else {
                                binaryRandomValue = 0f;
                            }
                        }
                        SpiralShapeTrackToPlayer(binaryRandomValue);
                        refInforms.getMobRigid.velocity = resultVector * getIntegMulitiple * deploymentValue;




                        break;
                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = Vector2.zero;
                        break;

                    case MobMoveStateGroup.Track:
                        // d플레이어 위치 방향으로 걸어가기

                        refInforms.getMobRigid.velocity = refInforms.p_dirTrack * getIntegMulitiple * deploymentValue;

                        break;

                    case MobMoveStateGroup.Random:

                        // Without a path finder, the state stays Random and the velocity is left
                        // unchanged.
                        if (refInforms.connectedPathFindScript != null)
                        {
                            int mapBlockCount = UnityEngine.Random.Range(0, refInforms.connectedPathFindScript.listPathEdge.Count);

                            refInforms.v_locatedPoint = refInforms.connectedPathFindScript.listPathEdge[mapBlockCount].pathPoint;
                            refInforms.p_moveState = MobMoveStateGroup.General;
                        }

                        break;
                }

                yield return null;
            }
        }
    }



    public System.Collections.IEnumerator AccelerationMovement()
    {
        yield return null;
    }

    bool ShotPerpendicularRaycastStandardTargetVector() {
        // Throttles the cast to once per maxRayCycle (0.2 s) of accumulated frame time.
        forRayCycle += Time.deltaTime;

        if (forRayCycle < maxRayCycle) {
            return false;
        }

        forRayCycle = 0; // 여기서 ray 에 간섭주는건 제외











        Vector2 vectorMobToTarget = refInforms.getCurPosition - refInforms.getCurTargetPosition;
        Vector2 vectorNormMobToTarget = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
        Vector2 getPingDir = new Vector2(vectorNormMobToTarget.y, -vectorNormMobToTarget.x);

        // The ray starts 1.5 collider widths out on the clockwise side and is cast back over 4
        // widths, on layer mask 1 << 3. Example: a width of 0.5 starts it 0.75 out, with a length
        // of 2 that reaches 1.25 past the centre.
        Vector2 LongPoint = refInforms.getCurPosition + getPingDir * refInforms.getColliderWirth * 1.5f;

        Debug.DrawRay(LongPoint, -getPingDir * (2 * refInforms.getColliderWirth * 2), Color.green, 0.5f);

        if (Physics2D.Raycast(LongPoint, -getPingDir, 2 * refInforms.getColliderWirth * 2, 1 << 3)) {
            return true;
        }

        return false;
    }


    void SpiralShapeTrackToPlayer(float _obitDir)
    {
        // Any value other than 1, including the 0 written above, selects vertiDirType2.
        if (_obitDir == 1)
        {
            // Sums a unit perpendicular with limitVectorForTarget and normalizes. Example:
            // perpendicular (0, 1) and limit (2, 0) give (2, 1), about (0.89, 0.45).
            resultVector = new Vector2(vertiDirType1.x + limitVectorForTarget.x, vertiDirType1.y + limitVectorForTarget.y).normalized;
        }
        else {
            resultVector = new Vector2(vertiDirType2.x + limitVectorForTarget.x, vertiDirType2.y + limitVectorForTarget.y).normalized;
        }
    }


    public bool WaitDelayTime() {


        // Registered on funcsIsLoopOverDeathClip. It returns true once accumulated time exceeds
        // 0.4 s, then starts counting again from zero.
        dyingdelay += Time.deltaTime;

        if (dyingdelay > 0.4f)
        {
            dyingdelay = 0;
            return true;
        }
        return false;
    }

    private void RunDuringDestroy() {
        // Releases the base class delegates together with the mob.
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }





    #endregion
}
