/*
 * Holds damage and knockback values for an explosion effect through the IdamageBox properties, and
 * tracks when its animation has finished. EffectAnimRun sets a private flag, and the next Update
 * copies it into isProcessedRoutine.
 */
using UnityEngine;

/// <summary>
/// 이펙트가 애니메이션이 끝날 때, 큐에 반환하도록 지시하는 스크립트입니다.
/// 폭발 이펙트에 부착합니다.
/// </summary>
public class ExplosionEffectController : MonoBehaviour, IdamageBox
{
    [HideInInspector] public MobAllRefObjectsCollect refInforms;
    [HideInInspector] public bool isProcessedRoutine;
    private float curKnockBack;
    private Collider2D damageCollider;
    private float originDamage;
    public float knockBack { get { return curKnockBack; } set { curKnockBack = value; } }
    public float damage { get { return originDamage; } set { originDamage = value; } }

    private bool isEndAnim;
    private GameObject obj;


    private void Start()
    {
        damageCollider = transform.GetComponent<Collider2D>();
    }

    private void Update()
    {
        if (isEndAnim)
        {
            isProcessedRoutine = true;
        }
    }

    /// <summary>
    /// Clearing both flags here makes every fresh enable start with the effect marked as
    /// unfinished.
    /// </summary>
    private void OnDisable()
    {
        isEndAnim = false;
        isProcessedRoutine = false;
    }

    private void EffectAnimRun()
    {
        isEndAnim = true;
    }
}
