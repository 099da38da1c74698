/*
 * Spawns a random weapon changer at the player's position as soon as it awakens, then removes
 * itself; integer Random.Range excludes its maximum, so m_MaxWeaponCount 5 gives codes 0 to 4.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class ShopRandomWeaponObject : MonoBehaviour
{
    [SerializeField]
    private int m_MaxWeaponCount;
    private Transform pos;
    private void Awake()
    {
        pos = GameObject.FindWithTag("Player").transform;
        Spawn();
    }

    private void Spawn()
    {
        var randomNum = Random.Range(0, m_MaxWeaponCount);
        SingletonBehaviour<DropTableManager>.Instance.InstantiateChanger(EquipmentType.WeaponDevice, randomNum, null, pos.transform.position);
        Destroy();
    }

    private void Destroy()
    {
        if (!Addressables.ReleaseInstance(gameObject))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
