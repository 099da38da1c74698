/*
 * A rideable platform that the player boards through Interact, then moves along a list of local
 * waypoints with one input action and leaves with another. ActiveObject switches input to the RIO
 * map, parents the player to movingObject, places them on the floor and subscribes the activate,
 * quit and pre-scene-load handlers. The two DeactiveObject overloads undo those steps. Only one
 * DOTween sequence runs at a time, and isMoving is cleared at 90% of each move. Leaving while the
 * platform moves makes its floor pass-through for ignoreTime, during which Interact refuses
 * boarding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;

public class InteractorMovingObject : MonoBehaviour, IInteractable
{
    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    [SerializeField] SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// Index into arrivalPos of the waypoint the platform is at or heading to.
    /// </summary>
    [SerializeField] int currentPos;
    [SerializeField] float moveTime;

    [Header("Move Value")]
    [SerializeField] List<Vector2> arrivalPos = new List<Vector2>();
    /// <summary>
    /// Seconds the floor stays pass-through after the player leaves during a move.
    /// </summary>
    [SerializeField] float ignoreTime;

    [Header("Color")]
    [SerializeField] Color defaultColor;
    [SerializeField] Color ignoreColor;

    [Header("Components")]
    [SerializeField] Transform movingObject;
    [SerializeField] Collider2D floorCol2D;
    [SerializeField] PlatformEffector2D floorPlatform2D;
    [SerializeField] SpriteRenderer spriteRenderer;

    bool isIgnore;
    bool isReverse;
    /// <summary>
    /// isMoving blocks new key moves; it is cleared at 90% of the move time, so input is accepted
    /// again before the tween fully ends.
    /// </summary>
    bool isMoving;

    /// <summary>
    /// isPlayerIn guards ActiveObject and both DeactiveObject overloads, so the input and scene
    /// subscriptions are added and removed once per ride.
    /// </summary>
    bool isPlayerIn;

    Player player;
    Rigidbody2D playerRig2D;
    Collider2D playerCol2D;
    CheckLayer checkLayer;

    public bool IsIgnore => isIgnore;
    bool IsActiveSequence => sequence != null && sequence.active;
    Sequence sequence;

    /// <summary>
    /// Needs a GameObject tagged Player that carries Player, Rigidbody2D, Collider2D and
    /// CheckLayer.
    /// </summary>
    void Awake()
    {
        GameObject playerObject = GameObject.FindWithTag("Player");

        player = playerObject.GetComponent<Player>();
        playerRig2D = playerObject.GetComponent<Rigidbody2D>();
        playerCol2D = playerObject.GetComponent<Collider2D>();
        checkLayer = playerObject.GetComponent<CheckLayer>();
    }
    void OnDestroy()
    {
        sequence?.Kill();
    }

    public bool Interact()
    {
        if(isIgnore)
        {
            return false;
        }

        ActiveObject();

        return true;
    }

    // 사용자가 키로 이동
    void InputActivateKey(InputAction.CallbackContext callbackContext)
    {
        if (isMoving)
        {
            return;
        }

        // 사용자에 의한 이동 판단
        if (currentPos + 1 == arrivalPos.Count)
        {
            isReverse = true;
        }
        else if (currentPos == 0)
        {
            isReverse = false;
        }

        // Direction flips only at the two ends. With four waypoints, repeated presses visit
        // indices 1, 2, 3, 2, 1, 0, 1 and so on, and currentPos is updated before the tween
        // starts.
        Vector2 targetPos;

        if (!isReverse)
        {
            targetPos = arrivalPos[++currentPos];
        }
        else
        {
            targetPos = arrivalPos[--currentPos];
        }

        isMoving = true;

        // 기존 시퀀스 제거
        if (IsActiveSequence) sequence.Kill();

        // Each key move ends with DeactiveObject, which drops the rider at the arrival point.
        // Because the 90% callback has already cleared isMoving by then, no pass-through period
        // follows.
        sequence = DOTween.Sequence();

        // 이동
        sequence
            .Append(movingObject.DOLocalMove(targetPos, moveTime)
                .SetEase(Ease.OutQuad)
                .SetUpdate(UpdateType.Late)
                .OnComplete(DeactiveObject))
            .InsertCallback(moveTime * 0.9f, () =>
            {
                isMoving = false;
            });
    }

    // 다른 객체에 의한 이동 가능
    public void CallObject(int _index)
    {
        // Moves the platform straight to _index without stepping through the waypoints between. It
        // runs at 70% of moveTime with linear easing, and isMoving clears at 0.7 × 0.9 = 63% of
        // moveTime. No DeactiveObject is attached, so a rider stays on.
        if (currentPos == _index)
        {
            return;
        }

        isMoving = true;

        currentPos = _index;

        // 기존 시퀀스 제거
        if (IsActiveSequence) sequence.Kill();

        sequence = DOTween.Sequence();

        // 이동
        sequence
            .Append(movingObject.DOLocalMove(arrivalPos[_index], moveTime * 0.7f)
                .SetEase(Ease.Linear)
                .SetUpdate(UpdateType.Late))
            .InsertCallback(moveTime * 0.7f * 0.9f, () =>
            {
                isMoving = false;
            });
    }

    // 태울 준비 시작
    void ActiveObject()
    {
        if (isIgnore || isPlayerIn)
        {
            return;
        }

        // Marked before the subscriptions below, so a second Interact during the ride returns
        // early here.
        isPlayerIn = true;

        // input
        InputManager inputManager = SingletonBehaviour<InputManager>.Instance;
        // The Player map is disabled except Attack and Reload, the RIO map is enabled, and
        // IsInputPlayer is set to false until DeactiveObject restores it.
        inputManager.GetInput.Player.Disable();
        inputManager.GetInput.RIO.Enable();
        inputManager.GetInput.Player.Attack.Enable();
        inputManager.GetInput.Player.Reload.Enable();
        inputManager.IsInputPlayer = false;

        // Zeroes the player's velocity before parenting them to the platform.
        playerRig2D.velocity = Vector3.zero;

        player.transform.SetParent(movingObject);

        // The player collider's bottom lands 0.7 × rayDistance above the floor collider's centre
        // line. Example: floor centre y 3, extents.y 0.5, offset.y 0, rayDistance 0.2 gives y =
        // 3.64 and a collider bottom at 3.14.
        float height = floorCol2D.bounds.center.y + playerCol2D.bounds.extents.y - playerCol2D.offset.y + checkLayer.rayDistance * .7f;
        player.transform.position = new Vector3(floorCol2D.bounds.center.x, height, 0);

        GameManager instance = SingletonBehaviour<GameManager>.Instance;
        // SceneLoadBefore releases the rider before a scene load.
        instance.SceneLoadBefore += DeactiveObject;

        // input
        inputManager.RIOActivateAction.started += InputActivateKey;
        inputManager.RIOQuitAction.started += DeactiveObject;
    }

    //나가기 해제
    void DeactiveObject()
    {
        // Used by the tween's OnComplete and SceneLoadBefore; the CallbackContext overload below
        // runs the same steps for the quit action.
        if (!isPlayerIn)
        {
            return;
        }

        isPlayerIn = false;

        // input
        InputManager inputManager = SingletonBehaviour<InputManager>.Instance;
        inputManager.GetInput.Player.Enable();
        inputManager.GetInput.RIO.Disable();
        inputManager.IsInputPlayer = true;

        player.transform.SetParent(player.playerParent);

        GameManager instance = SingletonBehaviour<GameManager>.Instance;
        instance.SceneLoadBefore -= DeactiveObject;

        // input
        inputManager.RIOActivateAction.started -= InputActivateKey;
        inputManager.RIOQuitAction.started -= DeactiveObject;

        // Only an exit during a move starts IgnoreCollision, so the still-moving floor does not
        // collide with the player for ignoreTime.
        if(isMoving)
        {
            StartCoroutine(IgnoreCollision());
        }
    }
    /// <summary>
    /// Handler bound to RIOQuitAction.started; the body matches the parameterless overload.
    /// </summary>
    void DeactiveObject(InputAction.CallbackContext callbackContext)
    {
        if (!isPlayerIn)
        {
            return;
        }

        isPlayerIn = false;

        // input
        InputManager inputManager = SingletonBehaviour<InputManager>.Instance;
        inputManager.GetInput.Player.Enable();
        inputManager.GetInput.RIO.Disable();
        inputManager.IsInputPlayer = true;

        player.transform.SetParent(player.playerParent);

        GameManager instance = SingletonBehaviour<GameManager>.Instance;
        instance.SceneLoadBefore -= DeactiveObject;

        // input
        inputManager.RIOActivateAction.started -= InputActivateKey;
        inputManager.RIOQuitAction.started -= DeactiveObject;

        if (isMoving)
        {
            StartCoroutine(IgnoreCollision());
        }
    }

    /// <summary>
    /// Turns the floor off for the player: collision is ignored, the layer is set to 0, the
    /// effector's collider mask is turned off and the sprite is tinted. After ignoreTime, each step
    /// is reversed, and the layer becomes the one named PlayerOnly.
    /// </summary>
    IEnumerator IgnoreCollision()
    {
        isIgnore = true;

        Physics2D.IgnoreCollision(floorCol2D, playerCol2D, true);
        floorCol2D.gameObject.layer = 0;
        floorPlatform2D.useColliderMask = false;
        spriteRenderer.color = ignoreColor;

        yield return new WaitForSeconds(ignoreTime);

        isIgnore = false;

        Physics2D.IgnoreCollision(floorCol2D, playerCol2D, false);
        floorCol2D.gameObject.layer = LayerMask.NameToLayer("PlayerOnly");
        floorPlatform2D.useColliderMask = true;
        spriteRenderer.color = defaultColor;
    }
}
