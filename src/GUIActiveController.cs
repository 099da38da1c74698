/*
 * Keeps one GUI object visible exactly while the equipped weapon's attack is active, polling the
 * weapon through the EquipmentManager singleton.
 */
using System.Collections;
using UnityEngine;

public class GUIActiveController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GUIObject = null;

    void Start()
    {
        StartCoroutine(ActiveGUI());
    }

    private IEnumerator ActiveGUI()
    {
        var waitUntil = new CustomWaitUntil();

        // True on either mismatch, active but hidden or inactive but shown, so a single wait wakes
        // for both changes and the branches below pick the fix.
        CustomWaitUntil.AssighCondition(
            waitUntil,
            () => (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == true && m_GUIObject.activeSelf == false)
                || (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == false && m_GUIObject.activeSelf == true)
        );

        while (true)
        {
            yield return waitUntil;

            if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == true
                && m_GUIObject.activeSelf == false)
            {
                m_GUIObject.SetActive(true);
            }
            else if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.AttackActivation == false
                && m_GUIObject.activeSelf == true)
            {
                m_GUIObject.SetActive(false);
            }

            yield return null;
        }
    }
}
