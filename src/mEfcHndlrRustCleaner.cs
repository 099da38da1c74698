/*
 * A pooled effect that draws a line from its spawn point along its Z rotation and cuts it short at
 * the first player, player-shield or ground collider. The line's start width shrinks to zero over
 * the duration, and then the object returns to MonsterEffectManager's pool and deactivates. inform
 * must be assigned before the object is enabled, because OnEnable reads it.
 */
using UnityEngine;

public class mEfcHndlrRustCleaner : MonoBehaviour, IMobExternalEfc
{
    private StrMobExtrnEfc efcInfs;
    [SerializeField]
    private LineRenderer lineRenderer;

    private float maxDuration;
    private float curDuration;

    /// <summary>
    /// Start width of the line at the beginning of the duration.
    /// </summary>
    private const float maxWirth = 0.07f;

    /// <summary>
    /// Layer mask built in Start from the player, player-shield and ground layers.
    /// </summary>
    private int layerCode;

    public StrMobExtrnEfc inform
    {
        set
        {
            efcInfs = value;
        }
    }

    private void OnEnable()
    {
        curDuration = 0;
        SettDefaultValue();
        maxDuration = efcInfs.duration;
        lineRenderer.startWidth = maxWirth;
        // The far end is collapsed to the origin until the first Update measures it.
        lineRenderer.SetPosition(1, Vector3.zero);
        transform.position = efcInfs.point;
    }


    private void Start()
    {
        layerCode = (1 << UnionFactorRead.getLayerNumberInforms.forPlayer) | (1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer) | (1 << UnionFactorRead.getLayerNumberInforms.forGround);
    }
    private void Update()
    {
        curDuration += Time.deltaTime;
        transform.eulerAngles = efcInfs.rotation;

        // The Z Euler angle is converted to radians to build a unit direction, e.g. 90° gives
        // (0,1).
        float curRotZRad = efcInfs.rotation.z * Mathf.Deg2Rad;

        Vector2 dir = new Vector2(Mathf.Cos(curRotZRad), Mathf.Sin(curRotZRad));
        var hit = Physics2D.Raycast((Vector2)transform.position, dir, -7, layerCode);
        if (hit.collider != null)
        {
            // The endpoint is placed along Vector2.left at the hit distance; with no hit it uses
            // the full length of 7.
            lineRenderer.SetPosition(1, Vector2.left * hit.distance);
        }
        else
            lineRenderer.SetPosition(1, Vector2.left * 7);

        if (curDuration > maxDuration)
        {
            // Deactivating does not stop the rest of this Update, so the width is still set below.
            DisableEfc();
        }

        // InverseLerp clamps to 0..1, so the width falls from full to zero over the whole duration;
        // e.g. with a 2 s duration at 0.5 s it is 0.07 * (1 - 0.25).
        float curPercent = Mathf.InverseLerp(0, maxDuration, curDuration);
        lineRenderer.startWidth = maxWirth * (1 - curPercent);
    }

    public void InitEfc() { }

    private void DisableEfc()
    {
        InsertEfcObjPool(this.gameObject);
        this.gameObject.SetActive(false);
    }

    private void SettDefaultValue()
    {
        //Rotation Value
        if (efcInfs.rotation != Vector3.zero)
        {
            transform.eulerAngles = efcInfs.rotation;
        }

        //Scale Value
        if (efcInfs.scale == Vector3.zero)
        {
            efcInfs.scale = Vector3.one;
        }

        transform.localScale = efcInfs.scale;
    }

    private void InsertEfcObjPool(GameObject _gameObject)
    {
        // The pool dictionary must already hold a queue for this effect's code, or the indexer
        // throws.
        MonsterEffectManager.dicAllExternalEfc[efcInfs.code].Enqueue(_gameObject);
    }
}
