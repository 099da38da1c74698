/*
 * Calls the assigned action every frame when one is set.
 */
using System;
using UnityEngine;

public class TestOther : MonoBehaviour
{
    public Action type;

    private void Update()
    {
        type?.Invoke();
    }
}
