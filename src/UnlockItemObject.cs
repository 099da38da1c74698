/*
 * Applies a permanent unlock without any player input. Awake caches the unlock UI components, and
 * Start immediately runs Unlock. Unlock plays the UI animation, writes the save entry for
 * unlockType and typeIndex, marks the matching collection entry, fills the unlock text and removes
 * the object. No player animation is played.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class UnlockItemObject : MonoBehaviour
{
    [Header("Unlock Type")]
    public UnlockType unlockType;
    public int typeIndex;

    public enum UnlockType
    {
        Frame = 0,
        Skill = 1,
        Equipment = 2,
        Status = 3,
    }

    private UnlockItemUIAnim unlockItemUIAnim;
    private UnlockItemUIText unlockItemUIText;

    private void Awake()
    {
        unlockItemUIAnim = SingletonBehaviour<UIManager>.Instance.unlockItemUI.GetComponent<UnlockItemUIAnim>();
        unlockItemUIText = SingletonBehaviour<UIManager>.Instance.unlockItemUI.GetComponent<UnlockItemUIText>();
    }

    void Start()
    {
        // Runs in Start, after Awake has filled both UI component fields that Unlock uses.
        Unlock();
    }

    public void Unlock()
    {
        unlockItemUIAnim.TurnOnAnim();
        switch (unlockType)
        {
            case UnlockType.Frame:
                SingletonBehaviour<GameManager>.Instance.SaveFrameXMLFile(typeIndex, true);
                // Collection flags are set only on the first unlock of this index, so repeats
                // leave the confirm flag as it is.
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
                // Equipment unlocks write the save file only, without a collection entry.
                SingletonBehaviour<GameManager>.Instance.SaveEquipmentXMLFile(typeIndex, true);
                unlockItemUIText.EquipmentItem(typeIndex);
                break;
        }

        Destroy();
    }

    private void Destroy()
    {
        // Falls back to Object.Destroy when the object did not come from Addressables; the
        // qualified name avoids calling this method named Destroy.
        if (!Addressables.ReleaseInstance(gameObject))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
