/*
 * Fires the inspector-assigned UnityEvent every time the object is enabled.
 */
using UnityEngine;
using UnityEngine.Events;
public class ShockCamera : MonoBehaviour
{
    public UnityEvent shock;
    void OnEnable()
    {
        shock.Invoke();
    }
}
