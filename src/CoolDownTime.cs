/*
 * Recharges the parent Dash device one charge at a time. A coroutine waits until dashCount drops
 * below MaxDashCount. It then counts dash.cooldownTimer up to CooldownTime while passing the
 * remaining time to the cooldown UI, and finally adds one charge and resets the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CooldownTime : MonoBehaviour
{

    Dash dash;
    void Start()
    {
        dash = transform.parent.GetComponent<Dash>();
        dash.coolDownUI.Available();
        // With a MaxDashCount of 0 the UI is given a ratio of 1 instead of dividing by zero.
        dash.coolDownUI.Deactivate(dash.MaxDashCount > 0 ? (float)dash.dashCount / (float)dash.MaxDashCount : 1);
        StartCoroutine(CooldownTimeCoroutine());
    }

    IEnumerator CooldownTimeCoroutine()
    {
        WaitUntil waitUntil = new WaitUntil(() => dash.dashCount < dash.MaxDashCount);
        while (true)
        {
            yield return waitUntil;
            int count = dash.dashCount;
            dash.coolDownUI.Activate((float)dash.dashCount / (float)dash.MaxDashCount);
            while (dash.cooldownTimer < dash.CooldownTime)
            {
                dash.cooldownTimer += Time.deltaTime;
                dash.coolDownUI.CooldownImageSetting(dash.CooldownTime - dash.cooldownTimer, dash.CooldownTime);
                // Charges spent during a cooldown only refresh the UI ratio; the running timer
                // keeps counting.
                if (count != dash.dashCount)
                {
                    count = dash.dashCount;
                    dash.coolDownUI.Activate((float)dash.dashCount / (float)dash.MaxDashCount);
                }
                yield return null;
            }
            dash.dashCount += 1;
            dash.cooldownTimer = 0;
            dash.coolDownUI.Deactivate((float)dash.dashCount / (float)dash.MaxDashCount);
            yield return null;
        }
    }
}
