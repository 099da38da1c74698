/*
 * Runs a wall jump from a coroutine started in Start. Each pass waits for an upward press while
 * WallSlide reports a slide, spawns a pooled effect at the player, then launches the body upward
 * and opposite the held direction.
 */
using System.Collections;
using UnityEngine;

public class WallJump : MonoBehaviour
{
    [SerializeField]
    private float horizontalPower;

    [SerializeField]
    private float verticalPower;

    private WallSlide wallSlide;

    private Player player;

    private Rigidbody2D rig;

    private CheckLayer checkLayer;

    private float horizontal;

    private void Awake()
    {
        player = GetComponent<Player>();

        wallSlide = GetComponent<WallSlide>();

        rig = GetComponent<Rigidbody2D>();

        checkLayer = GetComponent<CheckLayer>();
    }

    private void Start()
    {
        StartCoroutine(Jump());
    }

    private bool InputWallJump() // 벽점프가 가능한 입력 체크
    {
        // All three must hold in the same frame: the upward device active, the upward action
        // triggered, and the player sliding.
        if (SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.UpwardActivation &&
            SingletonBehaviour<InputManager>.Instance.UpwardAction.triggered &&
            wallSlide.isSlide) return true;

        return false;
    }

    private IEnumerator Jump()
    {
        while (true)
        {
            yield return new WaitUntil(() => InputWallJump());

            horizontal = SingletonBehaviour<InputManager>.Instance.GetHorizontal;

            GameObject obj = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("WallJump", transform.position, null);

            // 해당 오브젝트 x값 낸다
            obj.transform.localScale = new Vector3(horizontal * -1 * Mathf.Abs(obj.transform.localScale.x),
                    obj.transform.localScale.y, obj.transform.localScale.z);

            // Velocity is cleared so the jump is the same at any fall speed. With horizontal 1,
            // horizontalPower 5 and verticalPower 8, the impulse is (-5, 8).
            rig.velocity = Vector2.zero;

            rig.AddForce(new Vector2(horizontal * -1f * horizontalPower, verticalPower), ForceMode2D.Impulse);

            yield return null;
        }
    }
}
