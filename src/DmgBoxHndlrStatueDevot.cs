/*
 * Effect that moves toward the player every frame and damages them through FuncEventHurtPlayer,
 * using the amount set through setCurDamage. Each physics step it also runs the
 * funcRunPerFixedUpdate delegate. That delegate must be assigned before the first FixedUpdate,
 * since calling a null delegate throws.
 */
using UnityEngine;

public class DmgBoxHndlrStatueDevot : MonoBehaviour
{
    [HideInInspector] private GameObject lineObj;
    [HideInInspector] private GameObject emitterObj;
    private Animator effectAnimtr;
    private float dmgFigure;
    private float timeForStart;
    private float ss;
    public float setCurDamage { set => dmgFigure = value; }

    public UnionFactorRead.UnionDelegateVoid funcRunPerFixedUpdate;

    private void Awake() 
    {
        effectAnimtr = gameObject.GetComponent<Animator>();
    }
    private void Start() 
    {
        // Start runs once, so timeForStart holds the deltaTime of that first frame and is never
        // reset by later enables.
        timeForStart += Time.deltaTime;
    }
    private void FixedUpdate() 
    {
        funcRunPerFixedUpdate();
    }
    private void OnEnable() 
    {
        ss = 0;
    }
    private void Update()
    {
        ss += Time.deltaTime;
        // Mathf.Lerp clamps t to 0 to 1. While t is 0 or less the object stays put. At t = 0.3 it
        // covers 30% of the remaining gap that frame, and from t = 1 on it sits on the player.
        float timeToCalclt = ss - timeForStart;
        float x = Mathf.Lerp(transform.position.x, UnionFactorRead.getPlayerPosition.x, timeToCalclt);
        float y = Mathf.Lerp(transform.position.y, UnionFactorRead.getPlayerPosition.y, timeToCalclt);
        transform.position = new Vector2(x, y);
    }

    public float GetClipNormTime()
    {
        return effectAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }
    private void FuncEventHurtPlayer()
    {
        UnionFactorRead.player.GetComponent<HitSensor>().Hit(dmgFigure, 0, true);
    }
}
