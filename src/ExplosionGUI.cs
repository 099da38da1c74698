/*
 * Shows a marker for an explosion's area that follows the mouse and is sized by the equipped
 * weapon's explosion range. Start caches the weapon and the player, then runs four endless
 * coroutines side by side. SetObject shows the marker when an attack starts with gauge above 0.01,
 * and SetGUIActive hides it when the attack stops. SetScale resizes its children each frame and
 * SetPosition moves it each frame. The weapon's startWeapon event also hides it on every shot, so
 * two coroutines and one event handler all toggle the same guiObject.
 */
using System.Collections;
using UnityEngine;

public class ExplosionGUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start; OnDestroy checks it for null in case the object is destroyed before Start has
    /// run.
    /// </summary>
    private Weapon weapon = null;
    private Transform player = null;

    [SerializeField]
    private GameObject guiObject = null;

    // scale 값 비율
    [SerializeField]
    private float scaleRatio = 0f;

    private void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        // FindWithTag returns null when no object carries the Player tag, and reading transform
        // then throws.
        player = GameObject.FindWithTag("Player").transform;

        StartCoroutine(SetObject());
        StartCoroutine(SetPosition());
        StartCoroutine(SetScale());
        StartCoroutine(SetGUIActive());
    }

    private bool GetActive()
    {
        if (weapon.Gauge > 0.01f)
        {
            guiObject.SetActive(true);
            return true;
        }

        return false;
    }

    private IEnumerator SetGUIActive()
    {
        // Fires once the attack has ended while the marker is still visible, so the hide step runs
        // only on that change.
        var customWaitUntil = new CustomWaitUntil();

        CustomWaitUntil.AssighCondition(
            customWaitUntil,
            () => weapon.AttackActivation == false && guiObject.activeSelf == true
        );

        while (true)
        {
            yield return customWaitUntil;

            guiObject.SetActive(false);

            yield return null;
        }
    }

    /// <summary>
    /// 게이지 소모량이 있을 때만 활성화
    /// </summary>
    private IEnumerator SetObject()
    {
        // Subscribed once, when this coroutine starts, and removed in OnDestroy so the weapon does
        // not keep calling into a destroyed component.
        weapon.startWeapon += HideGUIOnShot;

        var customWaitUntil = new CustomWaitUntil();

        // The gauge threshold keeps the marker hidden when there is nothing left to spend.
        CustomWaitUntil.AssighCondition(
            customWaitUntil,
            () => weapon.AttackActivation == true
                && guiObject.activeSelf == false
                && weapon.Gauge > 0.01f
        );

        while (true)
        {
            yield return customWaitUntil;

            guiObject.SetActive(true);

            yield return null;
        }
    }

    /// <summary>
    /// After a shot hides the marker, SetObject can show it again on a later frame if the attack is
    /// still active and gauge remains.
    /// </summary>
    private void HideGUIOnShot()
    {
        guiObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (weapon != null)
            weapon.startWeapon -= HideGUIOnShot;
    }

    /// <summary>
    /// 장비의 범위로 스케일 조정
    /// </summary>
    private IEnumerator SetScale()
    {
        while (true)
        {
            // Example: explosionRange 2, base bonus 0.5 and bonus 0.2 give 3.6; with scaleRatio
            // 0.5 each child gets a uniform scale of 1.8.
            float scaleValue = GetExplosionRange() * scaleRatio;

            for (int i = 0; i < guiObject.transform.childCount; i++)
            {
                guiObject.transform.GetChild(i).localScale = new Vector3(scaleValue, scaleValue, scaleValue);
            }

            yield return null;
        }
    }

    /// <summary>
    /// 수치 계산
    /// </summary>
    private float GetExplosionRange()
    {
        // Reads the first bullet group with no length check, so an empty bulletGroup throws here
        // every frame.
        float explosionRange = weapon.bulletGroup[0].explosionRange;
        // The two bonuses stack multiplicatively: the base bonus scales the raw range, then the
        // second bonus scales that result.
        float pure = explosionRange + explosionRange * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_ExplosionRange;
        float calculated = pure + pure * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.explosionRange;

        return calculated;
    }

    /// <summary>
    /// 위치 조정
    /// </summary>
    private IEnumerator SetPosition()
    {
        while (true)
        {
            // With no main camera the loop yields and tries again on the next frame.
            if (Camera.main == null)
                yield return null;
            else
            {
                if (weapon.bulletGroup.Length != 0)
                {
                    // Adding 17 on z sets the depth used by ScreenToWorldPoint, placing the point
                    // 17 units in front of the camera.
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(
                        SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0f, 0f, 17f));
                    Vector3 playerPos = player.position;

                    if (weapon.bulletGroup[0].isBulletRange == true)
                    {
                        // Inside range the marker sits on the mouse; beyond it the point is pulled
                        // back onto the range circle around the player, e.g. player at origin,
                        // range 5, mouse at (10,0) gives (5,0).
                        if (Vector3.Distance(mousePos, playerPos) < weapon.bulletGroup[0].BulletRange)
                        {
                            WorldPositionInCamera(mousePos);
                        }
                        else
                        {
                            Vector3 dir = (mousePos - playerPos).normalized;
                            WorldPositionInCamera(playerPos + dir * weapon.bulletGroup[0].BulletRange);
                        }
                    }
                    else
                        WorldPositionInCamera(mousePos);
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Clamps x and y to the 0–1 viewport so the marker stays on the screen edge, keeping z so its
    /// depth from the camera is unchanged.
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

        guiObject.transform.position = Camera.main.ViewportToWorldPoint(worldPosToViewportPoint);
    }
}
