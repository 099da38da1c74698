/*
 * A trigger that launches whatever enters it upward by jumpPower over duration using DOTween. A
 * consumable item moves through its parent's Rigidbody2D; the player moves through a tween toward
 * a stored target. During a player jump, Upward and Dash are disabled, platform detection is off,
 * and starting either ability kills the tween. UpdateCallBack re-enables the abilities after
 * callBackTime. EndJump runs on completion or kill, restores detection, re-enables the abilities
 * if still pending and unsubscribes.
 */
using DG.Tweening;
using UnityEngine;

public class TriggerJumpingObject : MonoBehaviour
{
    [Header("Jump Value")]
    [SerializeField] float jumpPower;
    [SerializeField] float duration;
    [SerializeField] float callBackTime;

    Rigidbody2D playerRig2D;
    CheckLayer checkLayer;
    Sequence sequence;
    Vector2 targetPos;

    float callBackTimer;
    bool isCallBack;

    void Awake()
    {
        GameObject playerObject = GameObject.FindWithTag("Player");

        playerRig2D = playerObject.GetComponent<Rigidbody2D>();
        checkLayer = playerObject.GetComponent<CheckLayer>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("ConsumableItem"))
        {
            // The item's collider sits on a child, and the parent carries the Rigidbody2D; its
            // velocity is zeroed when the tween completes.
            Rigidbody2D rig2D = other.transform.parent.GetComponent<Rigidbody2D>();
            rig2D.DOMove(new Vector2(rig2D.position.x, rig2D.position.y + jumpPower), duration)
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() => 
                { 
                    rig2D.velocity = Vector2.zero;
                });
        }

        if (other.CompareTag("Player"))
        {
            // The target keeps the current x, so the player rises straight up by jumpPower.
            targetPos.x = other.transform.position.x;
            targetPos.y = other.transform.position.y + jumpPower;
            Jump();
        }
    }

    void OnDisable()
    {
        if (sequence != null && sequence.active)
        {
            sequence.Kill();
        }
    }

    void Jump()
    {
        // Upward and dash are locked at launch and unlocked again after callBackTime, by
        // UpdateCallBack, or by EndJump if the jump ends sooner.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardActivation(false);
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(false);
        checkLayer.SetPlatform(false);

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward += KillJump;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash += KillJump;

        callBackTimer = 0;
        isCallBack = true;

        playerRig2D.velocity = Vector2.zero;

        // A completed tween is also killed, so OnComplete and OnKill both reach EndJump. The
        // isCallBack check and the -= unsubscriptions make the second call repeat only
        // SetPlatform(true).
        playerRig2D.DOMove(targetPos, duration)
            .OnComplete(() =>
            {
                playerRig2D.velocity = Vector2.zero;
                EndJump();
            })
            .OnKill(EndJump)
            .SetUpdate(UpdateType.Normal)
            .OnUpdate(UpdateCallBack);
    }
    /// <summary>
    /// Example: with callBackTime 0.3 and duration 0.5, the abilities come back at 0.3 s while the
    /// player is still rising; if callBackTime is at least duration, EndJump re-enables them
    /// instead.
    /// </summary>
    void UpdateCallBack()
    {
        callBackTimer += Time.deltaTime;

        if (isCallBack && callBackTimer >= callBackTime)
        {
            isCallBack = false;

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardActivation(true);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(true);
        }
    }

    void EndJump()
    {
        checkLayer.SetPlatform(true);

        if (isCallBack)
        {
            isCallBack = false;

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardActivation(true);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(true);
        }

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward -= KillJump;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash -= KillJump;
    }
    /// <summary>
    /// DOKill on the player rigidbody kills the jump tween, whose OnKill already runs EndJump,
    /// before the direct EndJump call below.
    /// </summary>
    void KillJump()
    {
        playerRig2D.DOKill();

        EndJump();
    }
}
