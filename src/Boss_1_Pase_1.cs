/*
 * Drives one boss phase. Each frame, Update copies the autoPatternOn flag into the "On" bool of
 * every autoPattern animator, and copies targetAnimationNam into the boss animator's "Pattern"
 * int, but only when either value changed. The pattern methods only change targetAnimationNam, so
 * the animator picks up a choice on the next Update. NextPase hands control to the next phase
 * object.
 */
using UnityEngine;

public class Boss_1_Pase_1 : MonoBehaviour
{
    [SerializeField] Animator bossPattern;
    [SerializeField] int targetAnimationNam;
    private int realTargetAnimationNam;
    [SerializeField] Animator[] autoPattern;
    int a;
    [SerializeField] bool autoPatternOn = true;
    /// <summary>
    /// Starts true, so if autoPatternOn is already true nothing is sent on the first frame; only a
    /// switch to false, or back, reaches the animators.
    /// </summary>
    bool autoPatternRealOn = true;
    private int patternId = Animator.StringToHash("Pattern");
    private int aotoId = Animator.StringToHash("On");
    [SerializeField] int suddenNextPatternPer;
    [SerializeField] int[] nomalPatternPer;
    int pa;
    int pb;
    int patternPer;
    int patternPer2;

    [SerializeField] GameObject nextPase;

    // Update is called once per frame
    void Update()
    {
        if (autoPatternOn)
        {
            if (!autoPatternRealOn)
            {
                for (a = 0; a < autoPattern.Length; a++)
                {
                    autoPattern[a].SetBool(aotoId, true);
                }
                autoPatternRealOn = true;
            }
        }
        else
        {
            if (autoPatternRealOn)
            {
                for (a = 0; a < autoPattern.Length; a++)
                {
                    autoPattern[a].SetBool(aotoId, false);
                }
                autoPatternRealOn = false;
            }
        }


        if (targetAnimationNam != realTargetAnimationNam)
        {
            bossPattern.SetInteger(patternId, targetAnimationNam);
            realTargetAnimationNam = targetAnimationNam;
        }

    }

    public void GoIdlePattern()
    {
        targetAnimationNam = 0;
    }

    /// <summary>
    /// Calls NextPattern with a suddenNextPatternPer percent chance; with 25, rolls 0-24 switch and
    /// rolls 25-99 do nothing.
    /// </summary>
    public void SuddenNextPattern()
    {
        patternPer2 = Random.Range(0, 100);
        if (patternPer2 < suddenNextPatternPer)
        {
            NextPattern();
        }
    }

    /// <summary>
    /// Weighted pick: rolls 0-99 and adds up nomalPatternPer, choosing the 1-based index of the
    /// first bucket the roll falls under. With weights {30, 50}, roll 10 gives 1 and roll 55 gives
    /// 2. Roll 90 passes the total of 80, so pa ends at 3 and becomes 0.
    /// </summary>
    public void NextPattern()
    {
        patternPer = Random.Range(0, 100);
        pb = 0;
        for (pa = 1; pa <= nomalPatternPer.Length; pa++)
        {
            pb += nomalPatternPer[pa-1];
            if (patternPer < pb)
            {
                break;
            }
        }
        if(pa > nomalPatternPer.Length)
        {
            pa = 0;
        }
        targetAnimationNam = pa;
    }

    public void NextPase()
    {
        nextPase.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
