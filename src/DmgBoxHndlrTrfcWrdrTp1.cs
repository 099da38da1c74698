/*
 * Hits the player once per activation for 2.5 × dmgFigures damage and an upward knockback of 0.5 ×
 * dmgFigures. For example, a dmgFigures of 4 gives 10 damage and a force of 2.
 */
using UnityEngine;

public class DmgBoxHndlrTrfcWrdrTp1 : MonoBehaviour
{
    private bool onceEnable;
    public float dmgFigures;

    private void OnEnable()
    {
        onceEnable = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform != null && onceEnable)
        {
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                onceEnable = false;

                col.TryGetComponent(out HitSensor refHitSensor);
                refHitSensor.Hit(2.5f * dmgFigures, 0f, true);
                refHitSensor.KnockBack(Vector2.up, 0.5f * dmgFigures);
            }
        }
    }
}
