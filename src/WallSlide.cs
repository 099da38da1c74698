/*
 * Checks every frame whether the player is pressed against a wall and sets isSlide, which WallJump
 * reads. Rays reach outward from both side edges of col2D. A slide needs input toward a side whose
 * ray hit, plus upward.isUpward and an active move device. Releasing input or leaving the wall
 * clears isSlide.
 */
using System.Collections;
using UnityEngine;

public class WallSlide : MonoBehaviour
{
    public bool isSlide; // 해당 오브젝트가 벽타기 활성화 여부

    private Player player;

    private Upward upward;

    private Dash dash;

    private Rigidbody2D rig;

    private CheckLayer checkLayer;

    [Header("Layer")]
    [SerializeField]
    private LayerMask layerMask; // 벽타기가 가능한 대상

    [SerializeField]
    private float rayDistance;

    public Collider2D col2D;

    private void Awake()
    {
        player = GetComponent<Player>();

        rig = GetComponent<Rigidbody2D>();

        checkLayer = GetComponent<CheckLayer>();
    }

    private void Start()
    {
        dash = SingletonBehaviour<EquipmentManager>.Instance.DashDevice;
        upward = SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice;
        StartCoroutine(Option());
    }

    private IEnumerator Option() // 입력시 벽타기
    {
        while (true)
        {
            float horizontal = SingletonBehaviour<InputManager>.Instance.GetHorizontal;

            // The rays start at the collider's side edges, so rayDistance is measured from the
            // surface, not from the center.
            Vector3 leftRayOffset = col2D.bounds.center + new Vector3(-col2D.bounds.extents.x, 0f, 0f);

            Vector3 rightRayOffset = col2D.bounds.center + new Vector3(col2D.bounds.extents.x, 0f, 0f);

            RaycastHit2D leftRay = Physics2D.Raycast(leftRayOffset, Vector2.left, rayDistance, layerMask);

            RaycastHit2D rightRay = Physics2D.Raycast(rightRayOffset, Vector2.right, rayDistance, layerMask);

            if (((horizontal > 0f && rightRay.collider != null) ||
                (horizontal < 0f && leftRay.collider != null)) &&
                upward.isUpward && SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.MoveActivation)
            {
                // A slide starts only once: while not already sliding, not dashing, and not
                // rising. For example, at a y velocity of -3 the vertical speed is zeroed and
                // upward.isJump is set.
                if (!isSlide && rig.velocity.y <= 0f && !dash.isDash)
                {
                    rig.velocity = new Vector2(rig.velocity.x, 0f);

                    isSlide = true;

                    upward.isJump = true;
                }
            }
            else
            {
                isSlide = false;
            }
            
            yield return null;
        }
    }
}
