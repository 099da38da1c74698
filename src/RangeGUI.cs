/*
 * Places a world-space sprite circle at the aim point and scales it to the weapon's accuracy
 * spread at that distance. The point is clamped to the bullet range measured from the bullet
 * origin, and the alpha fades across the weapon's falloff band. Update runs SetPosition before
 * CalculateColor, because the color step measures distance from the position set that frame.
 */
using UnityEngine;

public class RangeGUI : MonoBehaviour
{
    private Weapon weapon = null;
    [Header("DefaultSize")]
    [SerializeField]
    private float defaultSize = 0f;

    [SerializeField]
    private SpriteRenderer spriteRenderer = null;

    [Header("Transparency")]
    [SerializeField]
    [Range(0, 1)] private float transparencyMax = 0f;
    [SerializeField]
    [Range(0, 1)] private float transparencyMin = 0f;
    /// <summary>
    /// Recomputed each frame as the alpha lost per unit of range fraction inside the band.
    /// </summary>
    private float transparencyRatio = 0f;

    void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
    }

    private void Update()
    {
        SetPosition();
        CalculateColor();
    }

    private void FixedUpdate()
    {
        if (Camera.main == null)
            return;
    }

    private void SetPosition()
    {
        if (Camera.main == null)
            return;

        // With no bullet groups the marker keeps its last position and size.
        if (weapon.bulletGroup.Length != 0)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(
                SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0f, 0f, 17f));
            Vector3 gunPos = weapon.bulletGroup[0].bulletPosition.position;

            if (weapon.bulletGroup[0].isBulletRange == true)
            {
                // Inside range the size uses the mouse distance; outside it, both size and
                // position use the point on the range circle around the bullet origin. When range
                // is unlimited, the size keeps its last value.
                if (Vector3.Distance(mousePos, gunPos) < weapon.bulletGroup[0].BulletRange)
                {
                    CalculateSize(weapon.accuracy, mousePos, gunPos);
                    WorldPositionInCamera(mousePos);
                }
                else
                {
                    Vector3 dir = (mousePos - gunPos).normalized;
                    CalculateSize(weapon.accuracy, gunPos + dir * weapon.bulletGroup[0].BulletRange, gunPos);
                    WorldPositionInCamera(gunPos + dir * weapon.bulletGroup[0].BulletRange);
                }
            }
            else
                WorldPositionInCamera(mousePos);
        }
    }

    private void CalculateColor()
    {
        if (weapon.bulletGroup.Length != 0)
        {
            // A band narrower than 0.01 leaves the color unchanged, avoiding a huge ratio from a
            // near-zero divisor.
            if (weapon.bulletGroup[0].endPointReduction - weapon.bulletGroup[0].startPointReduction > 0.01f)
            {
                transparencyRatio = (transparencyMax - transparencyMin)
                        / (weapon.bulletGroup[0].endPointReduction - weapon.bulletGroup[0].startPointReduction);
                float distance = Vector3.Distance(transform.position, weapon.bulletGroup[0].bulletPosition.position);
                float startPoint = weapon.bulletGroup[0].BulletRange * weapon.bulletGroup[0].startPointReduction;
                float endPoint = weapon.bulletGroup[0].BulletRange * weapon.bulletGroup[0].endPointReduction;

                Color tempColor = spriteRenderer.color;

                if (distance >= startPoint && distance < endPoint)
                {
                    // Example: max 0.8, min 0.2 and band 0.5–0.8 give a ratio of 2; with range 10,
                    // distance 6.5 yields 0.8 − 0.15 × 2 = 0.5, reaching 0.2 at distance 8.
                    tempColor.a = transparencyMax - ((distance - startPoint)
                            / weapon.bulletGroup[0].BulletRange * transparencyRatio);
                    spriteRenderer.color = tempColor;
                }
                else if (distance >= endPoint)
                {
                    tempColor.a = transparencyMin;
                    spriteRenderer.color = tempColor;
                }
                else if (distance < startPoint)
                {
                    tempColor.a = transparencyMax;
                    spriteRenderer.color = tempColor;
                }
            }
        }
    }

    /// <summary>
    /// The radius is tan(angle) times the distance, with defaultSize as the minimum, and the scale
    /// is the diameter. For example, 5° at distance 10 gives a radius of 0.875 and a scale of 1.75.
    /// </summary>
    private void CalculateSize(float angle, Vector3 mousePos, Vector3 bulletPos)
    {
        float size = Mathf.Tan(angle * Mathf.PI / 180f) * Vector3.Distance(bulletPos, mousePos);
        size = size > defaultSize ? size : defaultSize;
        transform.localScale = new Vector3(size * 2f, size * 2f, 1f);
    }

    /// <summary>
    /// Clamps x and y into the 0–1 viewport so the marker stays on screen, keeping z and so the
    /// depth from the camera.
    /// </summary>
    private void WorldPositionInCamera(Vector3 _pos)
    {
        Vector3 worldPosToViewportPoint = Camera.main.WorldToViewportPoint(_pos);

        if (worldPosToViewportPoint.x < 0f)
            worldPosToViewportPoint.x = 0f;

        if (worldPosToViewportPoint.y < 0f)
            worldPosToViewportPoint.y = 0f;

        if (worldPosToViewportPoint.x > 1f)
            worldPosToViewportPoint.x = 1f;

        if (worldPosToViewportPoint.y > 1f)
            worldPosToViewportPoint.y = 1f;

        transform.position = Camera.main.ViewportToWorldPoint(worldPosToViewportPoint);
    }
}
