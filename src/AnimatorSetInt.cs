/*
 * Sets the integer parameter named targetName to targetInt on the animator at index animatorNum
 * whenever CallAni runs.
 */
using UnityEngine;

public class AnimatorSetInt : MonoBehaviour
{
    [SerializeField] Animator[] targetAnimator;
    [SerializeField] private int animatorNum;
    [SerializeField] string targetName = "";
    [SerializeField] private int targetInt;

    public void CallAni()
    {
        targetAnimator[animatorNum].SetInteger(targetName, targetInt);
    }

}
