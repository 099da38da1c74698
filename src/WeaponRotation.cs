/*
 * Aims the weapon at the mouse and moves the aim pivot between six preset local positions
 * according to the aim angle. FixedUpdate converts the mouse position to world space. Update
 * recomputes the gun angle, picks the next preset through a state machine keyed on the current
 * position, and rotates the aim pivot when attacks are allowed. The GunLerp coroutine moves the
 * pivot to the chosen preset, flips the sprite by side and clears the request. DisableGun plays a
 * rise, spin and fade on the weapon.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class WeaponRotation : MonoBehaviour
{
    Transform gun;
    Transform aim;
    Transform flip;

    Vector3 mousePosition;
    float gunAngle, aimAngle;

    public bool disableFlip = false;

    /// <summary>
    /// Local positions for the aim pivot, named by the angle sector they serve; Rotation compares
    /// aim.localPosition to them exactly.
    /// </summary>
    public Vector2 angle0;
    public Vector2 angle45;
    public Vector2 angle135;
    public Vector2 angle180;
    public Vector2 angle225;
    public Vector2 angle315;

    Vector3 targetPos;
    /// <summary>
    /// Set by Rotation when a new preset is chosen; GunLerp clears it after arriving.
    /// </summary>
    bool changePos = false;

    float lerpTimer;
    /// <summary>
    /// Hierarchy: this transform supplies the gun angle, its first child is the aim pivot, and that
    /// child's first child is the flipped part. DisableGun reaches one level deeper for the weapon.
    /// </summary>
    void Awake()
    {
        aim = transform.GetChild(0);
        gun = transform;
        flip = transform.GetChild(0).GetChild(0);
    }
    void Start()
    {
        aim.localPosition = angle0;
        StartCoroutine(GunLerp());
    }

    void Update()
    {
        Rotation();
        Aim();
    }

    private void FixedUpdate()
    {
        if (Camera.main != null)
        {
            // The z of 17 sets how far from the camera ScreenToWorldPoint projects the point.
            mousePosition = Camera.main.ScreenToWorldPoint(SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0f, 0f, 17f));
        }
    }

    private void Aim()
    {
        if (!SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation) return;

        // Atan2 gives degrees from the pivot to the mouse: 0 points right, 90 up, ±180 left.
        aimAngle = Mathf.Atan2(mousePosition.y - aim.position.y, mousePosition.x - aim.position.x) * Mathf.Rad2Deg;
        aim.rotation = Quaternion.AngleAxis(aimAngle, Vector3.forward);
    }

    private void Rotation()
    {
        if (Camera.main == null) return;
        gunAngle = Mathf.Atan2(mousePosition.y - gun.position.y, mousePosition.x - gun.position.x) * Mathf.Rad2Deg;

        // Each preset is left only at edges beyond its own band, which gives hysteresis. From
        // angle0 the move to angle45 happens at 45°, but from angle45 the way back needs 0° or
        // below.
        if (aim.localPosition.Equals(angle0))
        {
            if (gunAngle >= 45f)
            {
                changePos = true;
                targetPos = angle45;
            }
            else if (gunAngle <= -45f)
            {
                changePos = true;
                targetPos = angle315;
            }
        }
        else if (aim.localPosition.Equals(angle45))
        {
            if (gunAngle >= 90f)
            {
                changePos = true;
                targetPos = angle135;
            }
            else if (gunAngle <= 0f)
            {
                changePos = true;
                targetPos = angle0;
            }
        }
        else if (aim.localPosition.Equals(angle135))
        {
            // Atan2 wraps at ±180, so leftward tests use values above 179 or below 0, and the
            // angle225 case mirrors this.
            if (gunAngle <= 90f && gunAngle > 0f)
            {
                changePos = true;
                targetPos = angle45;
            }
            else if ((gunAngle > 179f || gunAngle  < 0f)  )
            {
                changePos = true;
                targetPos = angle180;
            }
        }
        else if (aim.localPosition.Equals(angle180))
        {
            if (gunAngle >= -135f && gunAngle < 0f)
            {
                changePos = true;
                targetPos = angle225;
            }
            else if (gunAngle <= 135f && gunAngle > 0f)
            {
                changePos = true;
                targetPos = angle135;
            }
        }
        else if (aim.localPosition.Equals(angle225))
        {
            if (gunAngle >= -90f && gunAngle < 0f)
            {
                changePos = true;
                targetPos = angle315;
            }
            else if (gunAngle < -179f || gunAngle > 0f)
            {
                changePos = true;
                targetPos = angle180;
            }
        }
        else if (aim.localPosition.Equals(angle315))
        {
            if (gunAngle <= -90f)
            {
                changePos = true;
                targetPos = angle225;
            }
            else if (gunAngle >= 0f)
            {
                changePos = true;
                targetPos = angle0;
            }
        }
    }


    IEnumerator GunLerp()
    {
        var waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () => changePos && SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation);

        while (true)
        {
            yield return waitUntil;

            lerpTimer = 0f;
            // The lerp factor grows with elapsed time while the start point also moves, so the
            // approach speeds up; once lerpTimer reaches 1, Lerp lands exactly on the target.
            while ((targetPos - aim.localPosition).sqrMagnitude > 0.001f)
            {
                lerpTimer += Time.deltaTime;
                aim.localPosition = Vector2.Lerp(aim.localPosition, targetPos, lerpTimer);
                yield return null;
            }

            if (!disableFlip)
            {
                // A pivot on the right (x > 0) gets a 180° X rotation; x exactly 0 leaves the flip
                // unchanged.
                if (aim.localPosition.x > 0f)
                    flip.localEulerAngles = new Vector3(180f, 0f, 0f);
                else if (aim.localPosition.x < 0f)
                    flip.localEulerAngles = new Vector3(0f, 0f, 0f);
            }

            // Snaps exactly onto the preset so the Equals tests in Rotation match it on the next
            // frame.
            aim.localPosition = targetPos;
            changePos = false;
            yield return null;
        }
    }

    /// <summary>
    /// Over _time seconds the weapon rises 10 local units, spins a full turn and its sprite fades
    /// to transparent, all at linear ease.
    /// </summary>
    public void DisableGun(float _time)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetUpdate(true);

        var weapon = transform.GetChild(0).GetChild(0).GetChild(0);
        // SetUpdate(true) on the sequence runs these tweens on unscaled time, so the gun still flies off while
        // time is paused or slowed.
        sequence.Append(weapon.DOLocalMoveY(10f, _time).SetEase(Ease.Linear).SetUpdate(true))
                .Join(weapon.DOLocalRotate(new Vector3(0f, 0f, 360f), _time, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetUpdate(true))
                .Join(weapon.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0f, _time).SetEase(Ease.Linear).SetUpdate(true));
    }
}
