/*
 * Plays two special player animations, a long-idle pose and an item pickup, on top of the
 * Animator. Start launches two endless coroutines. One counts seconds while the player is alive
 * and no equipment device reports attack, shield, move or dash. After StayTime it plays
 * StayLongTime, waits on a condition that turns true once a device becomes active or the stay flag
 * is cleared, and then returns to idle. The other waits for the GetItem state to near its end and
 * gives control back. Damage, a StopStayAnimation call or StartGetItemAnimation each cut the
 * long-idle pose short.
 */
using System.Collections;
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
    [SerializeField] Animator animator;

    /// <summary>
    /// Seconds of unbroken stillness before StayLongTime plays; stayTimer is compared against it
    /// every frame.
    /// </summary>
    const float StayTime = 60f;

    float stayTimer;

    /// <summary>
    /// isStayAnimation is true only between StartStayAnimation and StopStayAnimation, and it going
    /// false also ends the wait in CheckStayTime.
    /// </summary>
    bool isStayAnimation;
    bool isGetItemAnimation;

    Player player;
    Interactor interactor;

    /// <summary>
    /// Player and Interactor are read from this same GameObject; Start subscribes to
    /// player.damagedAction, so both must be found here first.
    /// </summary>
    void Awake()
    {
        player = transform.GetComponent<Player>();
        interactor = transform.GetComponent<Interactor>();
    }

    void Start()
    {
        player.damagedAction += StopStayAnimationPlayerHit;

        StartCoroutine(CheckStayTime());
        StartCoroutine(CheckGetItemAnimation());
    }

    /// <summary>
    /// Removes the damage subscription made in Start.
    /// </summary>
    void OnDestroy()
    {
        if(player != null)
            player.damagedAction -= StopStayAnimationPlayerHit;
    }

    /// <summary>
    /// Example: at 60 fps stayTimer reaches 60 after about 3600 consecutive still frames, and a
    /// single frame with any device active or the player dead sets it back to 0.
    /// </summary>
    IEnumerator CheckStayTime()
    {
        CustomWaitUntil customWaitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(customWaitUntil, IsStayStillWaitUntil);

        while (true)
        {
            while (stayTimer < StayTime)
            {
                if (IsStayStill() && !player.IsDeath)
                {
                    stayTimer += Time.deltaTime;
                }
                else
                {
                    stayTimer = 0;
                }

                yield return null;
            }

            StartStayAnimation();

            // The condition is IsStayStillWaitUntil, which adds !isStayAnimation to the inverse of
            // IsStayStill. If StartStayAnimation returned early on death, the flag is still false
            // and this wait ends at once.
            yield return customWaitUntil;

            // StopStayAnimation also zeroes stayTimer, so the next 60-second count starts from
            // scratch.
            StopStayAnimation();

            yield return null;
        }
    }

    bool IsStayStill()
    {
        return !SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.IsAttack 
            && !SingletonBehaviour<EquipmentManager>.Instance.ShieldDevice.IsShield
            && !SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.isMove
            && !SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash;
    }
    bool IsStayStillWaitUntil()
    {
        return SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.IsAttack
            || SingletonBehaviour<EquipmentManager>.Instance.ShieldDevice.IsShield
            || SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.isMove
            || SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash
            || !isStayAnimation;
    }

    void StartStayAnimation()
    {
        if (player.IsDeath)
        {
            return;
        }

        Debug.Log("Start StayStill Animation");

        animator.Play("StayLongTime");

        isStayAnimation = true;
    }
    /// <summary>
    /// stayTimer is reset even when no stay animation is playing, so every caller postpones the
    /// next long-idle pose.
    /// </summary>
    public void StopStayAnimation()
    {
        stayTimer = 0;

        if (!isStayAnimation || player.IsDeath)
        {
            return;
        }

        isStayAnimation = false;

        Debug.Log("Stop StayStill Animation");

        animator.Play("TestPlayer_Idle");
    }

    void StopStayAnimationPlayerHit(float _damage)
    {
        StopStayAnimation();
    }

    IEnumerator CheckGetItemAnimation()
    {
        CustomWaitUntil checkIsDoneAnimation = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(checkIsDoneAnimation, IsDoneGetItemAnimation);

        while (true)
        {
            yield return checkIsDoneAnimation;

            StopGetItemAnimation();

            yield return null;
        }
    }
    /// <summary>
    /// Returns true only while the pickup flag is set and the current layer-0 state is GetItem at
    /// 95% or more of its normalized time. Frames where the Animator still reports the previous
    /// state count as not done.
    /// </summary>
    bool IsDoneGetItemAnimation()
    {
        if (isGetItemAnimation)
        {
            //animator.Play 씹힘 방지
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("GetItem"))
            {
                return animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= .95f;
            }

            return false;
        }

        return false;
    }

    public void StartGetItemAnimation()
    {
        if (player.IsDeath || isGetItemAnimation)
        {
            return;
        }

        // LimitAnyState is set here and cleared in StopGetItemAnimation, and equipment stays
        // disabled for the same span.
        animator.SetBool("LimitAnyState", true);
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);
        StopStayAnimation();
        animator.Play("GetItem");
        // Setting the flag arms IsDoneGetItemAnimation, and the early return above ignores further
        // requests while it stays true.
        isGetItemAnimation = true;
        interactor.isInteract = false;
    }
    void StopGetItemAnimation()
    {
        // If the player died during the pickup, this returns before clearing isGetItemAnimation,
        // so StartGetItemAnimation stays blocked afterwards.
        if (player.IsDeath)
        {
            return;
        }

        animator.SetBool("LimitAnyState", false);
        animator.Play("TestPlayer_Idle");
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(true);
        isGetItemAnimation = false;
        interactor.isInteract = true;
    }

    public void StartDeathAnimation()
    {
        animator.SetBool("LimitAnyState", true);
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);
        animator.Play("Death");
        interactor.isInteract = false;
    }
}
