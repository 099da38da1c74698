/*
 * Damages the player at a fixed interval while the field is active and the current level sits
 * below the highest level reached. The damage grows with that gap. A coroutine started in Awake
 * runs this loop for the object's lifetime.
 */
using System.Collections;
using UnityEngine;

public class MagneticField : MonoBehaviour
{
    [SerializeField]
    int m_CurrentFieldLevel; // ÇöÀç ÀÚ±âÀå ·¹º§
    public int CurrentFieldLevel
    { 
        get { return m_CurrentFieldLevel; } 
        // Raising the maximum here keeps the current level at or below it, so GetDamage's offset
        // is never negative when the level is set through this property.
        set 
        {        
            if(value > maxFieldLevel)
            {
                maxFieldLevel = value;
            }
            m_CurrentFieldLevel = value;
        } 
    }
    [SerializeField]
    int maxFieldLevel; // ÃÖ´ë ÀÚ±âÀå ·¹º§

    [SerializeField]
    bool m_ActivateField; // ÀÚ±âÀå ÈÞÈ¿ ¿©ºÎ
    public bool ActivateField { get { return m_ActivateField; } set { m_ActivateField = value; } }

    [Space(10f)]
    [SerializeField]
    float defaultDamage; // ÀÚ±âÀå ÀÌ»ó¿¡¼­ ¹ÞÀ» ±âº» ÇÇÇØ·®
    [SerializeField]
    float damagePerField; // ÀÚ±âÀå ·¹º§ ÇÏ³ªº°·Î Ãß°¡ÇÇÇØ·®
    [SerializeField]
    float damageTime; // ÇÇÇØÁÖ´Â ÁÖ±â

    Player player;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();

        StartCoroutine(DamageField());
    }

    IEnumerator DamageField()
    {
        CustomWaitForSeconds waitForSeconds = new CustomWaitForSeconds();
        // The interval is read once when the coroutine starts, so later changes to damageTime are
        // not picked up.
        CustomWaitForSeconds.AssighDelayTime(waitForSeconds, damageTime);

        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () => CurrentFieldLevel < maxFieldLevel);

        while (true)
        {
            yield return waitUntil;

            if (ActivateField)
            {
                player.HitDetection(GetDamage(), 1f, true);
            }

            yield return waitForSeconds;
            yield return null;
        }
    }

    float GetDamage()
    {
        // Example: max 3, current 1, defaultDamage 2 and damagePerField 1.5 give 2 + 1.5 × 2 = 5.
        int levelOffset = maxFieldLevel - m_CurrentFieldLevel;
        return defaultDamage + damagePerField * levelOffset;
    }
}
