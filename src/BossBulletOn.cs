/*
 * Moves the bulletMother child at the given index to the spawn point last picked by SetBulletPos,
 * then activates it; the pick starts at posList entry 0.
 */
using UnityEngine;

public class BossBulletOn : MonoBehaviour
{
    [SerializeField] Transform bulletMother;
    [SerializeField] Transform[] posList;
    private int posTarget;

    public void OnBullet(int bulletNum)
    {
        bulletMother.GetChild(bulletNum).position = posList[posTarget].position;
        bulletMother.GetChild(bulletNum).gameObject.SetActive(true);
    }

    public void SetBulletPos(int posObj)
    {
        posTarget = posObj;
    }

}
