/*
 * Implements an equipment pickup that swaps with what the player is holding. Awake rolls a weapon
 * grade for the current scene level and shows the sprite for equipmentType and equipmentCode.
 * Interact equips this pickup and marks its collection entry, then turns the pickup into the
 * previously held equipment, taking over the old weapon grade for weapons. Dash and shield pickups
 * whose previous index is 0 are released or destroyed at that point. HoldDecompose spawns
 * decomposition loot and removes the pickup, and Upgrade can raise the grade up to maxGrade.
 */
using DG.Tweening;
using UnityEngine;

public class SwitchEquipment : MonoBehaviour, IInteractable, IHoldDecompose
{
    [Header("Interactor")]
    [SerializeField]
    private InteractorType interactorType;
    [SerializeField]
    private SpriteRenderer[] spriteRenderers;

    [Header("EquipmentType")]
    [SerializeField]
    private EquipmentType equipmentType;
    [SerializeField]
    private int equipmentCode;

    [Header("Weapon Grade")]
    [SerializeField]
    private WeaponGrade weaponGrade;

    [Header("DecomposeSpawner")]
    [SerializeField]
    private GameObject spawner;
    private SpriteRenderer spriteRenderer;
    private AnimatorController animatorController;
    private AudioController audioController;

    public InteractorType GetInteractorType
    { get { return interactorType; } }
    public int GetInteractorIndex
    { get { return equipmentCode; } }
    /// <summary>
    /// Reports the rolled grade, not the minimum or maximum.
    /// </summary>
    public int GetWeaponGrade
    { get { return weaponGrade.grade; } }
    public bool GetDecompose { get; set; } = true;
    public SpriteRenderer[] GetSpriteRenderers
    { get { return spriteRenderers; } }
    public WeaponGrade WeaponGrade
    {
        get { return weaponGrade; }
        set { weaponGrade = value; }
    }

    private void Awake()
    {
        // Overwrites the serialized grade on every Awake with a roll between minGrade and maxGrade
        // for the current SceneLevel.
        weaponGrade.grade = SingletonBehaviour<DropTableManager>.Instance.GetWeaponGrade(SingletonBehaviour<GameManager>.Instance.SceneLevel, weaponGrade.minGrade, weaponGrade.maxGrade);
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentSprite(equipmentType, equipmentCode);
        animatorController = GameObject.FindWithTag("Player").GetComponent<AnimatorController>();
        audioController = GetComponent<AudioController>();
    }

    private void OnDestroy()
    {
        // Hands the object back to DropTableManager on any destruction path, as long as a manager
        // instance exists.
        if (SingletonBehaviour<DropTableManager>.Instance != null)
            SingletonBehaviour<DropTableManager>.Instance.ReleaseChanger(gameObject);
    }

    /// <summary>
    /// 무기 업그레이드
    /// </summary>
    /// <param name="_ratio">업그레이드 확률</param>
    public void Upgrade(float _ratio)
    {
        // Float Random.Range includes both ends, so _ratio 0.3 upgrades about 30% of calls and
        // _ratio 1 always upgrades until grade reaches maxGrade.
        if ((Random.Range(0f, 1f) <= _ratio) && weaponGrade.grade < weaponGrade.maxGrade)
        {
            weaponGrade.grade++;
        }
    }

    public bool Interact()
    {
        // Read before Instantiate so index and grade describe the equipment held before the swap.
        int index = SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentIndex(equipmentType);
        WeaponGrade grade = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.WeaponGrade;

        SingletonBehaviour<EquipmentManager>.Instance.Instantiate(equipmentCode, equipmentType, weaponGrade);
        animatorController.StartGetItemAnimation();
        audioController.PlayAudio(true);
        // Runs while equipmentCode still holds the picked-up code, so the collection records the
        // new equipment rather than the old one.
        SetCollectionXML();

        if (equipmentType == EquipmentType.DashDevice || equipmentType == EquipmentType.ShieldDevice)
        {
            if (index == 0) //DashDevice, ShieldDevice라면
            {
                // When ReleaseChanger returns false, the manager did not take the object, so it is
                // destroyed directly.
                if (!SingletonBehaviour<DropTableManager>.Instance.ReleaseChanger(gameObject))
                {
                    Destroy(gameObject);
                }
            }
        }

        // The pickup now stands for the old equipment: holding weapon 2 and taking weapon 5 leaves
        // this pickup showing weapon 2 with its old grade.
        equipmentCode = index;

        if (equipmentType == EquipmentType.WeaponDevice)
        {
            weaponGrade = grade;
        }

        spriteRenderer.sprite = SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentSprite(equipmentType, equipmentCode);
        return true;
    }

    public void HoldDecompose()
    {
        GetComponent<DOTweenVisualManager>().enabled = false;
        // Decomposition loot spawns first, then the pickup is released or destroyed the same way
        // as in Interact.
        spawner.GetComponent<AddressableEquipmentDecomposeSpawner>().Spawn();        
        if (!SingletonBehaviour<DropTableManager>.Instance.ReleaseChanger(gameObject))
        {
            Destroy(gameObject);
        }
    }

    private void SetCollectionXML()
    {
        // Only the four device types map to collection categories; any other equipment type marks
        // nothing.
        switch (equipmentType)
        {
            case EquipmentType.WeaponDevice:
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Weapon, equipmentCode))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Weapon, equipmentCode, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Weapon, equipmentCode, true);
                }
                break;
            case EquipmentType.UpwardDevice:
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Upward, equipmentCode))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Upward, equipmentCode, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Upward, equipmentCode, true);
                }
                break;
            case EquipmentType.DashDevice:
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Dash, equipmentCode))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Dash, equipmentCode, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Dash, equipmentCode, true);
                }
                break;
            case EquipmentType.ShieldDevice:
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Shield, equipmentCode))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Shield, equipmentCode, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Shield, equipmentCode, true);
                }
                break;
            default:
                break;
        }
    }
}
