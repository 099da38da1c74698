/*
 * Lets the player drop through one-way platforms by holding sit and pressing the ignore-platform
 * action. Update casts three rays down from the collider's bottom edge each frame; while idle it
 * records the hit collider and swaps the upward action for the ignore-platform action, and during
 * a drop it turns off the collider mask of every PlatformEffector2D hit. The JumpOff coroutine
 * starts a drop when isJumpOff becomes true and restores the masks and the platform flag once sit
 * is released or checkLayer.isDown is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Platform에서 Player가 하단 점프를 하는 스크립트
/// </summary>
public class PlatformJumpOff : MonoBehaviour
{
    private CheckLayer checkLayer;
    private Player player;
    /// <summary>
    /// Effectors whose collider mask was turned off during the current drop; the same effector can
    /// be added on several frames or by several rays.
    /// </summary>
    private List<PlatformEffector2D> platformList = new List<PlatformEffector2D>(16);
    private Collider2D col2D;
    [SerializeField] private Collider2D ignoreCol2D;
    [SerializeField] private LayerMask layerMask;
    private bool isJumpOff = false;
    private Collider2D ignore2D;

    private void Awake()
    {
        player = GetComponent<Player>();
        col2D = GetComponent<Collider2D>();
        checkLayer = GetComponent<CheckLayer>();
    }

    private void Start()
    {
        StartCoroutine(JumpOff());
    }

    private void Update()
    {
        Vector3 rayOriginCenter = col2D.bounds.center + new Vector3(0, -col2D.bounds.extents.y, 0);
        RaycastHit2D checkRay1 = Physics2D.Raycast(rayOriginCenter, Vector2.down, checkLayer.rayDistance, layerMask);
        RaycastHit2D checkRay2 = Physics2D.Raycast(rayOriginCenter - new Vector3(col2D.bounds.extents.x, 0, 0), Vector2.down, checkLayer.rayDistance, layerMask);
        RaycastHit2D checkRay3 = Physics2D.Raycast(rayOriginCenter + new Vector3(col2D.bounds.extents.x, 0, 0), Vector2.down, checkLayer.rayDistance, layerMask);

        // With the player input map disabled, no drop is started or extended this frame.
        if (!SingletonBehaviour<InputManager>.Instance.GetInput.Player.enabled)
            return;

        // During a drop, effectors reached by any ray on the way down are switched off too, not
        // only the first platform.
        if (isJumpOff)
        {
            if (checkRay1.collider != null && checkRay1.collider.TryGetComponent(out PlatformEffector2D platformEffector2D))
            {
                platformEffector2D.useColliderMask = false;
                platformList.Add(platformEffector2D);
            }

            if (checkRay2.collider != null && checkRay2.collider.TryGetComponent(out PlatformEffector2D platformEffector2D1))
            {
                platformEffector2D1.useColliderMask = false;
                platformList.Add(platformEffector2D1);
            }

            if (checkRay3.collider != null && checkRay3.collider.TryGetComponent(out PlatformEffector2D platformEffector2D2))
            {
                platformEffector2D2.useColliderMask = false;
                platformList.Add(platformEffector2D2);
            }
        }

        else
        {
            // Rays are tried center, then left, then right, and the first hit wins while sit is
            // held above 0.5; without that, the upward and ignore-platform actions are swapped
            // back.
            if (checkRay1.collider != null && SingletonBehaviour<InputManager>.Instance.SitAction.ReadValue<float>() > 0.5f)
            {
                ignoreCol2D = checkRay1.collider;
                SingletonBehaviour<InputManager>.Instance.UpwardAction.Disable();
                SingletonBehaviour<InputManager>.Instance.IgnorePlatform.Enable();
            }
            else if (checkRay2.collider != null && SingletonBehaviour<InputManager>.Instance.SitAction.ReadValue<float>() > 0.5f)
            {
                ignoreCol2D = checkRay2.collider;
                SingletonBehaviour<InputManager>.Instance.UpwardAction.Disable();
                SingletonBehaviour<InputManager>.Instance.IgnorePlatform.Enable();
            }
            else if (checkRay3.collider != null && SingletonBehaviour<InputManager>.Instance.SitAction.ReadValue<float>() > 0.5f)
            {
                ignoreCol2D = checkRay3.collider;
                SingletonBehaviour<InputManager>.Instance.UpwardAction.Disable();
                SingletonBehaviour<InputManager>.Instance.IgnorePlatform.Enable();
            }
            else
            {
                ignoreCol2D = null;
                SingletonBehaviour<InputManager>.Instance.UpwardAction.Enable();
                SingletonBehaviour<InputManager>.Instance.IgnorePlatform.Disable();
            }

            // A drop starts only on the frame IgnorePlatform triggers while a platform is
            // recorded.
            if (ignoreCol2D != null && SingletonBehaviour<InputManager>.Instance.IgnorePlatform.triggered)
            {
                InputJumpOff(ignoreCol2D);
            }
        }
    }

    private void InputJumpOff(Collider2D _ignoreCol2D)
    {
        ignore2D = _ignoreCol2D;
        isJumpOff = true;
    }

    private IEnumerator JumpOff()
    {
        while(true)
        {
            yield return new WaitUntil(() => { return isJumpOff; });

            // The platform flag is turned off before the wait and back on after the masks return,
            // bracketing the whole drop.
            checkLayer.SetPlatform(false);

            // Cleared when the drop begins, before Update adds to it, so only this drop's
            // effectors are restored.
            platformList.Clear();

            // Ending needs sit below 0.1 while starting needed it above 0.5, so sit eased back to
            // 0.3 keeps the drop going.
            yield return new WaitUntil(() => { return SingletonBehaviour<InputManager>.Instance.SitAction.ReadValue<float>() < 0.1f || checkLayer.isDown; });

            // Duplicate entries just set the same effector twice.
            for (int i = 0; i < platformList.Count; i++)
                platformList[i].useColliderMask = true;

            checkLayer.SetPlatform(true);

            // Cleared last, so Update keeps adding effectors until the restore has run.
            isJumpOff = false;

            yield return null;
        }
    }
}
