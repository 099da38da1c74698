/*
 * Moves a platform back and forth along a looping tween and carries the player while they stand on
 * it. OnEnable builds the DOTween sequence and starts a per-frame coroutine. OnTriggerStay2D marks
 * the player as standing on top when their feet are within 0.1 units above the platform's top
 * edge. The coroutine then parents the player to the platform and subscribes ExitObject to the
 * scene-load, dash-start and upward-start events. ExitObject runs on trigger exit or on one of
 * those events; it restores interpolation, re-parents the player and unsubscribes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AutomaticMovingObject : MonoBehaviour
{
    [Header("Move Path")]
    [SerializeField] private Vector3[] waypoints;
    [SerializeField] private float[] durations;
    [SerializeField] private float[] delayTimes;

    [Header("Collider")]
    [SerializeField] private Collider2D objectCol2D;
    /// <summary>
    /// Set only when the player is detected on top, and read by CheckCollision while isPlayerEnter
    /// is true.
    /// </summary>
    private Collider2D playerCol2D;

    private Sequence sequence;
    /// <summary>
    /// Gates both trigger callbacks so the entry and exit logic each run once per ride.
    /// </summary>
    private bool isPlayerEnter;

    private Player player;
    private Rigidbody2D rigid2D;

    public float testFloat;

    private void Awake()
    {
        // Requires an object tagged Player with Player and Rigidbody2D components to exist when
        // Awake runs.
        GameObject playerObj = GameObject.FindWithTag("Player");
        player = playerObj.GetComponent<Player>();
        rigid2D = playerObj.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Each enable builds a fresh sequence that OnDisable kills, so toggling the object does
        // not stack tweens.
        Path(waypoints, durations, delayTimes);
        StartCoroutine(CheckCollision());
    }

    private void OnDisable()
    {
        sequence.Kill();
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !isPlayerEnter)
        {
            // The player's collider bottom must be above the platform top, within 0.1: with a top
            // at y 2.0, a bottom at 2.05 passes, 2.2 is ignored and 1.95 fails the first test.
            if (other.bounds.min.y > objectCol2D.bounds.max.y)
            {
                if (Mathf.Abs(other.bounds.min.y - objectCol2D.bounds.max.y) < 0.1f)
                {
                    // Switched back to Interpolate in ExitObject.
                    rigid2D.interpolation = RigidbodyInterpolation2D.Extrapolate;
                    playerCol2D = other;

                    isPlayerEnter = true;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player") && isPlayerEnter)
        {
            ExitObject();
        }
    }

    private void ExitObject()
    {
        rigid2D.interpolation = RigidbodyInterpolation2D.Interpolate;

        isPlayerEnter = false;
        player.transform.SetParent(player.playerParent);

        GameManager gameManager = SingletonBehaviour<GameManager>.Instance;
        // Mirrors the subscriptions made in CheckCollision; removing a handler that was never
        // added leaves the event unchanged.
        gameManager.SceneLoadBefore -= ExitObject;

        if ((SingletonBehaviour<EquipmentManager>.Instance.DashDevice.dashType == DashType.Position) ||
        (SingletonBehaviour<EquipmentManager>.Instance.DashDevice.dashType == DashType.Teleport))
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash -= ExitObject;

        if ((SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.upwardType == UpwardType.Position) ||
        (SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.upwardType == UpwardType.Warp))
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward -= ExitObject;
    }

    private void Path(Vector3[] wayPoints, float[] duration, float[] delayTime)
    {
        sequence = DOTween.Sequence();

        for (int i = 0; i < wayPoints.Length; i++)
        {
            // Each leg waits half its delay, moves, then waits the other half: delay 2 and
            // duration 3 give 1 s idle, 3 s of InOutCubic movement on fixed updates, then 1 s
            // idle.
            sequence.AppendInterval(delayTime[i] * 0.5f).Append(transform.DOLocalMove(wayPoints[i], duration[i])
            .SetEase(Ease.InOutCubic).SetUpdate(UpdateType.Fixed)).AppendInterval(delayTime[i] * 0.5f);
        }

        // Infinite Yoyo loops play the path forward and then backward; SetAutoKill(false) leaves
        // the sequence for OnDisable to kill.
        sequence.SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
    }

    private IEnumerator CheckCollision()
    {
        while (true)
        {
            yield return null;

            if (isPlayerEnter)
            {
                // Unlike the entry check, there is no 0.1 gap limit here, so a player who hops
                // upward stays attached until the trigger exit fires.
                if (playerCol2D.bounds.min.y > objectCol2D.bounds.max.y)
                {
                    if ((SingletonBehaviour<EquipmentManager>.Instance.DashDevice.dashType == DashType.Position) ||
                        (SingletonBehaviour<EquipmentManager>.Instance.DashDevice.dashType == DashType.Teleport))
                    {
                        // Skips the frame during a Position or Teleport dash, since startDash
                        // already detached the player and re-parenting would undo that.
                        if (SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash) continue;
                    }

                    if ((SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.upwardType == UpwardType.Position) ||
                    (SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.upwardType == UpwardType.Warp))
                    {
                        // Same skip while an upward move of these types is being tried.
                        if (SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.isTryUpward) continue;
                    }

                    // This block runs every frame the player stands on top, so each handler is
                    // removed before it is added to keep a single subscription.
                    player.transform.SetParent(transform);

                    GameManager gameManager = SingletonBehaviour<GameManager>.Instance;
                    gameManager.SceneLoadBefore -= ExitObject;
                    gameManager.SceneLoadBefore += ExitObject;

                    // Only these dash types get the startDash subscription, matching the check in
                    // ExitObject.
                    if ((SingletonBehaviour<EquipmentManager>.Instance.DashDevice.dashType == DashType.Position) ||
                        (SingletonBehaviour<EquipmentManager>.Instance.DashDevice.dashType == DashType.Teleport))
                    {
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash -= ExitObject;
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash += ExitObject;
                    }

                    if ((SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.upwardType == UpwardType.Position) ||
                    (SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.upwardType == UpwardType.Warp))
                    {
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward -= ExitObject;
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward += ExitObject;
                    }
                }
            }
        }
    }
}
