/*
 * Drives a grounded mob with a per-frame coroutine. Each frame it either plays a turn and waits
 * for it to finish, or walks toward the target. It sets curAnimNumber to 0 while walking and 1
 * while standing or turning. A fixed-update hook added in the constructor launches the mob with
 * one impulse whenever the turn clip starts. Speed comes from the speedAccerlate delegate, scaled
 * by a random factor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;

public class MotionEliteGuardian : MobMoveCollect, IMobMoveCollect
{
    public UnionDelegateFloat speedAccerlate;               //속도
    public UnionDelegateVoid playTurnAnim;                  //뒤돌기 애니메이션 재생
    public UnionDelegateBool isOverTurnAnim;               //뒤돌기 애니메이션 종료 여부
    public UnionDelegateBool<string> funcCheckCurClip;
    public int curAnimNumber;

    /// <summary>
    /// Returns 1 while the INVINCIBLE state flag is set. Otherwise it returns a new random factor
    /// between 0.5 and 1 on every read, so each evaluation of resultVec can give a different speed.
    /// </summary>
    float blockVelocity
    {
        get
        {
            if (refInforms.getStateCodeArray[(int)MobStateCode.INVINCIBLE] == true) { return 1; }
            else { return Random.Range(0.5f, 1f); }
        }
    }
    /// <summary>
    /// The x part is getIntegMulitiple times speedAccerlate times blockVelocity. For example, 1, 4
    /// and a roll of 0.75 give 3. The y part keeps the body's current vertical velocity.
    /// </summary>
    Vector2 resultVec => new Vector2(getIntegMulitiple * speedAccerlate() * blockVelocity, refInforms.getMobRigid.velocity.y);
    float getCurViewDir => refInforms.getMobObject.transform.eulerAngles.y == 180 ? 1 : -1;

    CustomWaitUntil waitTurn = new CustomWaitUntil();
    bool onceFlyJet;

    public MotionEliteGuardian(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        funcFixedUpdate += FlyDuringTurn;

        // The lambda reads the isOverTurnAnim field when the wait is checked, not when the
        // constructor runs. So the delegate only needs a target before the first turn.
        CustomWaitUntil.AssighCondition(waitTurn, () => isOverTurnAnim());

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;

        while (true)
        {
            // The probe starts at the collider's bottom: position plus collider offset, minus
            // collider height. The linecast then looks 0.1 units further down on the ground mask.
            // On airborne frames no velocity is changed.
            Vector2 checkOnGround = refInforms.getCurPosition + refInforms.getMonsterCollider.offset - new Vector2(0, refInforms.getColliderHeight);

            //지상에 있을 때
            if (Physics2D.Linecast(checkOnGround, checkOnGround + Vector2.down * .1f, (int)getLayerMaskInforms.forDefalutGround) == true)
            {
                int curModelDir = (int)refInforms.v_curViewX;
                // A turn is considered when the stored facing differs from the model facing, or
                // when getNormXToTarget is below 0.5. It only starts from the idle clip with a
                // nonzero model direction.
                if (refInforms.p_dirView != curModelDir || refInforms.getNormXToTarget < 0.5f)
                {
                    if (funcCheckCurClip("ClipEliteGuardianIdle") && curModelDir != 0)
                    {
                        refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);

                        curAnimNumber = 1;
                        turnAnimRunFunc();
                        // Horizontal motion was zeroed first. After the turn ends, one more frame
                        // passes, then the loop restarts, skipping the movement switch for that
                        // pass.
                        yield return waitTurn;
                        yield return null;
                        continue;
                    }
                }

                switch (refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:
                        Vector2 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        float distanceOffset = 2f;
                        float temp = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);

                        // The mob walks only while the horizontal gap exceeds 2 units. Its x
                        // velocity is resultVec.x times the x of the unit vector to the target, so
                        // a target 3 right and 4 up gives 0.6 of the speed. The y velocity is
                        // minus the gravity scale.
                        if (temp > distanceOffset)
                        {
                            curAnimNumber = 0;
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * dir.x, -refInforms.getMobRigid.gravityScale);
                        }
                        else
                        {
                            curAnimNumber = 1;
                            refInforms.getMobRigid.velocity = new Vector2(0f, -refInforms.getMobRigid.gravityScale);
                        }
                        break;
                    case MobMoveStateGroup.Stop:    //가만히 멈추기
                        curAnimNumber = 1;
                        refInforms.getMobRigid.velocity = new Vector2(0f, resultVec.y);
                        break;
                    case MobMoveStateGroup.Random:
                        break;
                    default:
                        break;
                }
            }
            
            yield return null;
        }
    }
    public float GetAnimNumber() => curAnimNumber;

    void FlyDuringTurn()
    {
        //null 건너뛰기
        if (funcCheckCurClip == null) { return; }
        
        //정방향 회전일 시, 뒤로 1번 날아감
        if (funcCheckCurClip("ClipEliteGuardianTurn") == true && onceFlyJet == false)
        {
            onceFlyJet = true;
            // The flag limits this to one push per turn clip: 18 times getCurViewDir sideways and
            // 30 up. The flag is cleared only once the clip stops playing.
            refInforms.getMobRigid.AddForce(Vector2.right * 18 * getCurViewDir + Vector2.up * 30, (ForceMode2D)ForceMode.Impulse);
        }
        //1번만 날아가도록 제한
        if (funcCheckCurClip("ClipEliteGuardianTurn") == false && onceFlyJet == true)
        {
            onceFlyJet = false;
        }
    }

    /// <summary>
    /// 안 쓰는 함수
    /// </summary>
    /// <returns></returns>
    public IEnumerator AccelerationMovement() { yield break; }

    /// <summary>
    /// 대리자 해제용 함수
    /// </summary>
    void RunDuringDestroy()
    {
        speedAccerlate = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;

        waitTurn = null;

        speedAccerlate = null;
        playTurnAnim = null;
        isOverTurnAnim = null;
        funcCheckCurClip = null;
    }
}
