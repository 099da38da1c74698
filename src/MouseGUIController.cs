using System.Collections;
using UnityEngine;

public class MouseGUIController : MonoBehaviour
{
    [Header("Index")]
    [Tooltip("0 : Empty\n1 : Default\n2 : Translucent\n3 : Transparency")]
    [SerializeField]
    private int m_MouseGUIIndex = 0;

    [Header("Custom Value")]
    [SerializeField]
    private bool isCalculateSize = false;
    [SerializeField]
    private bool isCalculateColor = false;
    [SerializeField]
    private bool isInstability = false;
    [SerializeField]
    private bool isLimitRotation = false;

    [Header("Color")]
    [SerializeField]
    private Color startColor = new Color();
    [SerializeField]
    private Color endColor = new Color();

    private MouseGUI mouseGUI = null;

    private void Start()
    {
        SetMouseGUI();
        StartCoroutine(ActiveGUI());

#if !UNITY_EDITOR
        Cursor.visible = false;
#endif
    }

    private void OnDestroy()
    {
    }

    private void SetMouseGUI()
    {
        var mouseUI = SingletonBehaviour<UIManager>.Instance.mouseUI;
        mouseGUI = mouseUI.GetChild(m_MouseGUIIndex).GetComponent<MouseGUI>();

        for (int i = 0; i < SingletonBehaviour<UIManager>.Instance.mouseUI.childCount; i++)
        {
            if (i != m_MouseGUIIndex)
                SingletonBehaviour<UIManager>.Instance.mouseUI.GetChild(i).gameObject.SetActive(false);
        }

        mouseGUI.IsCalculateSize = isCalculateSize;
        mouseGUI.IsCalculateColor = isCalculateColor;
        mouseGUI.IsInstability = isInstability;
        mouseGUI.IsLimitRotation = isLimitRotation;
        mouseGUI.StartColor = startColor;
        mouseGUI.EndColor = endColor;
    }

    private IEnumerator ActiveGUI()
    {
        if (mouseGUI == null)
            yield break;

        var waitUntil = new CustomWaitUntil();

        CustomWaitUntil.AssighCondition(
            waitUntil,
            () => (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == true &&
                SingletonBehaviour<InputManager>.Instance.GetInput.Player.enabled == true &&
                mouseGUI.gameObject.activeSelf == false) ||
                ((SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == false ||
                SingletonBehaviour<InputManager>.Instance.GetInput.Player.enabled == false) &&
                mouseGUI.gameObject.activeSelf == true)
        );

        while (true)
        {
            yield return waitUntil;

            if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == true)
            {
                if (SingletonBehaviour<InputManager>.Instance.GetInput.Player.enabled == true &&
                mouseGUI.gameObject.activeSelf == false)
                {
                    Enable(true);
                }
            }

            if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == false ||
                SingletonBehaviour<InputManager>.Instance.GetInput.Player.enabled == false)
            {
                if (mouseGUI.gameObject.activeSelf == true)
                {
                    Enable(false);
                }
            }

            yield return null;
        }
    }

    private void Enable(bool _value)
    {
        if (_value)
        {
            Cursor.visible = false;
            mouseGUI.gameObject.SetActive(true);

            return;
        }

        Cursor.visible = true;
        mouseGUI.gameObject.SetActive(false);
    }
}
