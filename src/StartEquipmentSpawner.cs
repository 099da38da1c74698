/*
 * At Start, places a starting equipment pickup. If GameManager reports the configured
 * UnlockEquipment as unlocked, DropTableManager creates a default changer of the matching
 * equipment type at spawnPoint.
 */
using UnityEngine;

public class StartEquipmentSpawner: MonoBehaviour
{
    [SerializeField]
    private UnlockEquipment unlockEquipment;
    [SerializeField]
    private Transform spawnPoint;

    private void Start()
    {
        SetObject();
    }

    private void SetObject()
    {
        // Each case pairs the unlock with a fixed equipment type and index. Values without a case
        // spawn nothing, and the unlock check runs only inside a matching case.
        switch (unlockEquipment)
        {
            case UnlockEquipment.Rifle:
                if (IsUnlock())
                {
                    Spawn(EquipmentType.WeaponDevice, 6);
                }
                break;
            case UnlockEquipment.Shutgun:
                if (IsUnlock())
                {
                    Spawn(EquipmentType.WeaponDevice, 13);
                }
                break;
            case UnlockEquipment.Sniper:
                if (IsUnlock())
                {
                    Spawn(EquipmentType.WeaponDevice, 19);
                }
                break;
            case UnlockEquipment.Dash:
                if (IsUnlock())
                {
                    Spawn(EquipmentType.DashDevice, 12);
                }
                break;
            case UnlockEquipment.Shield:
                if (IsUnlock())
                {
                    Spawn(EquipmentType.ShieldDevice, 13);
                }
                break;
        }
    }

    private bool IsUnlock()
    {
        return SingletonBehaviour<GameManager>.Instance.LoadEquipmentXMLFile(unlockEquipment);
    }

    private void Spawn(EquipmentType _type, int _index)
    {
        // The changer is parented to this object's parent rather than to this object, and placed
        // at spawnPoint's world position.
        SingletonBehaviour<DropTableManager>.Instance.InstantiateDefaultChanger(_type, _index, transform.parent, spawnPoint.position);
    }
}
