/*
 * Drives the light scrap monster's Animator with the same two-slot scheme as the other scrap
 * scripts. The first update tick wires speed and idle checks into a MotionsScrapLight movement,
 * and hurt, death and enable hooks into refCollector. Later ticks classify the rigidbody's
 * horizontal velocity into an animation number and write it to the Animator. speed turns that
 * number into a rate for the movement, and the death check removes the controller until the enable
 * hook restores it.
 */
using UnityEngine;

public class mAnimScriptScrapLight : MonoBehaviour
{
    public MonsterController mobController;
    private MobAllRefObjectsCollect refInforms;

    #region Parameter Setting Section
    private Animator mobAnimator;
    private int curAnimNumber;

    #region Delegate Type
    /// <summary>
    /// Predicate type for AnimStates. A predicate's index is the animation number it stands for.
    /// </summary>
    private delegate bool AnimStateFunc();
    #endregion

    /// <summary>
    /// Index 0 (standing) gives 1, index 1 (moving) gives the walk multiplier, and anything else
    /// gives 1. The movement reads this through GetSpeedRatio, so it sees the state chosen on the
    /// last tick.
    /// </summary>
    public float speed
    {
        get
        {
            switch (curAnimNumber)
            {
                case 0:
                    return 1;
                case 1:
                    return speedAcceelerateForWalkAnim;
            }
            return 1;
        }
    }

    private AnimStateFunc[] AnimStates = new AnimStateFunc[2];
    #endregion

    #region AnimClip Setting Section
    private const string Clip_Death = "LightScrapsDeathAnim";
    private const string Clip_Idle = "LightScrapsIdleAnim";
    #endregion

    private const string MONSTER_ANIMNUMBER = "AnimNumber";
    private const string MONSTER_HURT = "IsWounded";
    private const string MONSTER_DEATH = "IsDeath";

    /// <summary>
    /// 0 until initialization finishes, then 1. Nothing here resets it.
    /// </summary>
    private int curIndex;
    private RuntimeAnimatorController runtimeAnimator;
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    public float speedAcceelerateForWalkAnim;

    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        // mobController must be assigned before Awake, since its refCollector is read here.
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    private void TransferFuncsForInitialzation()
    {
        refInforms = mobController.refCollector;
        mobAnimator = transform.GetComponent<Animator>();

        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        // Speed and idle hooks are set only when the movement is a MotionsScrapLight.
        if (refInforms.getMobMove is MotionsScrapLight)
        {
            MotionsScrapLight tmpScrapMove = refInforms.getMobMove as MotionsScrapLight;
            tmpScrapMove.speedAccerlate = GetSpeedRatio;
            tmpScrapMove.funcIsLoopingIdle = IsLoopingIdle;
        }

        // Slot 0 is the stationary check and slot 1 the moving check. The slot order is both the
        // animation number and the scan order.
        for (int i = 0; i < AnimStates.Length; i++)
        {
            switch(i)
            {
                case 0:
                    AnimStates[i] = IsKeeping; break;
                case 1:
                    AnimStates[i] = IsMoving; break;
            }
        }
        // set delegates
        mobController.refCollector.funcPlayHurtAnim = KnockBackAnimRun;
        // funcPlayHurtAnim just above is assigned with =, replacing any earlier handler. The death
        // check, enable and death-start delegates use += and add to theirs.
        mobController.refCollector.funcsIsLoopOverDeathClip += IsOverLoopDeathAnim;
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        mobController.refCollector.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++;
    }



    private void TransferFuncsForUpdate()
    {
        // If no predicate matched, curAnimNumber keeps its previous value.
        StateVarianceDetector();
        mobAnimator.SetInteger(MONSTER_ANIMNUMBER, curAnimNumber);
    }
    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private bool IsKeeping()
    {
        // An exact zero test, so any nonzero x velocity, such as 0.001, counts as moving.
        return refInforms.getMobRigid.velocity.x == 0;
    }
    private bool IsMoving()
    {
        return refInforms.getMobRigid.velocity.x != 0;
    }
    /// <summary>
    /// Scans from index 0 and stops at the first match. The two predicates are exact opposites, so
    /// exactly one of them matches on each call.
    /// </summary>
    private bool StateVarianceDetector()
    {
        for (int i = 0; i < AnimStates.Length; i++)
        {
            if (AnimStates[i]())
            {
                
                curAnimNumber = i;
                return true;
            }
        }
        return false;
    }

    private float GetSpeedRatio()
    {
        return speed;
    }

    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(MONSTER_DEATH, true);
    }

    private bool IsLoopingIdle()
    {
        if(mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {
            return true;
        }
        return false;
    }
    private void KnockBackAnimRun(bool _available)
    {
        // Sets IsWounded to the value passed in, so the caller both starts and ends the hurt
        // animation.
        mobAnimator.SetBool(MONSTER_HURT, _available);
    }

    /// <summary>
    /// Past 99% of the death clip, it clears IsDeath and removes the controller.
    /// TransferFuncsForEnable restores it.
    /// </summary>
    private bool IsOverLoopDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                
                mobAnimator.SetBool(MONSTER_DEATH, false);
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }
}
