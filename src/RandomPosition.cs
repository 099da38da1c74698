/*
 * On every enable, moves the object to a random X and/or Y inside the min–max range, keeping its
 * other coordinates. Each axis is drawn independently.
 */
using UnityEngine;

public class RandomPosition : MonoBehaviour
{
    [SerializeField] private bool x_Random;
    [SerializeField] private bool y_Random;

    [SerializeField] private Vector2 min;
    [SerializeField] private Vector2 max;
    void OnEnable()
    {
        if (x_Random)
        {
            transform.position = new Vector3(Random.Range(min.x, max.x), transform.position.y, transform.position.z);
        }
        if (y_Random)
        {
            transform.position = new Vector3(transform.position.x, Random.Range(min.y, max.y), transform.position.z);
        }
       
    }


}
