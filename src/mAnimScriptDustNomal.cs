/*
 * Plays a monster's attack and death animations through callbacks that its MonsterController's
 * shared collector and attack patterns call. Awake subscribes a two-slot dispatcher to the
 * collector's update list. The first call caches references, gives attack callbacks to every
 * HitPatternDustNormal and death callbacks to the collector, and registers an enable hook; each
 * later call runs the empty update step. The death check removes the animator controller, and the
 * enable hook puts back the copy cached at initialization.
 */
using UnityEngine;

public class mAnimScriptDustNomal : MonoBehaviour
{
    public MonsterController mobController;

    private MobAllRefObjectsCollect refinforms;
    private Animator mobAnimator;
    private RuntimeAnimatorController runtimeAnimator;

    private MobAttackCollect[] nomalDustAttack;
    private MobMoveCollect mobMove;

    [SerializeField]
    private GameObject muzzleObj;
    [SerializeField]
    private AudioSourceController scriptAudioForAtck;

    /// <summary>
    /// Slot 0 is the one-time initializer and slot 1 the per-call update; curIndex picks between
    /// them and only ever moves from 0 to 1.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    private int curIndex = 0;

    public const string Clip_Idle = "NomalDustIdleAnim";

    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined() { funcsTransferToCtrlr[curIndex].Invoke(); }

    private void TransferFuncsForInitialzation()
    {
        // Reference
        this.mobAnimator = transform.GetComponent<Animator>();
        this.refinforms = this.mobController.refCollector;
        this.nomalDustAttack = this.mobController.mobActions;
        this.mobMove = this.mobController.mobMove;
 
        // Cached so TransferFuncsForEnable can restore it after IsLoopOverDeathAnim has set the
        // controller to null.
        this.runtimeAnimator = this.mobAnimator.runtimeAnimatorController;

        // Ref -> MobActionPattern -> This
        for (int i = 0; i < this.nomalDustAttack.Length; i++)
        {
            if (this.nomalDustAttack[i] is HitPatternDustNormal)
            {
                HitPatternDustNormal temp = this.nomalDustAttack[i] as HitPatternDustNormal;

                temp.funcPlayAtckAnim = PlayAttackAnim;
                temp.funcStopAtckAnim = StopAttackAnim;
                temp.funcIsLoopingClip = IsLoopingClip;
                temp.funcGetAtckPoint = GetMuzzlePoint;
            }

        }

        // Reference -> tools -> This
        this.refinforms.funcsRunWhenDeathStart += PlayDeathAnim;
        this.refinforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;

        this.mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        // Advancing last sends every later funcsRunUpdate call to TransferFuncsForUpdate, so the
        // delegates above are added only once.
        curIndex++;
    }
    
    private void TransferFuncsForEnable()
    {
        this.mobAnimator.runtimeAnimatorController = this.runtimeAnimator;
    }

    private void TransferFuncsForUpdate()
    {
        // bool로 작동하므로 Control Class에서 해준다.
    }

    private bool IsLoopingClip(string _name)
    {
        // Only layer 0's current state is checked, so this stays false while a transition into the
        // named state is still running.
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
            return true;

        return false;
    }

    private void PlayAttackAnim()
    {
        mobAnimator.SetBool("IsAttackable", true);
        this.scriptAudioForAtck.PlayAudio(true);
    }

    private void PlayDeathAnim() { mobAnimator.SetBool("IsDie", true); }

    private void StopAttackAnim()
    {
        this.mobAnimator.SetBool("IsAttackable", false);
    }

    private bool IsLoopOverDeathAnim()
    {
        // transition을 연결 시키기에 애니메이터의 속성이 실행되지 않으면 강제로 way를 끊어준다.
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName("NomalDustDeathAnim"))
        {
            // The integer part of normalizedTime counts loops, so above 0.99 means the clip has
            // almost finished its first pass. IsDie is then reset and the controller removed, so
            // no state plays until the enable hook restores it.
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                this.mobAnimator.SetBool("IsDie", false);
                this.mobAnimator.runtimeAnimatorController = null;
                
                return true;
            }
        }
        return false;
    }
 
    private Vector2 GetMuzzlePoint() { return this.muzzleObj.transform.position;}
}
