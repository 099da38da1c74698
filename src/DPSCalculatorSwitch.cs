/*
 * An interactable that turns the linked DPS meter on or off on each use, always reports success,
 * and exposes default interactor values and its sprites.
 */
using UnityEngine;

public class DPSCalculatorSwitch : MonoBehaviour, IInteractable
{
    [SerializeField] private DPSCalculator calculator;
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    public bool Interact()
    {
        calculator.IsEnabledDPS(!calculator.IsActiveDPS);
        return true;
    }
}
