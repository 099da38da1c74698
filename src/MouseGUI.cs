/*
 * Draws a canvas cursor that follows the mouse and reflects the equipped weapon. The aim copies a
 * weapon child's rotation, fades and shifts color with mouse distance over the bullet's falloff
 * band, and stretches to the accuracy spread; a gauge image shows remaining gauge. Update fills
 * the gauge and undoes the canvas scale, while FixedUpdate moves, rotates, colors and sizes. The
 * public setters let another component configure it at runtime. Each weapon-dependent step returns
 * early when no weapon device is equipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MouseGUI : MonoBehaviour
{
    [Header("Transform")]
    [SerializeField]
    private Transform aim = null;
    [SerializeField]
    private Transform dot = null;
    [SerializeField]
    private Transform gauge = null;

    [SerializeField]
    private Vector2 defaultSize = new Vector2();
    /// <summary>
    /// Chosen in Awake from the serialized width before CalculateUISize first overwrites
    /// defaultSize, and picks between the 100×150 and 30×30 base multipliers.
    /// </summary>
    private bool isOtherSize = false;

    private Canvas parentCanvas = null;

    private Camera cam = null;
    /// <summary>
    /// Caches Camera.main when first found; a destroyed cached camera compares equal to null, so it
    /// is fetched again.
    /// </summary>
    private Camera CurrentCam
    {
        get
        {
            if (cam == null && Camera.main != null)
                cam = Camera.main;

            if (cam != null)
                return cam;
            else
                return null;
        }
    }

    /// <summary>
    /// Setting z to minus the camera's z makes ScreenToWorldPoint land on the world plane z = 0 for
    /// a camera looking along z; without a camera it returns Vector3.zero.
    /// </summary>
    private Vector3 MousePosition
    {
        get
        {
            if (CurrentCam == null)
                return Vector3.zero;

            var position = SingletonBehaviour<InputManager>.Instance.MousePosition;
            position = new Vector3(position.x, position.y, Camera.main.transform.position.z * -1f);

            var mousePosition = Camera.main.ScreenToWorldPoint(position);
            return mousePosition;
        }
    }

    [Header("Custom Value")]
    [SerializeField]
    private bool isCalculateSize = false;
    public bool IsCalculateSize
    {
        set { isCalculateSize = value; }
    }

    [SerializeField]
    private bool isCalculateColor = false;
    public bool IsCalculateColor
    {
        set { isCalculateColor = value; }
    }

    [SerializeField]
    private bool isInstability = false;
    public bool IsInstability
    {
        set { isInstability = value; }
    }

    [SerializeField]
    private bool isLimitRotation = false;
    public bool IsLimitRotation
    {
        set { isLimitRotation = value; }
    }

    [Header("Color")]
    [SerializeField]
    private Color startColor = new Color();
    public Color StartColor
    {
        set { startColor = value; }
    }

    [SerializeField]
    private Color endColor = new Color();
    public Color EndColor
    {
        set { endColor = value; }
    }

    [Header("GaugeImage")]
    [SerializeField]
    private Image gaugeImage = null;

#region Components

    private Image aimColor = null;
    /// <summary>
    /// Fetches the Image lazily on first use and returns null when no aim transform is assigned.
    /// </summary>
    private Image AimColor
    {
        get
        {
            if (aim == null)
                return null;

            if (aimColor == null)
                aimColor = aim.GetComponent<Image>();

            return aimColor;
        }
    }
#endregion

    private void Awake()
    {
        // The root object must carry a Canvas, since MovePosition and CalculateUISize use it
        // without a null check.
        parentCanvas = transform.root.GetComponent<Canvas>();

        isOtherSize = defaultSize.x > 90f;
    }

    /// <summary>
    /// Snaps to the mouse at once so the cursor is not drawn for a frame at its old position.
    /// </summary>
    private void OnEnable()
    {
        MovePosition();
        MoveRotation();
    }

    private void Update()
    {
        FillAmountGauge();
        CalculateUISize();
    }

    private void FixedUpdate()
    {
        MovePosition();
        MoveRotation();
        CalculateColor();
        CalculateSize();
    }

    private void MovePosition()
    {
        // Converts the screen mouse position into the canvas's local space, then back to world
        // space, so it works for any canvas render mode and camera.
        RectTransformUtility
            .ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform,
                SingletonBehaviour<InputManager>.Instance.MousePosition, parentCanvas.worldCamera, out var anchoredPosition);

        var worldPos = parentCanvas.transform.TransformPoint(anchoredPosition);
        transform.position = worldPos;
    }

    private void MoveRotation()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null ||
            SingletonBehaviour<EquipmentManager>.Instance.IsEquipment(EquipmentType.WeaponDevice) == false ||
            aim == null ||
            isLimitRotation == true)
            return;

        // Relies on the weapon keeping the aiming transform four first-children deep.
        aim.eulerAngles =
                SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).eulerAngles;
    }

    private void CalculateColor()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null ||
            SingletonBehaviour<EquipmentManager>.Instance.IsEquipment(EquipmentType.WeaponDevice) == false ||
            SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup.Length == 0 ||
            AimColor == null)
            return;

        var targetColor = aimColor.color;

        if (isCalculateColor == false)
        {
            aimColor.color = startColor;

            return;
        }

        // At accuracy 19 or more the aim is hidden by setting its alpha to 0.
        if (isInstability == true && SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.accuracy >= 19f)
        {
            targetColor.a = 0f;
            aimColor.color = targetColor;

            return;
        }

        // Example: reductionRate 0.6, startPointReduction 0.5 and endPointReduction 0.8 give 0.6 /
        // 0.3 = 2.
        float reductionRatio = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].reductionRate
            / (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].endPointReduction
            - SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].startPointReduction);

        float distance = Vector2.Distance(MousePosition, SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].bulletPosition.position);
        float startPoint = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].BulletRange * SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].startPointReduction;
        float endPoint = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].BulletRange * SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].endPointReduction;

        // With BulletRange 10 the band runs from 5 to 8; at distance 6.5 the ratio is 1.5 / 10 × 2
        // = 0.3, the color sits halfway between start and end (0.3 / 0.6), and alpha is 0.7.
        if (distance >= startPoint && distance < endPoint)
        {
            var ratio = (distance - startPoint) / SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].BulletRange * reductionRatio;

            targetColor = Color.Lerp(startColor, endColor,
                SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].reductionRate > 0 ? ratio / SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].reductionRate : 0);
            targetColor.a = 1f - ratio;

            aimColor.color = targetColor;
        }
        else if (distance >= endPoint)
        {
            targetColor = endColor;

            // Beyond the full bullet range the aim turns fully transparent.
            if (distance > SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].BulletRange)
            {
                targetColor.a = 0f;
                aimColor.color = targetColor;
            }
            else
            {
                targetColor.a = 1f - (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].reductionRate);
                aimColor.color = targetColor;
            }
        }
        else if (distance < startPoint)
        {
            // Before the band starts, the aim shows startColor fully opaque.
            targetColor = startColor;
            targetColor.a = 1f;

            aimColor.color = targetColor;
        }
    }

    /// <summary>
    /// Sets the aim height to the spread width 2·tan(accuracy)·d, where d is the screen distance in
    /// pixels from bullet origin to mouse. For example, 5° at 400 px gives about 70.
    /// </summary>
    private void CalculateSize()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null ||
            SingletonBehaviour<EquipmentManager>.Instance.IsEquipment(EquipmentType.WeaponDevice) == false ||
            aim == null ||
            CurrentCam == null ||
            SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup.Length == 0)
            return;

        var rectTransform = aim.transform as RectTransform;

        if (isCalculateSize == false)
        {
            rectTransform.sizeDelta = defaultSize;

            return;
        }

        var bulletPos = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletGroup[0].bulletPosition.position;
        bulletPos = CurrentCam.WorldToScreenPoint(bulletPos);

        var mousePos = SingletonBehaviour<InputManager>.Instance.MousePosition;
        mousePos = new Vector3(mousePos.x, mousePos.y, CurrentCam.transform.position.z * -1f);

        float accuracy = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.accuracy * Mathf.PI / 180f;
        float distnace = Vector2.Distance((Vector2)bulletPos, (Vector2)mousePos);
        float size = Mathf.Tan(accuracy) * distnace * 2f;

        // The floor keeps the aim from shrinking below the default height when the mouse is near
        // the bullet origin.
        size = Mathf.Clamp(size, defaultSize.y, 100000f);

        rectTransform.sizeDelta = new Vector2(defaultSize.x, size);
    }

    /// <summary>
    /// Counters the canvas scale so the cursor keeps a fixed on-screen size, then rebuilds
    /// defaultSize and the dot and gauge sizes from that scale on every frame, overwriting the
    /// inspector values.
    /// </summary>
    private void CalculateUISize()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null ||
            SingletonBehaviour<EquipmentManager>.Instance.IsEquipment(EquipmentType.WeaponDevice) == false)
            return;

        var scale = parentCanvas.transform.localScale;
        // Example: a canvas scale of 0.01 gives this object a local scale of 100.
        scale = new Vector3(1f / scale.x, 1f / scale.y, 1f / scale.z);

        transform.localScale = scale;

        defaultSize.x = isOtherSize ? parentCanvas.transform.localScale.x * 100f : parentCanvas.transform.localScale.x * 30f;
        defaultSize.y = isOtherSize ? parentCanvas.transform.localScale.y * 150f : parentCanvas.transform.localScale.y * 30f;

        if (dot != null)
            (dot.transform as RectTransform).sizeDelta =
                new Vector2(parentCanvas.transform.localScale.x * 100f, parentCanvas.transform.localScale.y * 100f);

        if (gauge != null)
            (gauge.transform as RectTransform).sizeDelta =
                new Vector2(parentCanvas.transform.localScale.x * 25f, parentCanvas.transform.localScale.y * 25f);
    }

    /// <summary>
    /// Skipped when DefaultGauge is zero or less, which keeps the division below from dividing by
    /// zero; a gauge of 30 out of 120 fills a quarter.
    /// </summary>
    private void FillAmountGauge()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance == null ||
            SingletonBehaviour<EquipmentManager>.Instance.IsEquipment(EquipmentType.WeaponDevice) == false ||
            SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.DefaultGauge <= 0f ||
            gaugeImage == null)
            return;

        gaugeImage.fillAmount = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.Gauge
            / SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.DefaultGauge;
    }
}
