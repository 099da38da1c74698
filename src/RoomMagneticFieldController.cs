/*
 * Sets the root object's MagneticField level when the player enters this trigger; a level of 0
 * also switches the field's damage off.
 */
using UnityEngine;

public class RoomMagneticFieldController : MonoBehaviour
{
    [SerializeField]
    int fieldLevel; // Å×ÀÌ¹Ö Æ®¸®°Å ·¹º§

    MagneticField magneticField;

    private void Awake()
    {
        magneticField = transform.root.GetComponent<MagneticField>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            magneticField.ActivateField = (fieldLevel != 0); // ¹æ¿¡ µé¾î¿À¸é ÀÚ±âÀå È°¼ºÈ­
            magneticField.CurrentFieldLevel = fieldLevel;
        }
    }
}
