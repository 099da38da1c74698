/*
 * Shows one in-game document when interacted with and records it in the collection; Interact
 * clears the document UI, turns on entry m_Index and always returns true.
 */
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class InteractorRandomRecord : MonoBehaviour, IInteractable
{
    /// <summary> 몇 번째 음성기록인지 판정하기 위함 </summary>
    [SerializeField]
    int m_Index;

    [SerializeField]
    SpriteRenderer[] spriteRenderers;

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    /// <summary>
    /// Write-only, so other code can choose which record this object opens.
    /// </summary>
    public int RecordIndex
    {
        set { m_Index = value; }
    }

    public bool Interact()
    {
        // UI에 보이고
        UIManager.Instance.ingameDocuments.Clear();
        UIManager.Instance.ingameDocuments.TurnOnOff(m_Index, true);

        // Unlock and confirm are written only the first time; later interactions just reopen the
        // document.
        if (!GameManager.Instance.GetUnlockCollectionXML(Collection.Record, m_Index))
        {
            GameManager.Instance.SetUnlockCollectionXML(Collection.Record, m_Index, true);
            GameManager.Instance.SetConfirmCollectionXML(Collection.Record, m_Index, true);
        }

        return true;
    }
}
