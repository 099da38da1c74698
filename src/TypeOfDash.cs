/*
 * Runs the player's dash for the Dash device on the parent object, picking one mode in Start from
 * dash.dashType. Physics, Position, Teleport and IncreaseSpeed each start a looping coroutine.
 * Each waits for dash input and the device's conditions, uses dash charges, drives the player's
 * rigidbody and toggles the dash animation and child effects. It also fires both the device's and
 * the equipment ability's start and end callbacks. UpwardCountPlus and MassChange instead apply a
 * one-off bonus in Start that OnDestroy reverses, and CooldownTime refills the charges the
 * coroutines spend.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class TypeOfDash : MonoBehaviour
{
    Rigidbody2D rig;
    CheckLayer checkLayer;
    KnockBack knockBack;
    Player player;
    Collider2D playerCol2D;
    WallSlide wallSlide;
    Animator playerAni;
    float defaultMass;

    [Header("Effect")]
    GameObject[] dashEffects;


    [Header("Device")]
    Dash dash;
    Move move;
    Upward upward;
    /// <summary>
    /// Captured in Start so OnDestroy undoes the bonus that was actually applied, even if
    /// dash.dashType changes later.
    /// </summary>
    DashType currentDashType;

    void Awake()
    {
        GameObject player = GameObject.FindWithTag("Player");
        this.player = player.GetComponent<Player>();
        rig = player.GetComponent<Rigidbody2D>();
        playerCol2D = player.GetComponent<Collider2D>();
        wallSlide = player.GetComponent<WallSlide>();
        checkLayer = player.GetComponent<CheckLayer>();
        knockBack = player.GetComponent<KnockBack>();
        dashEffects = new GameObject[transform.childCount];
        for (int i = 0; i < dashEffects.Length; i++)
            dashEffects[i] = transform.GetChild(i).gameObject;
        playerAni = player.transform.GetChild(0).GetComponent<Animator>();

        // Start reads dash.dashType, so the parent object must carry a Dash component.
        dash = transform.parent.GetComponent<Dash>();

    }

    void Start()
    {
        currentDashType = dash.dashType;
        switch (currentDashType)
        {
            case DashType.Physics:
                StartCoroutine(Physics());
                break;
            case DashType.Position:
                StartCoroutine(Position());
                break;
            case DashType.Teleport:
                StartCoroutine(Teleport());
                break;
            case DashType.IncreaseSpeed:
                StartCoroutine(IncreaseSpeed());
                break;
            case DashType.UpwardCountPlus:
                // Adds two to the player's upward count for as long as this component exists;
                // OnDestroy removes the same two.
                player.upwardCount += 2;
                break;
            case DashType.MassChange:
                // The null-conditional skips the bonus when no equipment manager instance exists;
                // OnDestroy applies the matching -0.1.
                SingletonBehaviour<EquipmentManager>.Instance?.Ability.Upward.SetUpwardPower(0.1f, true);
                break;
        }
    }
    void OnDestroy()
    {
        switch (currentDashType)
        {
            case DashType.UpwardCountPlus:
                player.upwardCount -= 2;
                break;
            case DashType.MassChange:
                SingletonBehaviour<EquipmentManager>.Instance?.Ability.Upward.SetUpwardPower(-0.1f, true);
                break;
        }
    }
    IEnumerator Physics()
    {
        // Passes only on the frame the action triggers, with the device enabled, a charge left, no
        // dash running and, for ground-only dashes, the player on the ground.
        WaitUntil tryDash = new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.DashAction.triggered && dash.DashActivation && dash.dashCount > 0 && !dash.isDash && (dash.dashOnlyGround ? checkLayer.isDown : true));
        float dir = 0;
        while (true)
        {
            yield return tryDash;

            dash.isDash = true;
            // The charge is spent when the dash starts, which lets CooldownTime see dashCount
            // below the maximum and begin refilling.
            dash.dashCount -= 1;

            // Horizontal input sets the direction unless the player is wall sliding or gives no
            // input, in which case the current facing is used.
            if (Input.GetAxisRaw("Horizontal") != 0)
            {
                if (wallSlide.isSlide) dir = player.GetDirection();
                else dir = Input.GetAxisRaw("Horizontal");
            }
            else
            {
                dir = player.GetDirection();
            }



            playerAni.SetBool("dash", true);
            // Effect and wave follow the facing direction, which can differ from dir when the
            // input points against the facing.
            dashEffects[0].transform.localScale = new Vector3(player.GetDirection(), dashEffects[0].transform.localScale.y, 1f);
            for (int i = 0; i < dashEffects[0].transform.childCount; i++)
                dashEffects[0].transform.GetChild(i).localScale = new Vector3(player.GetDirection(), 1f, 1f);
            dashEffects[0].gameObject.SetActive(true);

            GameObject wave = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DashWave", transform.position, player.transform.parent);
            wave.transform.localScale = new Vector3(wave.transform.localScale.x, player.GetDirection() * -1, wave.transform.localScale.z);

            dash.startDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash?.Invoke();

            // The dash is a single knockback impulse, and the dash state then lasts DashPower x
            // 0.05 seconds, so a power of 20 holds it for 1 second.
            player.KnockBack(Vector2.right * dir, dash.DashPower, false);
            float timer = 0;
            while (timer < dash.DashPower * 0.05f)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            playerAni.SetBool("dash", false);
            dash.isDash = false;
            dashEffects[0].SetActive(false);

            dash.endDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.endDash?.Invoke();
            yield return null;
        }
    }

    IEnumerator Position()
    {
        WaitUntil tryDash = new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.DashAction.triggered && dash.DashActivation && dash.dashCount > 0 && !dash.isDash && (dash.dashOnlyGround ? checkLayer.isDown : true));
        Vector2 velocity = Vector2.zero;
        float timer = 0;
        int dir = 0;
        while (true)
        {
            yield return tryDash;

            dash.isDash = true;
            dash.dashCount -= 1;
            timer = 0;
            if (SingletonBehaviour<InputManager>.Instance.GetHorizontal != 0)
            {
                if (wallSlide.isSlide) dir = player.GetDirection();
                else dir = SingletonBehaviour<InputManager>.Instance.GetHorizontal;
            }
            else
            {
                dir = player.GetDirection();
            }
            // Saves the pre-dash horizontal speed pointed along dir, without vertical speed, for
            // restoring afterwards: -3 with dir 1 becomes 3.
            velocity = new Vector2(dir * Mathf.Abs(rig.velocity.x), 0);
            // Unlike Physics, this mode turns the player to face dir, so the effects and wave
            // match the dash direction.
            player.SetDirection(dir);



            playerAni.SetBool("dash", true);
            dashEffects[0].transform.localScale = new Vector3(player.GetDirection(), dashEffects[0].transform.localScale.y, 1f);
            for (int i = 0; i < dashEffects[0].transform.childCount; i++)
                dashEffects[0].transform.GetChild(i).localScale = new Vector3(player.GetDirection(), 1f, 1f);
            dashEffects[0].SetActive(true);

            GameObject wave = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DashWave", transform.position, player.transform.parent);
            wave.transform.localScale = new Vector3(wave.transform.localScale.x, Mathf.Abs(wave.transform.localScale.y) * player.GetDirection() * -1, wave.transform.localScale.z);

            dash.startDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash?.Invoke();

            // Moves DashPower units over dashTime seconds: with power 6 and time 0.3, each physics
            // step moves 20 x deltaTime units along dir.
            float divide = 1 / dash.dashTime;
            float limitDistance = 0;

            // Ends on distance, elapsed time or the device being disabled mid-dash. Each step
            // zeroes velocity so only MovePosition moves the player, then waits for the next
            // physics step.
            while (limitDistance < dash.DashPower && timer < dash.dashTime && dash.DashActivation)
            {
                rig.velocity = Vector2.zero;
                float distance = dir * dash.DashPower * divide * Time.deltaTime;
                limitDistance += distance;
                if (limitDistance > dash.DashPower) distance -= limitDistance - dash.DashPower;
                rig.MovePosition(rig.position + Vector2.right * distance);
                timer += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }

            // Restores the saved horizontal velocity, then replaces it with the result of the
            // player's SetVelocityLimit.
            rig.velocity = velocity;
            rig.velocity = player.SetVelocityLimit(true, false);
            playerAni.SetBool("dash", false);
            dashEffects[0].SetActive(false);
            dash.isDash = false;
            dash.endDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.endDash?.Invoke();

            yield return null;
        }
    }
    IEnumerator Teleport()
    {
        WaitUntil tryDash = new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.DashAction.triggered && dash.DashActivation && dash.dashCount > 0 && !dash.isDash && (dash.dashOnlyGround ? checkLayer.isDown : true));
        Vector2 velocity = Vector2.zero;
        float timer = 0;
        float dir = 0;

        while (true)
        {
            yield return tryDash;

            dash.startDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash?.Invoke();
            // Upward is switched off for the whole teleport and switched back on after the dash
            // ends.
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardActivation(false);

            dash.isDash = true;
            dash.dashCount -= 1;
            timer = 0;
            if (Input.GetAxisRaw("Horizontal") != 0)
            {
                if (wallSlide.isSlide) dir = player.GetDirection();
                else dir = Input.GetAxisRaw("Horizontal");
            }
            else
            {
                dir = player.GetDirection();
            }
            velocity = new Vector2(dir * Mathf.Abs(rig.velocity.x), 0);


            playerAni.SetBool("dash", true);
            dashEffects[0].transform.localScale = new Vector3(player.GetDirection(), dashEffects[0].transform.localScale.y, 1f);
            for (int i = 0; i < dashEffects[0].transform.childCount; i++)
                dashEffects[0].transform.GetChild(i).localScale = new Vector3(player.GetDirection(), 1f, 1f);

            dashEffects[1].transform.localScale = new Vector3(player.GetDirection(), dashEffects[1].transform.localScale.y, 1f);
            for (int i = 0; i < dashEffects[1].transform.childCount; i++)
                dashEffects[1].transform.GetChild(i).localScale = new Vector3(player.GetDirection(), 1f, 1f);

            dashEffects[0].SetActive(true);
            dashEffects[1].SetActive(true);
            // Places the destination marker DashPower units ahead, or at the first NonSlideWall or
            // Ground hit along that ray.
            RaycastHit2D hit = Physics2D.Raycast(rig.position, new Vector2(dir, 0), dash.DashPower, 1 << LayerMask.NameToLayer("NonSlideWall") |
                                                                                                     1 << LayerMask.NameToLayer("Ground"));
            if (!hit)
                dashEffects[1].transform.position = rig.position + new Vector2(dir, 0) * dash.DashPower;
            else
                dashEffects[1].transform.position = hit.point;


            // The player is held still for dashTime before the jump; disabling the device during
            // this wait cancels the move.
            while (timer <= dash.dashTime && dash.DashActivation)
            {
                rig.velocity = Vector2.zero;
                timer += Time.deltaTime;
                yield return null;
            }

            if (dash.DashActivation)
            {

                // The ray is cast again from the current position rather than reusing the marker's
                // hit.
                RaycastHit2D hit2 = Physics2D.Raycast(rig.position, new Vector2(dir, 0), dash.DashPower, 1 << LayerMask.NameToLayer("NonSlideWall") |
                                                                                                     1 << LayerMask.NameToLayer("Ground"));
                if (!hit2)
                    rig.MovePosition(rig.position + new Vector2(dir, 0) * dash.DashPower);
                else
                    rig.MovePosition(hit2.point);
                rig.velocity = velocity;
                rig.velocity = player.SetVelocityLimit(true, false);

            }
            timer = 0;
            // A fixed 0.3 second freeze follows every teleport, cancelled or not, before the dash
            // ends.
            while (timer < 0.3f)
            {
                rig.velocity = Vector2.zero;
                timer += Time.deltaTime;
                yield return null;
            }
            playerAni.SetBool("dash", false);
            dashEffects[0].SetActive(false);
            dashEffects[1].SetActive(false);
            dash.isDash = false;
            dash.endDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.endDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardActivation(true);
            yield return null;
        }
    }

    IEnumerator IncreaseSpeed()
    {
        move = SingletonBehaviour<EquipmentManager>.Instance.MoveDevice;
        // Hold-to-boost: while the action value is above 0.5 and the device is usable, the Move
        // ability's maximum speed is raised by DashPower.
        WaitUntil waitUntil = new WaitUntil(() => (SingletonBehaviour<InputManager>.Instance.DashAction.ReadValue<float>() > 0.5f) && dash.DashActivation && dash.dashCount > 0 && (dash.dashOnlyGround ? checkLayer.isDown : true));
        WaitUntillorSeconds waitUntillorSeconds = new WaitUntillorSeconds();
        WaitUntillorSeconds.AssighDelayTime(waitUntillorSeconds, () => (SingletonBehaviour<InputManager>.Instance.DashAction.ReadValue<float>() < 0.1f) || !dash.DashActivation, dash.dashTime);
        bool isActivate = false;
        while (true)
        {
            yield return waitUntil;
            // Start and end callbacks fire on every pass of the loop, so a long hold can raise
            // them several times.
            dash.startDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash?.Invoke();
            // isActivate stops a held dash from applying the speed bonus and effect again on later
            // passes.
            if (!isActivate)
            {
                isActivate = true;
                dashEffects[0].transform.localScale = new Vector3(player.GetDirection(), dashEffects[0].transform.localScale.y, 1f);
                for (int i = 0; i < dashEffects[0].transform.childCount; i++)
                    dashEffects[0].transform.GetChild(i).localScale = new Vector3(player.GetDirection(), 1f, 1f);
                dashEffects[0].SetActive(true);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMaxSpeed(dash.DashPower, false);
            }

            yield return waitUntillorSeconds;
            // If the wait ended without a release or disable, the boost stays on and the loop
            // waits again. A charge is spent and the speed bonus removed only on release or
            // disable.
            if (SingletonBehaviour<InputManager>.Instance.DashAction.ReadValue<float>() < 0.1f || !dash.DashActivation)
            {
                dash.dashCount -= 1;
                isActivate = false;
                dashEffects[0].SetActive(false);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMaxSpeed(-1f * dash.DashPower, false);
            }

            dash.endDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.endDash?.Invoke();
            yield return null;
        }
    }

    /// <summary>
    /// Each use spends a charge and adds two to the Upward ability's maximum count; start and end
    /// callbacks fire together because the effect is instant.
    /// </summary>
    IEnumerator UpwardCountPlus()
    {
        WaitUntil waitUntil = new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.DashAction.triggered && dash.DashActivation && dash.dashCount > 0 && (dash.dashOnlyGround ? checkLayer.isDown : true));
        upward = SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice;
        while (true)
        {
            yield return waitUntil;
            dash.startDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash?.Invoke();
            dash.endDash?.Invoke();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.endDash?.Invoke();
            dash.dashCount -= 1;
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.maxUpwardCount += 2;
            yield return null;
        }
    }

    /// <summary>
    /// Applies the same 0.1 upward power change that Start uses for MassChange.
    /// </summary>
    IEnumerator MassChange()
    {
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardPower(0.1f, true);
        yield return null;
    }
}
