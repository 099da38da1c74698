/*
 * Routes hits and knockbacks on this collider to the object that owns it. An IHitSensor component
 * on hitObject is used if there is one; robot and disaster monsters without one go to the mob stat
 * and state helpers instead. The curse and notice counters drive pooled effects parented to this
 * transform: a value above zero spawns the effect (curse also rescales its own), and zero or below
 * returns it to the pool. Notice raises damage before it is forwarded, and most object types then
 * show a pooled damage number. Effects are also returned on disable, on destroy and when a monster
 * starts dying.
 */
using UnityEngine;

public class HitSensor : MonoBehaviour
{
public GameObject hitObject;
public ObjectType objectType;
    
public bool isHit = false;

public bool isWeakPoint = false;

public bool isKnockBack;

public bool isDamageTextDown = false;

float curseCount = 0f;
float noticeCount = 0f;

public float CurseCount
{
    set 
    {
        float reallyDamage = 1f;
        
        // Reading the old curseCount before it is overwritten sizes the boom by the curse being
        // cleared: a count of 50 gives 1 + 1.5 = 2.5. The Clamp only caps the result at 4.
        if (value <= 0f)
        {
            reallyDamage = 1f + 0.03f * curseCount;
            reallyDamage = Mathf.Clamp(reallyDamage,reallyDamage,4);
        }
        curseCount = value;

        if (curseCount > 0f)
        {
            if (curseEffect == null)
            {
                curseEffect = ObjectPoolManager.Instance.GetObject("CurseEffect", 0, col2D.bounds.center,transform);
            }
            // Scale grows by 0.03 per curse point and stops at 4, which is reached at 100 points.
            float tempSize = 1f + 0.03f * curseCount;
            tempSize = tempSize > 4f ? 4f : tempSize;
            curseEffect.transform.localScale = new Vector3(tempSize, tempSize, 1);
        }
        else if(curseCount <= 0f && curseEffect != null)
        {
            curseEffect.GetComponent<ReturnObject>().Return();
            curseEffect = null;
            // The boom spawns only when a curse effect was active, so clearing an uncursed sensor
            // shows nothing.
            GameObject boom = ObjectPoolManager.Instance.GetObject("CurseBoomEffect", 0, col2D.bounds.center, transform);
            boom.transform.localScale = new Vector3(reallyDamage, reallyDamage, 1);
        }
    }
    get { return curseCount; }
}

public float NoticeCount
{
    set 
    {
        noticeCount = value;

        if(noticeCount > 0f && noticeEffect == null)
        {
            noticeEffect = ObjectPoolManager.Instance.GetObject("NoticeEffect", 0, col2D.bounds.center, transform);
            noticeEffect.transform.localScale = Vector3.one;
        }
        else if(noticeCount <= 0f && noticeEffect != null)
        {
            noticeEffect.GetComponent<ReturnObject>().Return();
            noticeEffect = null;
        }
    }
    get { return noticeCount; }
}

private GameObject curseEffect;
private GameObject noticeEffect;

IHitSensor hitInterface;

Collider2D col2D;

public Vector2 Center
{
    get => col2D.bounds.center;
}

void Awake()
{
    col2D = GetComponent<Collider2D>();

    if(hitObject.TryGetComponent(out IHitSensor _hitInterface))
    {
        hitInterface = _hitInterface;
    }

    if(hitObject.TryGetComponent(out MonsterController monsterController))
    {
        // Subscribing here returns the effects as soon as death starts, rather than waiting for
        // the object to be disabled.
        monsterController.refCollector.funcsRunWhenDeathStart += DisableEffect;
    }
}

#region EffectManage

private void OnDisable()
{
    DisableEffect();
}

private void OnDestroy()
{
    DisableEffect();
}

private void DisableEffect()
{
    if(curseEffect != null)
    {
        curseEffect.GetComponent<ReturnObject>().Return();
        curseEffect = null;
    }
    if (noticeEffect != null)
    {
        noticeEffect.GetComponent<ReturnObject>().Return();
        noticeEffect = null;
    }
}

#endregion

// 피격 시도 함수 parameter : 대미지 , 방어도 관통 ( 0~1 ), 피격음 여부
public float Hit(float _damage, float _penetrate = 0, bool _isSound = true)
{
    if (!isHit) return 0;

    // Penetration is capped only from above, and any value of 1 or more picks the true-damage text
    // later.
    _penetrate = _penetrate > 1 ? 1 : _penetrate;

    if (NoticeCount > 0f)
    {
        // Each notice point adds one percent, so damage 100 with notice 20 becomes 120.
        _damage += _damage * (NoticeCount * 0.01f);
    }

    float realDamage = 0f;
    if (hitInterface != null)
    {
        realDamage = hitInterface.HitDetection(_damage, _penetrate, _isSound);
    }
    else if(objectType == ObjectType.RobotMonster || objectType == ObjectType.DisasterMonster)
    {
        realDamage = MobLevelStatCollect.MobHurtFunc(hitObject, _damage, _penetrate);
    }

    // If neither branch above ran, realDamage stays 0 and a zero is still shown for these types.
    if (objectType != ObjectType.Player && objectType != ObjectType.Shield)
    {
        GetDamageUI(_penetrate).GetComponent<DamageTextUI>().DamageUIMovement(col2D, realDamage, isDamageTextDown);
    }
    
    return realDamage;
}

//넉백 함수 - Transform , Direction 별 호출
public void KnockBack(Transform _target, float _power = 0f)
{
    if (isKnockBack)
    {
        if (hitInterface != null)
        {
            hitInterface.KnockBack(_target, _power);
        }
        else if (objectType == ObjectType.RobotMonster || objectType == ObjectType.DisasterMonster)
        {
            MobStateConditonCollect.RunKnockBack(hitObject, _target.position, _power);
        }
    }
}

public void KnockBack(Vector3 _direct, float _power = 0f)
{
    if (isKnockBack)
    {
        if (hitInterface != null)
        {
            hitInterface.KnockBack(_direct, _power);
        }
        else if(objectType == ObjectType.RobotMonster || objectType == ObjectType.DisasterMonster)
        {
            MobStateConditonCollect.RunKnockBack(hitObject.transform, _direct, _power);
        }
    }
}

private GameObject GetDamageUI(float _penetrate)
{
        // True damage is checked first, so a full-penetration hit on a weak point shows the
        // true-damage text, not the critical one.
        if (_penetrate >= 1f)
        {
            return ObjectPoolManager.Instance.GetObject("TrueDamageUI", 0, transform.position, null);
        }
        else if (isWeakPoint)
        {
            return ObjectPoolManager.Instance.GetObject("CriticalDamageUI", 0, transform.position, null);
        }
        else
        {
            return ObjectPoolManager.Instance.GetObject("NormalDamageUI", 0, transform.position, null);
        }
    
}

}
