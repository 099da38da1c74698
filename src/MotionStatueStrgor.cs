/*
 * Moves a mob toward its target on both axes in an endless coroutine that, unlike the other
 * movers, has no standing check. Each frame the tracking state sets a stand-off distance: 1.5 when
 * untracked, 3 when tracked. The General case blends the heading with the upward perpendicular
 * from GetVerticalVector and scales each axis near the stand-off point. An area comparison made
 * with FigureExtendForVectors then decides whether the mob moves along that blend or backs off
 * along its reverse. After more than 5 untracked seconds, Random picks a point from
 * allNonePathBlockList and returns to General.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 스트곤 이동 방식.
/// </summary>
public class MotionStatueStrgor : MobMoveCollect, IMobMoveCollect
{
    #region 프로퍼티
    public UnionFactorRead.UnionDelegateFloat funcGetSpeedRatio;

    // 로컬 변수
    private float acceler;
    private float delayTimeRandomMove;
    /// <summary>
    /// acceler (0.2 to 0.8) while state flag 0 is false, otherwise 1.
    /// </summary>
    private float limitVelocityXForState { get { return refInforms.getStateCodeArray[0] == false ? acceler : 1; } }
    #endregion
    #region 코루틴 딜레이 객체
    CustomWaitForSeconds zeroPone = new ();
    #endregion

    #region 생성자
    public MotionStatueStrgor(MobAllRefObjectsCollect _ref) : base(_ref) 
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.4f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    #endregion

    #region 이동 인터페이스

    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        this.acceler = Random.Range(0.2f, 0.8f);
        yield return null;
        yield return null;

        while (true)
        {
            // Reset every frame; the untracked branch also advances the patrol timer.
            float limitDistancePerDeltaTime = 0;

            if(refInforms.p_enableTrack == false)
            {
                limitDistancePerDeltaTime = 1.5f;
                delayTimeRandomMove += Time.deltaTime;
            }
            else if(refInforms.p_enableTrack == true)
            {
                limitDistancePerDeltaTime = 3;
            }


            switch (refInforms.p_moveState)
            {
                // 이동, 움직임.
                case MobMoveStateGroup.General:
                    float distance = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
                    Vector2 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                    // off points from the target back toward the mob with length
                    // limitDistancePerDeltaTime, so target + off is the stand-off point.
                    Vector2 off = (refInforms.getCurPosition - refInforms.getCurTargetPosition).normalized * limitDistancePerDeltaTime;
                    // Vector2 * Vector2 multiplies per component, so targetPose is (dx × distance,
                    // 0), where dx = current x − target x.
                    Vector2 targetPose = (refInforms.getCurPosition - refInforms.getCurTargetPosition) * Vector2.right * distance;
                    float sizeFoward = FigureExtendForVectors(targetPose, off);
                    // Both areas share the factor |targetPose.x|, so the test reduces to whether
                    // the full distance to the target exceeds limitDistancePerDeltaTime. For
                    // example, with the mob at (0,0), the target at (2,1) and a limit of 1.5, the
                    // areas are 4 and about 2.68, and the distance 2.24 is greater than 1.5. With
                    // a zero x or y offset, both areas are 0 and the reverse branch runs.
                    float sizeBackward = FigureExtendForVectors(targetPose, (refInforms.getCurPosition - refInforms.getCurTargetPosition));


                    Vector2 verticalVector = GetVerticalVector();
                    // Adds the unit upward perpendicular to the unit heading, giving a 45° blend;
                    // e.g. heading (1,0) gives (1,1), which becomes (0.71, 0.71) after
                    // normalising.
                    verticalVector = verticalVector.normalized + dir;
                    var verticalVectorNormalized = verticalVector.normalized;

                    // Each axis is scaled by its gap to the stand-off point, capped at 1, so
                    // motion on that axis fades out within one unit.
                    float desiredValueOne = Mathf.Min(1, Mathf.Abs(refInforms.getCurTargetPosition.x + off.x - refInforms.getCurPosition.x));
                    float desiredValueTwo = Mathf.Min(1, Mathf.Abs(refInforms.getCurTargetPosition.y + off.y - refInforms.getCurPosition.y));
                    verticalVectorNormalized.x *= desiredValueOne;
                    verticalVectorNormalized.y *= desiredValueTwo;

                   
                    if (sizeBackward > sizeFoward)
                    {
                        refInforms.getMobRigid.velocity = verticalVectorNormalized * funcGetSpeedRatio() * getIntegMulitiple * limitVelocityXForState;
                    }
                    else
                    {
                        // The reverse branch leaves out funcGetSpeedRatio.
                        refInforms.getMobRigid.velocity = -verticalVectorNormalized * getIntegMulitiple * limitVelocityXForState;
                    }


                    // 만약 추적에 실패하면 나오는; 패트롤 범위 이동.
                    if (refInforms.p_enableTrack == false && delayTimeRandomMove > 5)
                    {
                        delayTimeRandomMove = 0;
                        refInforms.p_moveState = MobMoveStateGroup.Random;
                    }

                    break;
                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    break;

                case MobMoveStateGroup.Random:
                    // Random.Range(int, int) excludes the upper bound, so the index stays inside
                    // allNonePathBlockList.
                    int rand = Random.Range(0, refInforms.connectedPathFindScript.allNonePathBlockList.Count);
                    refInforms.v_locatedPoint = refInforms.connectedPathFindScript.allNonePathBlockList[rand].pathPoint;
                    refInforms.p_moveState = MobMoveStateGroup.General;

                    break;
            }

            yield return null;
        }
    }
    public System.Collections.IEnumerator AccelerationMovement() { yield break; }
    #endregion

    #region 추가 메서드

    /// <summary>
    /// 이동해야 하는 방향으로 부터 수직하는 벡터를 얻음.
    /// </summary>
    private Vector2 GetVerticalVector()
    {
        // Of the heading's two perpendiculars, returns the one with positive y: rotation when
        // heading x > 0, rotationTwo when x < 0. When heading x is 0 their y values tie, and the
        // current velocity is returned instead.
        Vector2 currentVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
        Vector2 rotation = new Vector2(-currentVector.y, currentVector.x);
        Vector2 rotationTwo = new Vector2(currentVector.y, -currentVector.x);
        if (rotation.y > rotationTwo.y)
        {
            return rotation;
        }
        else if (rotation.y < rotationTwo.y)
        {
            return rotationTwo;
        }
        else
        {
            return new Vector2(refInforms.getVelocityX, refInforms.getVelocityY);
        }
    }

    /// <summary>
    /// 두 벡터가 이루는 평행사변형의 넓이.
    /// </summary>
    private float FigureExtendForVectors(Vector2 _vec1, Vector2 _vec2) 
    {
        // Absolute 2D cross product; for example, (-4,0) and (-2,-1) give 4.
        return Mathf.Abs(Mathf.Abs(_vec1.x * _vec2.y - _vec1.y * _vec2.x));
    }

    /// <summary>
    /// 파괴시 실행하는 메서드.
    /// </summary>
    private void RunDuringDestroy()
    {
        // Called through funcsRunOnDestroy; besides the wait object and base delegates, it also
        // clears funcGetSpeedRatio.
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        funcGetSpeedRatio = null;
    }
    #endregion
}
