/*
 * A lever that plays its "LeverAction" animation and asks an InteractorMovingObject to move to
 * this lever's index. Interact refuses while the moving object reports IsIgnore, or while the
 * lever animation has not yet reached 90% of its length, so repeated presses cannot restart a
 * pull.
 */
using UnityEngine;

public class InteractorCallMovingObject : MonoBehaviour, IInteractable
{
    [SerializeField] private SpriteRenderer[] spriteRenderers;
    [SerializeField] private InteractorMovingObject interactorMovingObject;
    [SerializeField] private int index;
    private Animator animator;

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private void Awake()
    {
        animator = GetComponent<Animator>();    
    }

    public bool Interact()
    {
        if (interactorMovingObject.IsIgnore || (animator.GetCurrentAnimatorStateInfo(0).IsName("LeverAction") 
        && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f))
            return false;

        animator.Play("LeverAction");
        interactorMovingObject.CallObject(index);
        return true;
    }
}
