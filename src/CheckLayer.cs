/*
 * Casts short 2D rays from each face of col2D every frame against layerMask and exposes the hits
 * as side-contact flags. Each face fires one ray from its middle and two more from points pushed
 * past its corners. A corner ray counts only when the perpendicular side is clear, so a wall
 * beside the body is not read as a ceiling or floor. SetPlatform changes which layers both the
 * physics and these probes treat as solid.
 */
using UnityEngine;

public class CheckLayer : MonoBehaviour
{
    [Header("Layer Setting")]
    public LayerMask layerMask;
    public Collider2D col2D;
    [Header("Ray Distance")]
    public float rayDistance;
    public float horizontalDistance;
    public float verticalDistance;
    [HideInInspector] public bool isUp;
    public bool isDown;
    [HideInInspector] public bool isLeft;
    public bool isLeftMiddle;
    [HideInInspector] public bool isRight;
    public bool isRightMiddle;

    /// <summary>
    /// Left and Right run first, so Up and Down use this frame's isLeft and isRight, while Left and
    /// Right read the isUp and isDown left over from the previous frame.
    /// </summary>
    private void Update()
    {
        CheckLayer_Left();
        CheckLayer_Right();
        CheckLayer_Up();
        CheckLayer_Down();
    }

    private void CheckLayer_Up()
    {
        // With center (0,0), extents (0.5,1) and horizontalDistance 0.1, the three rays start at
        // (0,1), (-0.6,1) and (0.6,1); a RaycastHit2D converts to true on a hit, so any counted
        // ray sets the flag.
        Vector3 a = col2D.bounds.center + new Vector3(0, col2D.bounds.extents.y, 0);
        if (Physics2D.Raycast(a, Vector2.up, rayDistance, layerMask)
            || (Physics2D.Raycast(a - new Vector3(col2D.bounds.extents.x + horizontalDistance, 0, 0), Vector2.up, rayDistance, layerMask) && !isLeft)
            || (Physics2D.Raycast(a + new Vector3(col2D.bounds.extents.x + horizontalDistance, 0, 0), Vector2.up, rayDistance, layerMask) && !isRight))
        {
            isUp = true;
        }
        else
        {
            isUp = false;
        }
    }

    private void CheckLayer_Down()
    {
        Vector3 a = col2D.bounds.center + new Vector3(0, -col2D.bounds.extents.y, 0);
        if (Physics2D.Raycast(a, Vector2.down, rayDistance, layerMask)
            || (Physics2D.Raycast(a - new Vector3(col2D.bounds.extents.x + horizontalDistance, 0, 0), Vector2.down, rayDistance, layerMask) && !isLeft)
            || (Physics2D.Raycast(a + new Vector3(col2D.bounds.extents.x + horizontalDistance, 0, 0), Vector2.down, rayDistance, layerMask) && !isRight))
        {
            isDown = true;
        }
        else
        {
            isDown = false;
        }
    }

    private void CheckLayer_Left()
    {
        Vector3 a = col2D.bounds.center + new Vector3(-col2D.bounds.extents.x, 0, 0);
        // Corner rays here sit extents.y plus verticalDistance above and below the face and are
        // ignored while grounded or touching a ceiling, so the floor is not taken for a wall.
        if (Physics2D.Raycast(a, Vector2.left, rayDistance, layerMask)
            || (Physics2D.Raycast(a - new Vector3(0, col2D.bounds.extents.y + verticalDistance, 0), Vector2.left, rayDistance, layerMask) && !isDown)
            || (Physics2D.Raycast(a + new Vector3(0, col2D.bounds.extents.y + verticalDistance, 0), Vector2.left, rayDistance, layerMask) && !isUp))
        {
            isLeft = true;
        }
        else
        {
            isLeft = false;
        }
        // Only the middle ray is used, and it tests the Ground layer alone, regardless of what
        // layerMask currently holds.
        if (Physics2D.Raycast(a, Vector2.left, rayDistance, 1 << LayerMask.NameToLayer("Ground")))
        {
            isLeftMiddle = true;
        }
        else
        {
            isLeftMiddle = false;
        }
    }

    private void CheckLayer_Right()
    {
        Vector3 a = col2D.bounds.center + new Vector3(col2D.bounds.extents.x, 0, 0);
        if (Physics2D.Raycast(a, Vector2.right, rayDistance, layerMask)
            || (Physics2D.Raycast(a - new Vector3(0, col2D.bounds.extents.y + verticalDistance, 0), Vector2.right, rayDistance, layerMask) && !isDown)
            || (Physics2D.Raycast(a + new Vector3(0, col2D.bounds.extents.y + verticalDistance, 0), Vector2.right, rayDistance, layerMask) && !isUp))
        {
            isRight = true;
        }
        else
        {
            isRight = false;
        }
        if (Physics2D.Raycast(a, Vector2.right, rayDistance, 1 << LayerMask.NameToLayer("Ground")))
        {
            isRightMiddle = true;
        }
        else
        {
            isRightMiddle = false;
        }
    }

    public void SetPlatform(bool isValue)
    {
        // The ignore flag is the inverse of isValue: true restores Player collisions with these
        // layers, false lets the player pass through them.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("PlayerOnly"), !isValue);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("PlatformGround"), !isValue);
        if (isValue)
        {
            // This replaces whatever mask was assigned in the Inspector.
            layerMask = 1 << LayerMask.NameToLayer("Ground")
                | 1 << LayerMask.NameToLayer("PlatformGround")
                | 1 << LayerMask.NameToLayer("PlayerOnly");
        }
        else
        {
            layerMask = 1 << LayerMask.NameToLayer("Ground");
            // Cleared now so readers do not see a stale grounded result before the next Update
            // recasts.
            isDown = false;
        }
    }
}
