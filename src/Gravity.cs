/*
 * Sets the player's Rigidbody2D gravity scale every physics step from its vertical motion and
 * device state. Awake caches sibling components, Start fetches the dash and upward devices from
 * the equipment manager and starts the Option loop, which picks exactly one scale per fixed step
 * while checkLayer.isDown is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 플레이어의 중력 상태를 변경하는 스크립트
/// </summary>
public class Gravity : MonoBehaviour
{
    [Header("Gravity")]
    public float gravity;
    /// <summary>
    /// Scales gravity while falling, and half of it applies while rising with the upward input
    /// released: with gravity 2 and fallMultiplier 3, falling uses 6 and that rising case uses 3.
    /// </summary>
    public float fallMultiplier;
    public float slideGravity;

    [Header("Device")]
    private Dash dash;
    private Upward upward;

    [Header("Player")]
    private CheckLayer checkLayer;
    private Rigidbody2D rig;
    private WallSlide wallSlide;

    private void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
        checkLayer = GetComponent<CheckLayer>();
        wallSlide = GetComponent<WallSlide>();
    }

    private void Start()
    {
        dash = SingletonBehaviour<EquipmentManager>.Instance.DashDevice;
        upward = SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice;

        StartCoroutine(Option());
    }

    private IEnumerator Option()
    {
        WaitForFixedUpdate wffu = new();
        while(true)
        {
            // When isDown is true the last scale is left untouched, so a value set through
            // SetGravity lasts only then; otherwise it is overwritten at the next fixed step.
            if(!checkLayer.isDown)
            {
                // Fly or Warp upward and any dash other than Physics both zero gravity, so the
                // motion is not pulled down mid-move.
                if(upward.isTryUpward && (upward.upwardType == UpwardType.Fly || upward.upwardType == UpwardType.Warp) || 
                    dash.isDash && dash.dashType != DashType.Physics)
                {
                    rig.gravityScale = 0;
                }

                else if (rig.velocity.y < 0 && wallSlide.isSlide)
                {
                    rig.gravityScale = slideGravity;
                }

                else if(rig.velocity.y < 0)
                {
                    rig.gravityScale = gravity * fallMultiplier;
                }

                else if(rig.velocity.y > 0 && SingletonBehaviour<InputManager>.Instance.UpwardAction.ReadValue<float>() <= 0.5f)
                {
                    rig.gravityScale = gravity * (fallMultiplier * 0.5f);
                }

                else
                {
                    rig.gravityScale = gravity;
                }
            }

            yield return wffu;
        }
    }

    public void SetGravity(float _gravity)
    {
        rig.gravityScale = _gravity;
    }
}
