/*
 * Tracks each frame whether the player is on the ground or in the air, and updates Upward's jump
 * fields and the jump animator parameters to match. Start runs one endless coroutine. On the first
 * grounded frame after being airborne, it zeroes gravity, reapplies the horizontal speed
 * remembered from the air, snaps the body onto ground found by three downward raycasts and spawns
 * a landing effect. Every grounded frame then clears the jump flags and refills the jump count or
 * fly time according to upward.upwardType. Airborne frames add to flight time and pass vertical
 * velocity to the animator.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

public class DetectUpward : MonoBehaviour
{
    private Player player;
    private Upward upward;
    private Rigidbody2D playerRig;
    private Collider2D playerCol2D;
    private CheckLayer checkLayer;
    private Animator playerAni;
    private WallSlide wallSlide;

    [Header("Cinemachine")]
    [SerializeField]
    private CinemachineImpulseSource impulseSource;
    [SerializeField]
    private float impulsePower;


    private void Awake()
    {
        // Upward lives on this object's parent, unlike the player components found by tag.
        upward = transform.parent.GetComponent<Upward>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        playerRig = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
        playerCol2D = GameObject.FindWithTag("Player").GetComponent<Collider2D>();
        checkLayer = GameObject.FindWithTag("Player").GetComponent<CheckLayer>();
        wallSlide = player.gameObject.GetComponent<WallSlide>();
        playerAni = GameObject.FindWithTag("Player").transform.GetChild(0).GetComponent<Animator>();
    }

    private void Start()
    {
        StartCoroutine(Option());
    }

    /// <summary>
    /// Makes the snap-to-ground step run once per landing; it resets as soon as the player leaves
    /// the ground.
    /// </summary>
    private bool isLanding = false;
    /// <summary>
    /// Last horizontal velocity seen while airborne, reapplied on landing.
    /// </summary>
    private float speed = 0f;
    /// <summary>
    /// Seconds spent airborne, with wall-slide time excluded; reset on landing.
    /// </summary>
    private float flightTime = 0f;
    IEnumerator Option()
    {
        while (true)
        {
            // Grounded requires ground contact, no upward attempt and vertical velocity below
            // 0.001. A frame that touches ground but is still rising enters neither branch.
            if (checkLayer.isDown && !upward.isTryUpward && playerRig.velocity.y < 0.001f)
            {
                if (!isLanding)
                {
                    isLanding = true;
                    flightTime = 0f;

                    playerRig.gravityScale = 0f;

                    // The remembered x speed is reapplied only while player input is enabled, and
                    // vertical velocity is cut to zero.
                    if(SingletonBehaviour<InputManager>.Instance.IsInputPlayer)
                        playerRig.velocity = new Vector2(speed, 0);

                    // Rays start from the bottom-center of the collider's bounds.
                    var playerPos = playerCol2D.bounds.center - new Vector3(0f, playerCol2D.bounds.extents.y, 0f);
                    var hit = Physics2D.Raycast(playerPos, Vector2.down, checkLayer.rayDistance, checkLayer.layerMask);
                    // The side rays start beyond the collider's half-width by
                    // CheckLayer.horizontalDistance, so ground under either edge still counts.
                    var hit1 = Physics2D.Raycast(playerPos - new Vector3(playerCol2D.bounds.extents.x + checkLayer.horizontalDistance, 0f, 0f), Vector2.down, checkLayer.rayDistance, checkLayer.layerMask);
                    var hit2 = Physics2D.Raycast(playerPos + new Vector3(playerCol2D.bounds.extents.x + checkLayer.horizontalDistance, 0f, 0f), Vector2.down, checkLayer.rayDistance, checkLayer.layerMask);

                    if (hit.collider != null || hit1.collider != null || hit2.collider != null)
                    {
                        float finalY = 0f;
                        // The center hit wins, then left, then right. finalY places the collider's
                        // bottom on the hit point, corrected for the collider offset: a hit at y 2
                        // with extents.y 0.5 and offset.y 0.1 gives 2.4.
                        if (hit.collider != null)
                        {
                            finalY = hit.point.y + playerCol2D.bounds.extents.y - playerCol2D.offset.y;
                        }
                        else if (hit1.collider != null)
                        {
                            finalY = hit1.point.y + playerCol2D.bounds.extents.y - playerCol2D.offset.y;
                        }
                        else if (hit2.collider != null)
                        {
                            finalY = hit2.point.y + playerCol2D.bounds.extents.y - playerCol2D.offset.y;
                        }

                        // The body is lifted a further 70% of the ray distance above that point.
                        // The UpwardEnd pooled effect is parented to the player's parent.
                        var position = new Vector3(playerRig.transform.position.x, finalY + checkLayer.rayDistance* 0.7f, playerRig.transform.position.z);
                        playerRig.position = position;
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("UpwardEnd", position, playerRig.transform.parent);
                    }
                }

                upward.isUpward = false;
                upward.isJump = false;

                playerAni.SetFloat("velo", 0f);
                playerAni.SetBool("JumpOn", false);

                // Physics and Position types refill the jump counter. Fly refills flyTime to count
                // times UpwardTime, for example 2 × 0.5 s = 1 s. Other types are left unchanged.
                if (upward.upwardType == UpwardType.Physics || upward.upwardType == UpwardType.Position)
                {
                    upward.upwardCount = upward.MaxUpwardCount;
                }
                else if (upward.upwardType == UpwardType.Fly)
                {
                    upward.flyTime = upward.MaxUpwardCount * upward.UpwardTime;
                }
            }
            else if (!checkLayer.isDown)
            {
                isLanding = false;
                upward.isUpward = true;
                // Time on a wall is not counted as flight.
                if (wallSlide.isSlide)
                {
                    flightTime = 0f;
                }
                else
                {
                    flightTime += Time.deltaTime;
                }

                speed = playerRig.velocity.x;

                playerAni.SetFloat("velo", playerRig.velocity.y);
                playerAni.SetBool("JumpOn", true);
            }

            yield return null;
        }
    }
}
