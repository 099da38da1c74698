/*
 * Passes PlayIntro on to the ending controller, which then runs the boss intro sequence.
 */
using UnityEngine;

public class LastMapBossIntroController : MonoBehaviour
{
    [SerializeField]
    LastMapEndingController endingController;

    public void PlayIntro()
    {
        endingController.StartAnimation();
    }
}
