/*
 * Damage box that hits a player or shield once on trigger contact and then switches itself off.
 * Touching the ground layer also switches it off, and so does the owning mob reaching zero health.
 * The onlyOneHit flag is reset in OnDisable, so each activation of a reused object lands at most
 * one hit.
 */
using UnityEngine;

public class DamageBoxHandlerGreatDust : MonoBehaviour, IdamageBox
{
    public MobAllRefObjectsCollect refinforms;
    private float curKnockBack;
    private float curDamage;

    /// <summary>
    /// Set on the first qualifying contact so further trigger events that arrive before the
    /// deactivation takes effect deal no extra damage.
    /// </summary>
    private bool onlyOneHit;
    public float knockBack
    {
        get => curKnockBack;
        set => curKnockBack = value;
    }
    public float damage
    {
        get => curDamage;
        set => curDamage = value;
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if (_col != null)
        {
            #region 비활성화 할 레이어
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                gameObject.SetActive(false);
            }
            #endregion

            #region 체력클래스(플레이어, 실드) 접촉 시 콜라이더 비활성화.
            if (_col.TryGetComponent(out HitSensor dmgTarget))
            {
                if (dmgTarget.objectType == ObjectType.Player
                    || dmgTarget.objectType == ObjectType.Shield)
                {
                    if (onlyOneHit == false)
                    {
                        onlyOneHit = true;
                        dmgTarget.Hit(curDamage, 0f, true);
                        // Knockback is taken relative to this box's transform, so the push depends
                        // on where the box sits against the target.
                        dmgTarget.KnockBack(transform, curKnockBack);

                        gameObject.SetActive(false);
                    }
                }
            }
            #endregion
        }
    }

    private void Update()
    {
        if (refinforms.isMobHpZero)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Re-arms the single hit so the object can hit again the next time it is enabled.
        onlyOneHit = false;
    }
}
