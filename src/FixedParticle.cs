/*
 * Each frame, reads the assigned root object's position as screen coordinates, converts it to
 * world space through the main camera, and places this object there at z zero.
 */
using UnityEngine;

public class FixedParticle : MonoBehaviour
{
    [SerializeField] private GameObject root;
    private Vector3 temp;

    private void Update()
    {
        if(root != null)
        {
            temp= Camera.main.ScreenToWorldPoint(root.transform.position);
            transform.position = new Vector3(temp.x, temp.y, 0f);
        }
    }
    public void InputData(GameObject _go)
    {
        root = _go;
    }
}
