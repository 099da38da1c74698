/*
 * Switches one GameObject from the inspector array on or off by index; an index outside the array
 * throws.
 */
using UnityEngine;

public class ObjOnOffTest : MonoBehaviour
{
    [SerializeField] private GameObject[] targetObj;

    private void ObjOn(int _tagetnum)
    {
        targetObj[_tagetnum].SetActive(true);
    }

    private void ObjOff(int _tagetnum)
    {
        targetObj[_tagetnum].SetActive(false);
    }
}
