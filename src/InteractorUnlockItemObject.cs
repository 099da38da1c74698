/*
 * Makes a world object that records a permanent unlock when the player interacts with it, and then
 * removes itself. Awake caches the unlock UI components and the player's animator. Interact then
 * runs Unlock, which plays the UI and pickup animations, writes the save entry chosen by
 * unlockType and typeIndex, marks the matching collection entry, fills the unlock text, and
 * finally releases or destroys the object. The interactor properties report fixed defaults, so
 * only the sprite renderers differ between instances.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class InteractorUnlockItemObject : MonoBehaviour, IInteractable
{
    [Header("Unlock Type")]
    public UnlockType unlockType;
    /// <summary>
    /// Index passed unchanged to the save, collection and UI-text calls for the chosen unlockType.
    /// </summary>
    public int typeIndex;

    [Header("Sprite")]
    [SerializeField]
    private SpriteRenderer[] spriteRenderers;

    public enum UnlockType
    {
        Frame = 0,
        Skill = 1,
        Equipment = 2,
        Status = 3,
    }

    private UnlockItemUIAnim unlockItemUIAnim;
    private UnlockItemUIText unlockItemUIText;
    private AnimatorController animatorController;

    public InteractorType GetInteractorType
    { get { return InteractorType.Default; } }
    public int GetInteractorIndex
    { get { return 0; } }
    public int GetWeaponGrade
    { get { return 0; } }
    public SpriteRenderer[] GetSpriteRenderers
    { get { return spriteRenderers; } }

    private void Awake()
    {
        unlockItemUIAnim = SingletonBehaviour<UIManager>.Instance.unlockItemUI.GetComponent<UnlockItemUIAnim>();
        unlockItemUIText = SingletonBehaviour<UIManager>.Instance.unlockItemUI.GetComponent<UnlockItemUIText>();
        // Needs an object tagged Player that has an AnimatorController when this awakens, since
        // StartGetItemAnimation is called on it during Unlock.
        animatorController = GameObject.FindWithTag("Player").GetComponent<AnimatorController>();
    }

    public bool Interact()
    {
        Unlock();
        // Always reports success; this pickup has no case where it refuses the interaction.
        return true;
    }

    public void Unlock()
    {
        unlockItemUIAnim.TurnOnAnim();
        animatorController.StartGetItemAnimation();
        switch (unlockType)
        {
            case UnlockType.Frame:
                SingletonBehaviour<GameManager>.Instance.SaveFrameXMLFile(typeIndex, true);
                // Unlock and confirm flags are written only the first time, so picking up the same
                // index again leaves the collection entry as it was.
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Frame, typeIndex))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Frame, typeIndex, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Frame, typeIndex, true);
                }
                unlockItemUIText.FrameItem(typeIndex);
                break;
            case UnlockType.Skill:
                SingletonBehaviour<GameManager>.Instance.SaveSkillXMLFile(typeIndex, true);
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Skill, typeIndex))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Skill, typeIndex, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Skill, typeIndex, true);
                }
                unlockItemUIText.SkillItem(typeIndex);
                break;
            case UnlockType.Status:
                SingletonBehaviour<GameManager>.Instance.SaveStatusXMLFile(typeIndex, true);
                if (!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Status, typeIndex))
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Status, typeIndex, true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Status, typeIndex, true);
                }
                unlockItemUIText.StatusItem(typeIndex);
                break;
            case UnlockType.Equipment:
                // Equipment unlocks only write the save file; no collection entry is marked for
                // this type.
                SingletonBehaviour<GameManager>.Instance.SaveEquipmentXMLFile(typeIndex, true);
                unlockItemUIText.EquipmentItem(typeIndex);
                break;
        }

        Destroy();
    }

    private void Destroy()
    {
        // ReleaseInstance returns false when the object was not spawned through Addressables, so
        // scene-placed copies fall back to a plain destroy; the qualified call avoids this class's
        // own Destroy method.
        if (!Addressables.ReleaseInstance(gameObject))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
