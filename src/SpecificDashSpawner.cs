/*
 * Unlocks an area when the player dashes while inside its trigger. The trigger callbacks keep
 * isPlayerIn current. A coroutine started in Start waits until the player is inside and the dash
 * device reports a dash, then disables the collider and swaps the locked object for the unlocked
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecificDashSpawner : MonoBehaviour
{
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
        // The condition is re-checked while the coroutine waits, so entering the trigger and
        // dashing can happen in either order. Both only need to hold together.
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
        return SingletonBehaviour<EquipmentManager>.Instance.DashDevice.isDash;
    }
}
