/*
 * Unlocks an area when the player, while inside its trigger, uses a specific dash device to dash
 * or a specific upward device to move upward. The trigger callbacks track presence. A coroutine
 * started in Start waits for presence plus a qualifying action, then disables the collider and
 * swaps the locked object for the unlocked one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecificDashUpwardSpawner : MonoBehaviour
{
    /// <summary>
    /// The equipment indices that count. Each is compared against the index EquipmentManager
    /// reports for that equipment slot.
    /// </summary>
    [SerializeField] private int dashCode;
    [SerializeField] private int upwardCode;

    [Header("Components")]
    [SerializeField] private Collider2D col2D;
    [SerializeField] private GameObject m_LockObject;
    [SerializeField] private GameObject m_UnlockObject;

    private bool isPlayerIn;

    private void Start()
    {
        StartCoroutine(CheckPlayerEquipment());
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
            isPlayerIn = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
            isPlayerIn = false;
    }
    
    private IEnumerator CheckPlayerEquipment()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, ()=>
        {
            return isPlayerIn && IsActivateEquipment();
        });
        yield return waitUntil;

        col2D.enabled = false;
        m_LockObject.SetActive(false);
        m_UnlockObject.SetActive(true);
    }

    private bool IsActivateEquipment()
    {
        // Either branch is enough. The dash branch needs the equipped dash device index to equal
        // dashCode and isDash to be true. The upward branch needs the upward device index to equal
        // upwardCode and isTryUpward to be true. Using the correct device without the action, or
        // the action with another device, does not unlock.
        return (dashCode == SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentIndex(EquipmentType.DashDevice) && SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash) 
            || (upwardCode == SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentIndex(EquipmentType.UpwardDevice) && SingletonBehaviour<EquipmentManager>.Instance.UpwardDevice.isTryUpward);
    }
}
