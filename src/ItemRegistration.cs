/*
 * Represents a dropped item that the player can pick up or break down. Awake loads the sprite for
 * interactorIndex from DropTableManager. Interact merges this pickup into the manager's itemDic
 * keyed by itemCode, either raising the count of an existing entry or adding a deep copy of
 * itemObject, then unlocks the item's collection entry, plays feedback and removes the pickup.
 * HoldDecompose instead spawns consumables at this position and removes the pickup. Removal goes
 * through DropTableManager.ReleaseItem when index was assigned, or through Destroy when it stays
 * at -1.
 */
using DG.Tweening;
using UnityEngine;

public class ItemRegistration : MonoBehaviour, IInteractable, IInteractableMaterial, IHoldDecompose
{
    [HideInInspector]
    public int index = -1;
    [SerializeField]
    private SpriteRenderer[] spriteRenderers;
    [SerializeField]
    private Material interactableMaterial;

    [Header("Item")]
    [SerializeField]
    private ItemObject itemObject = new();

    [Header("Interactor")]
    [SerializeField]
    private InteractorType interactorType;
    [SerializeField]
    private int interactorIndex;

    [Header("DecomposeSpawner")]
    [SerializeField]
    private GameObject spawner;
    private AnimatorController animatorController;
    private AudioController audioController;

    public InteractorType GetInteractorType
    { get { return interactorType; } }
    public int GetInteractorIndex
    { get { return interactorIndex; } }
    public int GetWeaponGrade
    { get { return 0; } }
    public bool GetDecompose { get; set; } = true;
    public SpriteRenderer[] GetSpriteRenderers
    { get { return spriteRenderers; } }
    public Material GetMaterial
    { get { return interactableMaterial; } }

    private void Awake()
    {
        GetComponent<SpriteRenderer>().sprite = SingletonBehaviour<DropTableManager>.Instance.GetItemImage(interactorIndex);
        animatorController = GameObject.FindWithTag("Player").GetComponent<AnimatorController>();
        audioController = GetComponent<AudioController>();
    }

    private void OnValidate()
    {
        // Runs only outside play mode, so inspector edits are normalised but runtime item data is
        // never rewritten.
        if (Application.isPlaying) return;

        // NOTE: 패시브 상태라면, 액티브 플래그들을 제거
        for (int i = 0; i < itemObject.items.Length; i++)
        {
            if (itemObject.items[i].activate.HasFlag(Activate.Passive))
            {
                // Passive items keep only the Passive flag and lose every deactivate, limit and
                // hold setting; for example, Passive combined with any active flag collapses to
                // Passive alone.
                itemObject.items[i].activate = Activate.Passive;
                itemObject.items[i].deactivate = Deactivate.Nothing;
                itemObject.items[i].itemLimitTime = ItemLimitTime.None;
                itemObject.items[i].itemHoldTime = ItemHoldTime.None;
            }

            // Limit seconds are kept only when Public or Private is set; with neither flag set,
            // the stored limitTime resets to 0.
            if (!(itemObject.items[i].itemLimitTime.HasFlag(ItemLimitTime.Public)
                || itemObject.items[i].itemLimitTime.HasFlag(ItemLimitTime.Private)))
            {
                itemObject.items[i].limitTime = 0f;
            }

            // Same rule for hold time: without Public or Private, holdTime is forced to 0.
            if (!(itemObject.items[i].itemHoldTime.HasFlag(ItemHoldTime.Public)
                || itemObject.items[i].itemHoldTime.HasFlag(ItemHoldTime.Private)))
            {
                itemObject.items[i].holdTime = 0f;
            }
        }
    }

    private void OnDestroy()
    {
        // Skipped when no DropTableManager instance is available at destruction time.
        if (SingletonBehaviour<DropTableManager>.Instance != null)
            SingletonBehaviour<DropTableManager>.Instance.ReleaseItem(index);
    }

    public bool Interact()
    {
        if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(itemObject.itemCode, out var itemContainObject))
        {
            // When AddCount returns false, the pickup is refused: nothing is unlocked, no feedback
            // plays, the object stays, and Interact returns false.
            if (itemContainObject.AddCount())
            {
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Item, itemObject.itemCode))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Item, itemObject.itemCode, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Item, itemObject.itemCode, true);
                }
                audioController.PlayAudio(true);
                animatorController.StartGetItemAnimation();

                if (index == -1)
                {
                    Destroy(gameObject);
                }
                else
                {
                    SingletonBehaviour<DropTableManager>.Instance.ReleaseItem(index);
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // First pickup of this itemCode: an empty ItemObject is registered, then filled from
            // this pickup's data through DeepCopy before its count is raised.
            SingletonBehaviour<DropTableManager>.Instance.itemDic.Add(itemObject.itemCode, new ItemObject());
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(itemObject.itemCode, out var item))
            {
                item.DeepCopy(itemObject);
                // The result of AddCount is not checked here, so a first pickup always goes
                // through and Interact returns true.
                item.AddCount();
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Item, itemObject.itemCode))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Item, itemObject.itemCode, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Item, itemObject.itemCode, true);
                }
                audioController.PlayAudio(true);
                animatorController.StartGetItemAnimation();
            }

            if (index == -1)
            {
                Destroy(gameObject);
            }
            else
            {
                SingletonBehaviour<DropTableManager>.Instance.ReleaseItem(index);
            }

            return true;
        }
    }

    public void HoldDecompose()
    {
        // Disables the DOTween visual manager, then spawns consumables from the spawner's
        // ConsumableSpawner at the current position before the pickup is removed.
        GetComponent<DOTweenVisualManager>().enabled = false;
        spawner.GetComponent<ConsumableSpawner>().Spawn(transform.position);

        if (index == -1)
        {
            Destroy(gameObject);
        }
        else
        {
            SingletonBehaviour<DropTableManager>.Instance.ReleaseItem(index);
        }
    }
}
