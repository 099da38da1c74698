/*
 * On every enable, adds a random 0–358 degree Z turn to the current rotation.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour
{
    void OnEnable()
    {
        transform.Rotate(new Vector3(0, 0, Random.Range(0, 359)));
    }

}
