/*
 * Holds the player's horizontal movement settings and flags shared by the movement scripts, and
 * derives effective speeds by combining them with player and equipment modifiers. Init, called
 * from Awake, copies the Inspector values of moveSpeed, maxSpeed and linerDrag into their default
 * fields and zeroes the originals. From then on those fields act as additive bonus fractions.
 * SetDeviceActivation counts disable requests, and ChangeMoveSpeed adds to the bonus fractions.
 */
using System;
using UnityEngine;

public class Move : MonoBehaviour
{
    [Header("Check Move")]
    public bool moveActivation;

    [HideInInspector]
    public int moveActivationCount;
    /// <summary>
    /// Movement is allowed only when this flag is set and the equipment Move ability's counter is
    /// above zero.
    /// </summary>
    public bool MoveActivation { get => moveActivation && SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.moveActivation > 0; }
    public bool isTryMove;
    public bool isMove;
    public bool isSitDown;

    public Action startMove;
    public Action endMove;

    [Header("Horizontal Movement")]
    public float moveSpeed;
    public float maxSpeed;

    [HideInInspector]
    public float defaultMoveSpeed;
    [HideInInspector]
    public float defaultMaxSpeed;

    /// <summary>
    /// Base speed times player.MoveSpeed is raised by the equipment base fraction, then by the
    /// summed local and equipment fractions, and clamped to between 5% and 1000 times base times
    /// player speed. Example: default 10, player 1, base 0.2 and fractions 0.5 give 10, then 12,
    /// then 18.
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            float myStat = defaultMoveSpeed * player.MoveSpeed;
            myStat += myStat * SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.base_MoveSpeed;
            return Mathf.Clamp(myStat + myStat * (moveSpeed + SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.moveSpeed),
                                                    defaultMoveSpeed * player.MoveSpeed * 0.05f, defaultMoveSpeed * player.MoveSpeed * 1000f);
        }
    }
    /// <summary>
    /// Uses the same formula as MoveSpeed, applied to defaultMaxSpeed and the max-speed modifiers.
    /// </summary>
    public float MaxSpeed
    {
        get
        {
            float myStat = defaultMaxSpeed * player.MoveSpeed;
            myStat += myStat * SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.base_MaxSpeed;
            return Mathf.Clamp(myStat + myStat * (maxSpeed + SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.maxSpeed),
                                                    defaultMaxSpeed * player.MoveSpeed * 0.05f, defaultMaxSpeed * player.MoveSpeed * 1000f);
        }
    }
    public float CurrentSpeed => Mathf.Abs(playerRig.velocity.x);

    public float sitMultiplier;
    public float SitMultiplier => sitMultiplier * SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.sitMultiplier;

    [Header("Physics")]
    public float linerDrag;
    public float defaultLinerDrag;
    /// <summary>
    /// defaultLinerDrag scaled by 1 plus the local fraction and the armor ability's linerDrag;
    /// unlike the speeds, it is not clamped.
    /// </summary>
    public float LinerDrag
    {
        get
        {
            float myStat = defaultLinerDrag;
            return myStat + myStat * (linerDrag + SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.linerDrag);
        }
    }

    private Player player;
    private Rigidbody2D playerRig;
    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        playerRig = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();

        Init();
    }

    /// <summary>
    /// Expects the Inspector values to still be in place: a second call would copy the zeroed
    /// fields into the defaults. It also drops every callback subscriber.
    /// </summary>
    public void Init()
    {
        moveActivationCount = 0;

        isSitDown = false;

        startMove = null;
        endMove = null;

        defaultMoveSpeed = moveSpeed;
        defaultMaxSpeed = maxSpeed;
        moveSpeed = 0f;
        maxSpeed = 0f;

        defaultLinerDrag = linerDrag;
        linerDrag = 0f;
    }
    /// <summary>
    /// Passing false adds a disable request and true removes one. While any request remains,
    /// moveActivation is off and the body is stopped. Extra enables reset the count to 0, so it
    /// never stays negative.
    /// </summary>
    public void SetDeviceActivation(bool _activeSelf)
    {
        moveActivationCount += _activeSelf ? -1 : 1;

        if (moveActivationCount > 0)
        {
            moveActivation = false;
            playerRig.velocity = Vector2.zero;
        }
        else
        {
            moveActivation = true;
            moveActivationCount = 0;
        }
    }
    public void ChangeMoveSpeed(float _speedMultiplier)
    {
        moveSpeed += _speedMultiplier;
        maxSpeed += _speedMultiplier;
    }
}
