/*
 * Throws the player along a curved path through the current positions of wayPointTransform. Jump
 * disables all equipment, turns off platform collision, faces the player by direction and zeroes
 * their velocity. It then tweens the Rigidbody2D along a Catmull-Rom path in late update. Platform
 * collision returns at waypoint index 1 and equipment on completion. While a sequence is still
 * active, new jumps are ignored, yet Interact still returns true.
 */
using DG.Tweening;
using UnityEngine;

public class InteractorJumpingObject : MonoBehaviour, IInteractable
{
    [SerializeField] private SpriteRenderer[] spriteRenderers;
    [SerializeField] private Ease ease;
    [SerializeField] private Transform[] wayPointTransform;
    [SerializeField] private float duration;
    [SerializeField] private int direction;
    private Vector2[] wayPoints;

    private Player player;
    private Rigidbody2D playerRig2D;
    private CheckLayer checkLayer;

    private Sequence sequence;

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private bool IsSequenceActive => sequence != null && sequence.active;

    private void Awake()
    {
        GameObject tempPlayer = GameObject.FindWithTag("Player");

        player = tempPlayer.GetComponent<Player>();
        playerRig2D = tempPlayer.GetComponent<Rigidbody2D>();
        checkLayer = tempPlayer.GetComponent<CheckLayer>();
    }

    private void Jump()
    {
        if (IsSequenceActive) return;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);

        checkLayer.SetPlatform(false);
        player.SetDirection(direction);
        
        playerRig2D.velocity = Vector2.zero;
        wayPoints = new Vector2[wayPointTransform.Length];

        for (int i = 0; i < wayPoints.Length; i++)
        {
            // Positions are read at jump time, so moved waypoint transforms are followed.
            wayPoints.SetValue((Vector2)wayPointTransform[i].position, i);
        }

        // The 10 is DOPath's resolution, the detail used to approximate the curve between points.
        sequence = DOTween.Sequence().SetUpdate(UpdateType.Late).Append(playerRig2D.DOPath(wayPoints, duration, PathType.CatmullRom, PathMode.Full3D, 10)
        .SetEase(ease).SetUpdate(UpdateType.Late).OnWaypointChange((int action) =>
        {
            // Waypoint index 1 is reached after the first segment; platform collision is turned
            // back on there.
            if (action == 1)
            {
                checkLayer.SetPlatform(true);
            }
        }).OnComplete(() =>
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(true);
        }));
    }

    public bool Interact()
    {
        Jump();
        return true;
    }
}
