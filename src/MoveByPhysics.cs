/*
 * Moves the player horizontally by applying forces to its Rigidbody2D, using values from the Move
 * component on this object. Start launches four endless coroutines. InputMoveKey samples input
 * every frame and sets move.isTryMove. Move pushes toward the input during the physics step while
 * below the speed cap. LimitSpeed brakes with a cubic force when above the cap. Physics switches
 * linear drag between ground, air and active running. The shared horizontal field carries each
 * input sample from the first coroutine to the others.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class MoveByPhysics : MonoBehaviour
{
    private Move move;
    private Player player;
    private Animator playerAni;
    private CheckLayer checkLayer;
    private Rigidbody2D rig;

    private float horizontal;

    private void Awake()
    {
        move = transform.GetComponent<Move>();

        var player = GameObject.FindWithTag("Player");
        playerAni = player.transform.GetChild(0).GetComponent<Animator>();
        this.player = player.GetComponent<Player>();
        checkLayer = player.GetComponent<CheckLayer>();
        rig = player.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        StartCoroutine(InputMoveKey());
        StartCoroutine(Move());
        StartCoroutine(LimitSpeed());
        StartCoroutine(Physics());
    }

    IEnumerator InputMoveKey()
    {
        while (true)
        {
            horizontal = SingletonBehaviour<InputManager>.Instance.GetHorizontal;
            // Trying to move needs both non-zero input and movement being allowed.
            if (horizontal != 0 && move.MoveActivation)
            {
                move.isTryMove = true;
            }
            else
            {
                move.isTryMove = false;
            }

            yield return null;
        }
    }
    IEnumerator Move()
    {
        // Resumes only while movement is allowed and input is held; each push is followed by a
        // wait for the fixed update.
        var waitUntil = new WaitUntil(() => move.MoveActivation && move.isTryMove);

        while (true)
        {
            yield return waitUntil;

            // x축 이동
            if (((!checkLayer.isLeft || !(horizontal < 0f)) && (!checkLayer.isRight || !(horizontal > 0f))) || checkLayer.isDown)
            {
                // No force is applied while touching a wall on the side the input points to,
                // unless grounded. Sitting scales both the cap and the force by SitMultiplier.
                if (move.isSitDown)
                {
                    // Force is added only below the cap, so there is no thrust past the limit; any
                    // excess is braked by LimitSpeed.
                    if (Mathf.Abs(rig.velocity.x) < move.MaxSpeed * move.SitMultiplier)
                    {
                        rig.AddForce(Vector2.right * horizontal * move.MoveSpeed * move.SitMultiplier);
                    }
                }
                else
                {
                    if (Mathf.Abs(rig.velocity.x) < move.MaxSpeed)
                    {
                        rig.AddForce(Vector2.right * (horizontal * move.MoveSpeed));
                    }
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator LimitSpeed()
    {
        while (true)
        {
            if (move.isSitDown)
            {
                if (Mathf.Abs(rig.velocity.x) > move.MaxSpeed * move.SitMultiplier)
                {
                    // Brakes against the motion with force MoveSpeed × (|vx| / cap)³. With cap 4
                    // and vx 6 the ratio is 1.5, so the force is 3.375 × MoveSpeed.
                    int dir = rig.velocity.x > 0 ? 1 : -1;
                    rig.AddForce(Vector2.right * (dir * -1 * GetLimitSpeed(Mathf.Abs(rig.velocity.x) / (move.MaxSpeed * move.SitMultiplier)) * move.MoveSpeed * move.SitMultiplier));
                }
            }
            else
            {
                if (Mathf.Abs(rig.velocity.x) > move.MaxSpeed)
                {
                    int dir = rig.velocity.x > 0 ? 1 : -1;
                    rig.AddForce(Vector2.right * (dir * -1) * GetLimitSpeed(Mathf.Abs(rig.velocity.x) / move.MaxSpeed) * move.MoveSpeed);
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Clamps the ratio to 5 before cubing it, so the braking factor peaks at 125.
    /// </summary>
    float GetLimitSpeed(float velocity)
    {
        velocity = velocity > 5f ? 5f : velocity;
        return velocity * velocity * velocity;
    }

    IEnumerator Physics()
    {
        var waitForFixedUpdate = new WaitForFixedUpdate();
        while (true)
        {
            if (checkLayer.isDown)
            {
                // On the ground, full drag applies when movement is disabled, input is weaker than
                // 0.4, or input opposes velocity; otherwise drag is 0, so running meets no
                // resistance.
                bool isOppsite = (horizontal > 0f && rig.velocity.x < 0f) || (horizontal < 0f && rig.velocity.x > 0f);
                if (!move.MoveActivation || Mathf.Abs(horizontal) < 0.4f || isOppsite)
                {
                    rig.drag = move.LinerDrag;
                }
                else
                {
                    rig.drag = 0;
                }
            }
            else
            {
                // In the air only 5% of the drag applies.
                rig.drag = move.LinerDrag * 0.05f;
            }

            yield return waitForFixedUpdate;
        }
    }
}
