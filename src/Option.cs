/*
 * Holds one configurable equipment effect: which object types it targets, which events turn it on
 * and off, what it changes, and how its stacks and timers behave. SetResult reads the affect kind
 * and builds delegates that apply the effect to EquipmentManager abilities, plus an undo delegate
 * for most kinds. SubscribeActivate and SubscribeDeactivate hook AddAffectPerCount and
 * RemoveAllAffect onto ability events, or add per-frame checks to updateAction. Those two methods
 * share m_DuplicateCount as the number of stacks applied. SetResult has to run before any trigger
 * fires; until then the add delegates are null and triggers change nothing except the count and
 * timers.
 */
using System;



using UnityEngine;

using Random = UnityEngine.Random;



/// <summary>
/// Serializable lets Unity store and edit these fields inline in the inspector of whatever
/// component holds the Option.
/// </summary>
[Serializable]

public class Option

{

    /// <summary>
    /// Flag set compared against a HitSensor's objectType in CheckObjectType; only the
    /// AddAffectPerCount overloads that take a HitSensor consult it.
    /// </summary>
    [Header("Target")]

    public ObjectType objectType;



    /// <summary>
    /// Each set flag is checked on its own in SubscribeActivate, so one Option can respond to
    /// several triggers; the Passive flag also decides the _isBase argument built in SetResult.
    /// </summary>
    [Header("Condition")]

    public Activate activate;

    /// <summary>
    /// Each set flag routes a trigger to RemoveAllAffect in SubscribeDeactivate.
    /// </summary>
    public Deactivate deactivate;



    [Header("Result")]

    public EquipAffect affect;

    /// <summary>
    /// Parameters indexed per affect: most kinds read only [0], AddBulletPercent reads [0] as a
    /// percent chance and [1] as a bullet count, and ResonateBulletByBulletHit reads [0] to [2];
    /// nothing checks the length, so a shorter array throws when the delegate runs.
    /// </summary>
    [Header("Affect Value")]

    public float[] floatValue;

    public GameObject objectValue;

    /// <summary>

    /// 오브젝트 풀 미구현

    /// </summary>

    [HideInInspector] public ObjectPool objectPool;



    string poolName;



    /// <summary>
    /// Maximum number of stacks; with 0, AddAffect and AddAffectPerCount never call an add
    /// delegate.
    /// </summary>
    [Header("Affect Duplicate")]

    public int duplicateCount;



    /// <summary>
    /// When true, AddAffectPerCount applies the effect without raising m_DuplicateCount, so the cap
    /// never stops it and RemoveAllAffect has no stacks to undo for those applications.
    /// </summary>
    public bool limitAffectCountForActive;

    /// <summary>
    /// Stacks currently applied; add methods raise it by one up to duplicateCount and remove
    /// methods lower it by one per removeAffect call, down to 0.
    /// </summary>
    int m_DuplicateCount;



    [Header("LimitTime")]

    public bool isLimitTime;

    /// <summary>
    /// Value limitTimer is reset to; while limitTimer is above zero every AddAffectPerCount
    /// overload returns without acting.
    /// </summary>
    public float limitTime;

    /// <summary>
    /// Starts at -1 so the first trigger is not blocked; this class only sets it and never counts
    /// it down.
    /// </summary>
    [HideInInspector] public float limitTimer = -1f;



    [Header("HoldTime")]

    public bool isHoldTime;

    /// <summary>
    /// Value holdTimer is reset to on each trigger that gets past the cooldown check.
    /// </summary>
    public float holdTime;

    /// <summary>
    /// Like limitTimer, starts at -1 and is only ever assigned here, never decreased.
    /// </summary>
    [HideInInspector] public float holdTimer = -1f;



    /// <summary>
    /// One add delegate per trigger signature, so each AddAffectPerCount overload can pass its own
    /// arguments through; SetResult fills them.
    /// </summary>
    Action addAffect;

    Action<float> addAffectFloat;

    Action<HitSensor> addAffectObj;

    Action<HitSensor, float> addAffectObjFloat;

    Action<HitSensor, Bullet> addAffectBullet;

