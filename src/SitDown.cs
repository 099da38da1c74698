/*
 * Keeps the player crouched while the sit input is held on the ground. An endless coroutine waits
 * for sit input above 0.5 while grounded and while the equipment's move device allows movement. It
 * then loops each frame setting move.isSitDown. On the first such frame it starts the sit
 * animation, clamps horizontal speed to the crouched cap and switches the collision range to Sit.
 * Releasing the input, rising or leaving the ground restores the standing state.
 */
using System.Collections;
using UnityEngine;

public class SitDown : MonoBehaviour
{
    private Player player;
    private Rigidbody2D rigid2D;
    private Animator playerAni;
    private Move move;
    private CheckLayer checkLayer;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        rigid2D = player.gameObject.GetComponent<Rigidbody2D>();
        playerAni = player.transform.GetChild(0).GetComponent<Animator>();
        move = transform.GetComponent<Move>();
        checkLayer = player.gameObject.GetComponent<CheckLayer>();
    }

    private void Start()
    {
        StartCoroutine(Sit());
    }

    IEnumerator Sit()
    {
        var waitUntil = new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.SitAction.ReadValue<float>() > 0.5f && checkLayer.isDown && SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.MoveActivation);

        while (true)
        {
            yield return waitUntil;

            while (SingletonBehaviour<InputManager>.Instance.SitAction.ReadValue<float>() > 0.5f && rigid2D.velocity.y <= 0.01f && checkLayer.isDown)
            {
                move.isSitDown = true;
                if (!playerAni.GetBool("sit"))
                {
                    playerAni.SetBool("sit", true);
                    // With MaxSpeed 5 and SitMultiplier 0.5, vx 4 becomes 2.5; vertical velocity
                    // is unchanged.
                    rigid2D.velocity = new Vector2(Mathf.Clamp(rigid2D.velocity.x, move.MaxSpeed * move.SitMultiplier * -1, move.MaxSpeed * move.SitMultiplier), rigid2D.velocity.y);
                    player.SetCollisionRange(CollisionRange.Sit);
                }
                yield return null;
            }
            playerAni.SetBool("sit", false);
            player.SetCollisionRange(CollisionRange.Stand);
            move.isSitDown = false;
            // Lets a frame pass before the wait condition is tested again.
            yield return null;
        }

    }
}
