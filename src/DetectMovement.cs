/*
 * Drives the player's walk, turn, push and dust animation state from input and rigidbody motion,
 * and raises the start and end movement callbacks on Move and on the equipment ability's Move.
 * Awake caches components from the Player-tagged object, including the Animator on its first
 * child. Start then launches two endless coroutines that run once per frame. Test flips the facing
 * when input opposes it and holds the "turn" flag until horizontal velocity follows the new
 * direction. Check decides whether the player has come to rest, keeps Move.isMove, the "walk"
 * float and the "push" flag up to date, and stores the position for the next frame's comparison.
 */
using System.Collections;
using UnityEngine;

public class DetectMovement : MonoBehaviour
{
    /// <summary>
    /// Position from the end of the previous Check pass; it starts at the origin, so the first
    /// frame compares against (0,0).
    /// </summary>
    private Vector2 lastPos = Vector2.zero;

    /// <summary>
    /// Taken from this object, while the other references come from the Player-tagged object, so
    /// this component must share a GameObject with Move.
    /// </summary>
    private Move move;
    private Rigidbody2D rig;
    private Animator playerAni;
    private Player player;
    private CheckLayer checkLayer;
    private WallSlide wallSlide;

    Transform playerTrans;

    private void Awake()
    {
        move = transform.GetComponent<Move>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        checkLayer = player.gameObject.GetComponent<CheckLayer>();
        wallSlide = player.gameObject.GetComponent<WallSlide>();
        playerTrans = player.transform;
        playerAni = player.transform.GetChild(0).GetComponent<Animator>();
        rig = player.gameObject.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        StartCoroutine(Test());
        StartCoroutine(Check());
    }

    IEnumerator Test()
    {
        float horizontal = 0f;
        while (true)
        {
            horizontal = SingletonBehaviour<InputManager>.Instance.GetHorizontal;

            if (move.MoveActivation)
            {
                // Facing reverses when input points against the current direction, or on any
                // horizontal input while wall sliding. During a dash this block is skipped and
                // control falls through to the turn handling below.
                if ((horizontal > 0f && player.GetDirection() < 0) || (horizontal < 0f && player.GetDirection() > 0) || (wallSlide.isSlide && horizontal != 0f))
                {
                    if (!SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash)
                    {
                        // While wall sliding the sign is inverted, so input 1 sets direction -1.
                        // The float input is cast to int, truncating toward zero.
                        player.SetDirection((int)horizontal * (wallSlide.isSlide ? -1 : 1));

                        // The turn animation plays only when reversing at speed: |vx| of at least
                        // 3, with neither jump nor dash active.
                        if (Mathf.Abs(rig.velocity.x) >= 3f && !playerAni.GetBool("JumpOn") && !playerAni.GetBool("dash"))
                        {
                            playerAni.SetBool("turn", true);
                        }

                        // Yielding and continuing skips the turn-release check on this frame, so a
                        // flag just set survives at least one frame.
                        yield return null;
                        continue;
                    }
                }

                if (playerAni.GetBool("turn"))
                {
                    // The turn ends once velocity no longer opposes the facing. Facing right with
                    // vx = -0.5 is above -1, so the flag clears; at vx = -2 it stays set and dust
                    // spawns.
                    if ((rig.velocity.x > -1f && player.GetDirection() > 0) || (rig.velocity.x < 1f && player.GetDirection() < 0))
                    {
                        playerAni.SetBool("turn", false);
                    }
                    else
                    {
                        if (checkLayer.isDown)
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("Dust", player.transform.position, null);

                        // This wait spaces dust puffs 0.1 s apart while the skid continues, and
                        // dust appears only when grounded.
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
            yield return null;
        }
    }

    IEnumerator Check()
    {
        float timer = 0f;
        float horizontal = 0f;

        while (true)
        {
            // Marks frames on which the rest test ran; while it stays false the player counts as
            // moving.
            bool isStopCheck = false;
            if (!move.isTryMove)
            {
                if (rig.velocity.sqrMagnitude < 0.15f)
                {
                    // This compares the squared distances of the last and current positions from
                    // the origin, not the distance between them, using the same 0.15 threshold as
                    // the velocity test.
                    if (Mathf.Abs(lastPos.sqrMagnitude - playerTrans.position.sqrMagnitude) < 0.15f)
                    {
                        isStopCheck = true;
                        timer = 0f;
                        // Both conditions must hold without a break for 0.05 s. If either fails,
                        // the loop exits early with the timer below 0.05, and that pass declares
                        // neither a stop nor movement.
                        while (timer < 0.05f && (rig.velocity.sqrMagnitude < 0.15f && Mathf.Abs(lastPos.sqrMagnitude - playerTrans.position.sqrMagnitude) < 0.15f))
                        {
                            timer += Time.deltaTime;
                            yield return null;
                        }

                        if (timer >= 0.05f)
                        {
                            // The endMove callbacks fire only on the change from moving to
                            // stopped, not on every idle frame.
                            if (move.isMove)
                            {
                                move.endMove?.Invoke();
                                SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.endMove?.Invoke();
                            }
                            playerAni.SetFloat("walk", 0f);
                            move.isMove = false;
                        }
                    }
                }
            }

            // This runs when input is held or the first rest test failed; startMove fires only on
            // the first such frame.
            if (!isStopCheck)
            {
                if (!move.isMove)
                {
                    move.startMove?.Invoke();
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.startMove?.Invoke();
                }
                // While input is held, walk gets MaxSpeed, with exactly 3 replaced by 3.0001;
                // otherwise it takes the actual |vx|, so coasting animates at its real speed.
                playerAni.SetFloat("walk", move.isTryMove ? (move.MaxSpeed == 3f ? 3.0001f : move.MaxSpeed) : Mathf.Abs(rig.velocity.x));
                move.isMove = true;
            }

            horizontal = SingletonBehaviour<InputManager>.Instance.GetHorizontal;
            // Push shows when pressing into a wall reported by CheckLayer's middle checks on that
            // side, while not dashing and not rising faster than 0.1.
            if ((horizontal > 0f && checkLayer.isRightMiddle) || (horizontal < 0f && checkLayer.isLeftMiddle))
            {
                if (!SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash)
                {
                    if (rig.velocity.y <= 0.1f && !SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash)
                        playerAni.SetBool("push", true);
                    else
                        playerAni.SetBool("push", false);
                }
                else
                {
                    playerAni.SetBool("push", false);
                }
            }
            else
            {
                playerAni.SetBool("push", false);
            }

            // lastPos is refreshed only after the rest test has used the previous frame's value.
            if (!lastPos.Equals(playerTrans.position))
            {
                lastPos = playerTrans.position;
            }


            yield return null;
        }
    }
}