    /// <summary>
    /// Undo for a single stack, called once per stack removed; several affect kinds never set it.
    /// </summary>
    Action removeAffect;



    /// <summary>
    /// Collects one lambda per event subscription that removes the handler again; each uses the
    /// same method group that was added, so -= finds the matching handler.
    /// </summary>
    Action cancelSubscribe;

    /// <summary>
    /// Public so the owner can invoke it each frame; it holds the polled conditions from both
    /// Subscribe methods, and cancelSubscribe does not touch it.
    /// </summary>
    public Action updateAction;

    /// <summary>

    /// 발동 조건 구독

    /// </summary>

    public void SubscribeActivate()

    {

        //발동 조건

        Activate _activate = activate;

        // Flags are tested independently, so every matching event gets a handler; calling this
        // again without UnSubscribe attaches a second copy of every handler and poll. For each
        // event the compiler picks the AddAffectPerCount overload whose parameters match that
        // event's delegate type.
        if (_activate.HasFlag(Activate.Active_Weapon))

        {

            EquipmentManager.Instance.Ability.Weapon.startWeapon += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.startWeapon -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.Active_Dash))

        {

            EquipmentManager.Instance.Ability.Dash.startDash += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Dash.startDash -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.Active_Move))

        {

            EquipmentManager.Instance.Ability.Move.startMove += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Move.startMove -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.Active_Upward))

        {

            EquipmentManager.Instance.Ability.Upward.startUpward += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Upward.startUpward -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.Active_Shield))

        {

            EquipmentManager.Instance.Ability.Shield.startShield += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Shield.startShield -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.Deactive_Dash))

        {

            EquipmentManager.Instance.Ability.Dash.endDash += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Dash.endDash -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.Deactive_Upward))

        {

            EquipmentManager.Instance.Ability.Upward.endUpward += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Upward.endUpward -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.EnemyHit))

        {

            EquipmentManager.Instance.Ability.Weapon.enemyHit += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.enemyHit -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.EnemyDamaged))

        {

            EquipmentManager.Instance.Ability.Weapon.enemyDamaged += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.enemyDamaged -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.EnemyKilled))

        {

            EquipmentManager.Instance.Ability.Weapon.enemyKilled += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.enemyKilled -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.WeaponEnemyHit))

        {

            EquipmentManager.Instance.Ability.Weapon.weaponEnemyHit += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.weaponEnemyHit -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.WeaponEnemyDamaged))

        {

            EquipmentManager.Instance.Ability.Weapon.weaponEnemyDamaged += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.weaponEnemyDamaged -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.WeaponEnemyKilled))

        {

            EquipmentManager.Instance.Ability.Weapon.weaponEnemyKilled += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.weaponEnemyKilled -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.ShieldDamaged))

        {

            EquipmentManager.Instance.Ability.Shield.damageShield += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Shield.damageShield -= AddAffectPerCount;

        }



        if (_activate.HasFlag(Activate.InTheAir))

        {

            // Polled conditions fire on every update while the state holds; only limitTimer and
            // the stack cap keep the effect from being applied again each frame.
            updateAction += () =>

            {

                if (EquipmentManager.Instance.UpwardDevice.isUpward)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.OnTheGround))

        {

            updateAction += () =>

            {

                if (!EquipmentManager.Instance.UpwardDevice.isUpward)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.InGauge))

        {

            updateAction += () =>

            {

                if (EquipmentManager.Instance.WeaponDevice.Gauge > 0)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.ChargingHolding))

        {

            updateAction += () =>

            {

                if (EquipmentManager.Instance.WeaponDevice.isHolding)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.BulletZero))

        {

            updateAction += () =>

            {

                // Fires while bulletCount is zero or negative, the complement of BulletOn below.
                if (EquipmentManager.Instance.WeaponDevice.bulletCount <= 0)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.BulletOn))

        {

            updateAction += () =>

            {

                if (EquipmentManager.Instance.WeaponDevice.bulletCount > 0)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.MoveUp_HalfMaxSpeed))

        {

            updateAction += () =>

            {

                // Threshold is 0.3 of MaxSpeed: with MaxSpeed 10 the trigger fires above speed 3.
                // The matching Deactivate check uses 0.4, so a speed such as 3.5 satisfies both.
                if (EquipmentManager.Instance.MoveDevice.CurrentSpeed > EquipmentManager.Instance.MoveDevice.MaxSpeed * 0.3f)

                    AddAffectPerCount();

            };

        }



        if (_activate.HasFlag(Activate.BulletHit))

        {

            EquipmentManager.Instance.Ability.Weapon.bulletHit += AddAffectPerCount;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.bulletHit -= AddAffectPerCount;

        }

    }

    /// <summary>
    /// Same pattern as SubscribeActivate, but every condition leads to RemoveAllAffect, which
    /// strips all stacks at once instead of one.
    /// </summary>
    public void SubscribeDeactivate()

    {

        //취소 조건

        Deactivate _deactivate = deactivate;

        if (_deactivate.HasFlag(Deactivate.Deactive_Weapon))

        {

            EquipmentManager.Instance.Ability.Weapon.endWeapon += RemoveAllAffect;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.endWeapon -= RemoveAllAffect;

        }



        if (_deactivate.HasFlag(Deactivate.Deactive_Dash))

        {

            EquipmentManager.Instance.Ability.Dash.endDash += RemoveAllAffect;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Dash.endDash -= RemoveAllAffect;

        }



        if (_deactivate.HasFlag(Deactivate.Deactive_Move))

        {

            EquipmentManager.Instance.Ability.Move.endMove += RemoveAllAffect;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Move.endMove -= RemoveAllAffect;

        }



        if (_deactivate.HasFlag(Deactivate.Deactive_Upward))

        {

            EquipmentManager.Instance.Ability.Upward.endUpward += RemoveAllAffect;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Upward.endUpward -= RemoveAllAffect;

        }



        if (_deactivate.HasFlag(Deactivate.Deactive_Shield))

        {

            EquipmentManager.Instance.Ability.Shield.endShield += RemoveAllAffect;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Shield.endShield -= RemoveAllAffect;

        }



        if (_deactivate.HasFlag(Deactivate.InTheAir))

        {

            updateAction += () =>

            {

                // While polled, this removes stacks on every frame the condition holds, so any
                // stack added in the same state is undone on the next update.
                if (EquipmentManager.Instance.UpwardDevice.isUpward)

                    RemoveAllAffect();

            };

        }



        if (_deactivate.HasFlag(Deactivate.OnTheGround))

        {

            updateAction += () =>

            {

                if (!EquipmentManager.Instance.UpwardDevice.isUpward)

                    RemoveAllAffect();

            };

        }



        if (_deactivate.HasFlag(Deactivate.GaugeZero))

        {

            updateAction += () =>

            {

                // Gauge zero or below, the opposite of Activate.InGauge, which needs Gauge above
                // zero.
                if (EquipmentManager.Instance.WeaponDevice.Gauge <= 0)

                    RemoveAllAffect();

            };

        }



        if (_deactivate.HasFlag(Deactivate.Reload))

        {

            updateAction += () =>

            {

                if (EquipmentManager.Instance.WeaponDevice.isReload)

                    RemoveAllAffect();

            };

        }



        if (_deactivate.HasFlag(Deactivate.MoveDown_HalfMaxSpeed))

        {

            updateAction += () =>

            {

                // Fires at or below 0.4 of MaxSpeed, e.g. speed 4 or less when MaxSpeed is 10.
                if (EquipmentManager.Instance.MoveDevice.CurrentSpeed <= EquipmentManager.Instance.MoveDevice.MaxSpeed * 0.4f)

                    RemoveAllAffect();

            };

        }



        if (_deactivate.HasFlag(Deactivate.ReloadEnd))

        {

            EquipmentManager.Instance.Ability.Weapon.reloadEnd += RemoveAllAffect;

            cancelSubscribe += () => EquipmentManager.Instance.Ability.Weapon.reloadEnd -= RemoveAllAffect;

        }



        if (_deactivate.HasFlag(Deactivate.BulletFull))

        {

            updateAction += () =>

            {

                // At or above MaxBulletCount counts as full, so an overfilled magazine also
                // triggers removal.
                if (EquipmentManager.Instance.WeaponDevice.bulletCount >= EquipmentManager.Instance.WeaponDevice.MaxBulletCount)

                    RemoveAllAffect();

            };

        }



        if (_deactivate.HasFlag(Deactivate.BulletZero))

        {

            updateAction += () =>

            {

                if (EquipmentManager.Instance.WeaponDevice.bulletCount <= 0)

                    RemoveAllAffect();

            };

        }

    }

    /// <summary>
    /// Detaches event handlers and drops every delegate. It does not call removeAffect or reset
    /// m_DuplicateCount, so applied stacks stay in effect; call RemoveAllAffect first if they
    /// should be undone. After this, SetResult must run again before triggers do anything.
    /// </summary>
    public void UnSubscribe()

    {

        // Must run before cancelSubscribe is nulled, since those lambdas are the only handles for
        // removing the event handlers.
        cancelSubscribe?.Invoke();



        cancelSubscribe = null;

        addAffect = null;

        addAffectObj = null;

        addAffectFloat = null;

        addAffectObjFloat = null;

        addAffectBullet = null;

        removeAffect = null;

        updateAction = null;

    }



    /// <summary>
    /// Adds one stack directly, ignoring limitTimer, the hold timer and limitAffectCountForActive;
    /// the count is raised after the invoke and always, even when the delegate is null.
    /// </summary>
    public void AddAffect()

    {

        if (m_DuplicateCount >= duplicateCount)

            return;



        addAffect?.Invoke();

        m_DuplicateCount++;

    }



    /// <summary>
    /// One trigger with no arguments. Trace with duplicateCount 2 and isLimitTime false: the first
    /// two calls apply the effect and the third only refreshes holdTimer. The timers are reset even
    /// when the cap blocked the effect, so a trigger that applies nothing still restarts the
    /// cooldown.
    /// </summary>
    public void AddAffectPerCount()

    {

        // Cooldown check comes first, so a blocked trigger touches neither the count nor the hold
        // timer.
        if (limitTimer > 0.0f)

            return;



        if (m_DuplicateCount < duplicateCount)

        {

            // Counting happens before the invoke, and only when stacks are tracked for this
            // Option.
            if (!limitAffectCountForActive)

                m_DuplicateCount++;



            addAffect?.Invoke();

        }



        if (isLimitTime)

        {

            limitTimer = limitTime;

        }



        if (isHoldTime)

        {

            holdTimer = holdTime;

        }

    }

    /// <summary>
    /// Forwards the float to addAffectFloat, but no SetResult case reads that value; they all use
    /// floatValue instead.
    /// </summary>
    public void AddAffectPerCount(float _value)

    {

        if (limitTimer > 0.0f)

            return;



        if (m_DuplicateCount < duplicateCount)

        {

            if (!limitAffectCountForActive)

                m_DuplicateCount++;



            addAffectFloat?.Invoke(_value);

        }



        if (isLimitTime)

        {

            limitTimer = limitTime;

        }



        if (isHoldTime)

        {

            holdTimer = holdTime;

        }

    }

    public void AddAffectPerCount(HitSensor _hitSensor)

    {

        // The type filter runs before the cap, so a hit on a non-matching object type neither
        // applies the effect nor restarts any timer.
        if (limitTimer > 0.0f || !CheckObjectType(_hitSensor))

            return;



        if (m_DuplicateCount < duplicateCount)

        {

            if (!limitAffectCountForActive)

                m_DuplicateCount++;



            addAffectObj?.Invoke(_hitSensor);

        }



        if (isLimitTime)

        {

            limitTimer = limitTime;

        }



        if (isHoldTime)

        {

            holdTimer = holdTime;

        }

    }

    /// <summary>
    /// Only DynamicBarrierByEnemyDamaged uses the forwarded float, scaling it into a barrier
    /// change.
    /// </summary>
    public void AddAffectPerCount(HitSensor _hitSensor, float _value)

    {

        if (limitTimer > 0.0f || !CheckObjectType(_hitSensor))

            return;



        if (m_DuplicateCount < duplicateCount)

        {

            if (!limitAffectCountForActive)

                m_DuplicateCount++;



            addAffectObjFloat?.Invoke(_hitSensor, _value);

        }



        if (isLimitTime)

        {

            limitTimer = limitTime;

        }



        if (isHoldTime)

        {

            holdTimer = holdTime;

        }

    }

    /// <summary>
    /// Only ResonateBulletByBulletHit sets addAffectBullet, so for other kinds this overload just
    /// counts and resets timers.
    /// </summary>
    public void AddAffectPerCount(HitSensor _hitSensor, Bullet _bullet)

    {

        if (limitTimer > 0.0f || !CheckObjectType(_hitSensor))

            return;



        if (m_DuplicateCount < duplicateCount)

        {

            if (!limitAffectCountForActive)

                m_DuplicateCount++;



            addAffectBullet?.Invoke(_hitSensor, _bullet);

        }



        if (isLimitTime)

        {

            limitTimer = limitTime;

        }



        if (isHoldTime)

        {

            holdTimer = holdTime;

        }

    }

    /// <summary>
    /// Removes at most _count stacks and stops at zero: with _count 3 and 2 stacks it calls
    /// removeAffect twice. Zero or negative _count does nothing.
    /// </summary>
    public void RemoveAffect(int _count)

    {

        for (int i = 0; i < _count && m_DuplicateCount > 0; i++)

        {

            removeAffect?.Invoke();

            m_DuplicateCount--;

        }

    }



    /// <summary>
    /// For kinds with no removeAffect, such as AddBulletPercent or the impulse forces, this only
    /// resets the count to zero, which lets new stacks apply again.
    /// </summary>
    public void RemoveAllAffect()

    {

        while (m_DuplicateCount > 0)

        {

            removeAffect?.Invoke();

            m_DuplicateCount--;

        }

    }



    /// <summary>
    /// Builds the delegates for the current affect. The array reference and the Passive flag are
    /// read once here, so later edits to floatValue's elements are seen but assigning a new array
    /// or changing activate needs another SetResult call.
    /// </summary>
    public void SetResult()

    {

        float[] _float = floatValue;

        GameObject _obj = objectValue;

        bool _isBase = activate.HasFlag(Activate.Passive);

        switch (affect)

        {

            // Applies exactly the same damage amplification calls as AttackPower.
            case EquipAffect.AttackPowerByBulletCount:

                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                // The undo passes the negated amount, the opposite of what one add passes.
                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0] * -1, _isBase);

                break;

            case EquipAffect.AttackSpeed:

                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0] * -1, _isBase);

                break;

            case EquipAffect.ReloadTime:

                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0] * -1, _isBase);

                break;

            case EquipAffect.AddBulletPercent:

                addAffect = () =>

                {

                    // Random.Range with integers excludes the upper bound, giving 0 to 99, so
                    // _float[0] of 30 succeeds on 30 of 100 values; the cast truncates, so 30.9
                    // acts as 30, and 100 or more always succeeds.
                    if (Random.Range(0, 100) < (int)_float[0])

                    {

                        int _addCount = (int)_float[1];

                        // Bullets are added only if the whole amount fits: with 8 bullets,
                        // _addCount 3 and max 10, the total 11 exceeds 10 and nothing is added
                        // rather than filling to 10.
                        if (EquipmentManager.Instance.WeaponDevice.bulletCount + _addCount <= EquipmentManager.Instance.WeaponDevice.MaxBulletCount)

                        {

                            EquipmentManager.Instance.WeaponDevice.bulletCount += _addCount;

                            // Ammo display is refreshed through the AmmoUI on the first child of
                            // hpAndAmmo.
                            UIManager.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>().AmmoRefresh(EquipmentManager.Instance.WeaponDevice.bulletCount);

                        }

                    }

                };

                // This case sets no removeAffect, so bullets granted here stay when stacks are
                // removed.
                addAffectFloat = (_value) =>

                {

                    if (Random.Range(0, 100) < (int)_float[0])

                    {

                        int _addCount = (int)_float[1];

                        if (EquipmentManager.Instance.WeaponDevice.bulletCount + _addCount <= EquipmentManager.Instance.WeaponDevice.MaxBulletCount)

                        {

                            EquipmentManager.Instance.WeaponDevice.bulletCount += _addCount;

                            UIManager.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>().AmmoRefresh(EquipmentManager.Instance.WeaponDevice.bulletCount);

                        }

                    }

                };

                addAffectObj = (_hitSensor) =>

                {

                    if (Random.Range(0, 100) < (int)_float[0])

                    {

                        int _addCount = (int)_float[1];

                        if (EquipmentManager.Instance.WeaponDevice.bulletCount + _addCount <= EquipmentManager.Instance.WeaponDevice.MaxBulletCount)

                        {

                            EquipmentManager.Instance.WeaponDevice.bulletCount += _addCount;

                            UIManager.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>().AmmoRefresh(EquipmentManager.Instance.WeaponDevice.bulletCount);

                        }

                    }

                };

                addAffectObjFloat = (_hitSensor, _value) =>

                {

                    if (Random.Range(0, 100) < (int)_float[0])

                    {

                        int _addCount = (int)_float[1];

                        if (EquipmentManager.Instance.WeaponDevice.bulletCount + _addCount <= EquipmentManager.Instance.WeaponDevice.MaxBulletCount)

                        {

                            EquipmentManager.Instance.WeaponDevice.bulletCount += _addCount;

                            UIManager.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>().AmmoRefresh(EquipmentManager.Instance.WeaponDevice.bulletCount);

                        }

                    }

                };

                break;

            case EquipAffect.BulletRange:

                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], _isBase);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], _isBase);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], _isBase);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], _isBase);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0] * -1, _isBase);

                break;

            case EquipAffect.Accuracy:

                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAccuracy(_float[0], _isBase);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetAccuracy(_float[0], _isBase);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetAccuracy(_float[0], _isBase);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetAccuracy(_float[0], _isBase);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAccuracy(_float[0] * -1, _isBase);

                break;

            case EquipAffect.AccuracyAbsolute:

                // Absolute accuracy takes no _isBase argument, unlike SetAccuracy.
                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAbsoluteAccuracy(_float[0]);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetAbsoluteAccuracy(_float[0]);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetAbsoluteAccuracy(_float[0]);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetAbsoluteAccuracy(_float[0]);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAbsoluteAccuracy(_float[0] * -1);

                break;

            case EquipAffect.CameraDistance:

                addAffect = () => EquipmentManager.Instance.Ability.Consumables.SetVerticalFOV(_float[0]);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Consumables.SetVerticalFOV(_float[0]);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Consumables.SetVerticalFOV(_float[0]);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Consumables.SetVerticalFOV(_float[0]);

                removeAffect = () => EquipmentManager.Instance.Ability.Consumables.SetVerticalFOV(_float[0] * -1);

                break;

            case EquipAffect.MoveSpeed:

                // The same value is applied to both move speed and max speed, and the undo negates
                // both.
                addAffect = () => { EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase); EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase); };

                addAffectFloat = (_value) => { EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase); EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase); };

                addAffectObj = (_hitSensor) => { EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase); EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase); };

                addAffectObjFloat = (_hitSensor, _value) => { EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase); EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase); };

                removeAffect = () => { EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0] * -1, _isBase); EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0] * -1, _isBase); };

                break;

            case EquipAffect.LimitAttack:

                // Activation is a boolean, not a count: one removeAffect re-enables attacking
                // however many stacks remain.
                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(true);

                break;

            case EquipAffect.LimitDash:

                addAffect = () => EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);

                removeAffect = () => EquipmentManager.Instance.Ability.Dash.SetDashActivation(true);

                break;

            case EquipAffect.AddVerticalPower:

                // The player is looked up once, when SetResult runs, and the delegates keep that
                // Rigidbody2D. FindWithTag returns null when no object has the tag, so
                // GetComponent then throws.
                Rigidbody2D _rig2D = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();

                addAffect = () => _rig2D.AddForce(Vector2.up * _float[0], ForceMode2D.Impulse);

                addAffectFloat = (_value) => _rig2D.AddForce(Vector2.up * _float[0], ForceMode2D.Impulse);

                addAffectObj = (_hitSensor) => _rig2D.AddForce(Vector2.up * _float[0], ForceMode2D.Impulse);

                addAffectObjFloat = (_hitSensor, _value) => _rig2D.AddForce(Vector2.up * _float[0], ForceMode2D.Impulse);

                break;

            case EquipAffect.AddHorizontalPower:

                GameObject _player = GameObject.FindWithTag("Player");

                Player _playerScript = _player.GetComponent<Player>();


                Rigidbody2D _playerRig2D = _player.GetComponent<Rigidbody2D>();

                // Vector2.right is scaled by the int value of GetDirection, so that value's sign
                // and size set the direction and strength of the push.
                addAffect = () => _playerRig2D.AddForce(Vector2.right * (int)_playerScript.GetDirection() * _float[0], ForceMode2D.Impulse);

                addAffectFloat = (_value) => _playerRig2D.AddForce(Vector2.right * (int)_playerScript.GetDirection() * _float[0], ForceMode2D.Impulse);

                addAffectObj = (_hitSensor) => _playerRig2D.AddForce(Vector2.right * (int)_playerScript.GetDirection() * _float[0], ForceMode2D.Impulse);

                addAffectObjFloat = (_hitSensor, _value) => _playerRig2D.AddForce(Vector2.right * (int)_playerScript.GetDirection() * _float[0], ForceMode2D.Impulse);

                break;

            case EquipAffect.DynamicBarrierByEnemyDamaged:

                // Only the HitSensor-and-float signature is set, so this effect only fires through
                // that overload; the barrier change is the value times _float[0], e.g. 20 with
                // factor 0.5 gives 10.
                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.ArmorDevice.ChangeBarrier(_value * _float[0]);

                break;

            case EquipAffect.ResonateBulletByBulletHit:

                addAffectBullet = (_hitSensor, _bullet) =>

                {



                    // The bullet group is looked up by the bullet's code in
                    // WeaponDevice.bulletGroup.
                    var targetBulletGroup = EquipmentManager.Instance.WeaponDevice.bulletGroup[_bullet.bulletCode];



                    // Counts at most _float[2] damaged targets: damagedCount 5 with a cap of 3
                    // uses 3.
                    int damagedCount = _bullet.damagedCount < (int)_float[2] ? _bullet.damagedCount : (int)_float[2];



                    // Damage and range grow linearly with that count: _float[0] 2 and count 3 add
                    // 6 damage.
                    targetBulletGroup.bulletDamage += _float[0] * damagedCount;



                    targetBulletGroup.bulletRange += _float[1] * damagedCount;

                    // The changed group is passed back to the bullet through SetBulletGroup.
                    _bullet.SetBulletGroup(targetBulletGroup);

                };

                break;

            case EquipAffect.DamagedBuff:

                addAffect = () => EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);

                removeAffect = () => EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0] * -1);

                break;

            case EquipAffect.DamagedDebuff:

                addAffect = () => EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);

                removeAffect = () => EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0] * -1);

                break;

            case EquipAffect.AttackPower:



                addAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);

                removeAffect = () => EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0] * -1, _isBase);

                break;

            case EquipAffect.KnockBack:

                addAffect = () => EquipmentManager.Instance.Ability.Armor.SetKnockBack(_float[0]);

                addAffectFloat = (_value) => EquipmentManager.Instance.Ability.Armor.SetKnockBack(_float[0]);

                addAffectObj = (_hitSensor) => EquipmentManager.Instance.Ability.Armor.SetKnockBack(_float[0]);

                addAffectObjFloat = (_hitSensor, _value) => EquipmentManager.Instance.Ability.Armor.SetKnockBack(_float[0]);

                removeAffect = () => EquipmentManager.Instance.Ability.Armor.SetKnockBack(_float[0] * -1);

                break;

        }

    }

    /// <summary>
    /// Enum.HasFlag returns true when every bit of the sensor's type is also set in objectType, so
    /// a sensor type whose value is 0 always passes; a null hitSensor throws.
    /// </summary>
    public bool CheckObjectType(HitSensor hitSensor)

    {

        if (objectType.HasFlag(hitSensor.objectType))

            return true;

        else

            return false;

    }



}
