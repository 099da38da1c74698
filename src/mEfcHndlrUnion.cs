/*
 * A pooled effect that is placed from its inform data when enabled. It waits out an optional
 * delay, then counts its duration and finally returns to MonsterEffectManager's pool and
 * deactivates. inform must be set before enabling, because OnEnable reads it.
 */
using UnityEngine;

public class mEfcHndlrUnion : MonoBehaviour, IMobExternalEfc
{
    private StrMobExtrnEfc efcInfs;

    private float maxDuration;
    private float curDuration;
    //Script For Delay
    private float curDelay;

    public StrMobExtrnEfc inform
    {
        set
        {
            efcInfs = value;
        }
    }

    private void OnEnable()
    {
        // The delay is counted down before the duration; e.g. delay 0.5 and duration 1 keep the
        // object active for about 1.5 s.
        curDelay = efcInfs.delay;
        curDuration = 0;
        SettDefaultValue();
        maxDuration = efcInfs.duration;
    }

    private void Update()
    {
        if (curDelay > 0)
        {
            curDelay -= Time.deltaTime;
            // Returning early keeps curDuration frozen while the delay lasts.
            return;
        }


        curDuration += Time.deltaTime;
        if (curDuration > maxDuration)
        {
            DisableEfc();
        }
    }

    public void InitEfc() { }

    private void DisableEfc()
    {
        InsertEfcObjPool(this.gameObject);
        this.gameObject.SetActive(false);
    }

    private void SettDefaultValue()
    {
        //Position Value
        transform.position = efcInfs.point;
        
        //Rotation Value
        if (efcInfs.rotation != Vector3.zero)
        {
            transform.eulerAngles = efcInfs.rotation;
        }

        //Scale Value
        if (efcInfs.scale == Vector3.zero)
        {
            // A zero scale is treated as unset and replaced with one, so the object is never
            // collapsed.
            efcInfs.scale = Vector3.one;
        }

        transform.localScale = efcInfs.scale;
    }

    private void InsertEfcObjPool(GameObject _gameObject)
    {
        // Requires a queue for this code in the pool dictionary.
        MonsterEffectManager.dicAllExternalEfc[efcInfs.code].Enqueue(_gameObject);
    }
}
