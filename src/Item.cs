/*
 * Item holds the inspector-set definition of one item effect and turns it into changes on the
 * equipment abilities held by EquipmentManager. SetAffect reads affect and builds delegates that
 * apply the effect once and revert one application. SubscribeActivate and SubscribeDeactivate wire
 * AddAffectPerCount and RemoveAllAffect to equipment events, or to checks appended to
 * updateAction. SetItemLimit decides when the item may add at all, either at once or by watching
 * DropTableManager.itemDic. m_affectCount tracks counted stacks against MaxDuplicate, the product
 * of duplicatePerCount and the count given to SetItemCount, while limitTimer and holdTimer record
 * optional cool-down and hold periods. Stacks land only after SetItemCount, SetAffect and
 * SetItemLimit have run, and UnSubscribe detaches every handler and clears the delegates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save the public fields wherever an Item is embedded and show them in the
/// inspector, grouped by the Header attributes; the private runtime fields below carry no such
/// attribute and are not part of that saved data.
/// </summary>
[Serializable]
public class Item
{
    /// <summary>
    /// SetItemLimit reads this to decide whether isItemLimit is cleared at once or made to follow
    /// the contents of DropTableManager.itemDic.
    /// </summary>
    [Header("ItemLimit")]
    public ItemLimit itemLimit;

    /// <summary>
    /// Flags matched against a HitSensor's objectType in CheckObjectType; that check runs in the
    /// two AddAffectPerCount overloads taking a HitSensor, so it filters hit-driven triggers and
    /// leaves parameterless and float triggers untouched.
    /// </summary>
    [Header("Target")]
    public ObjectType objectType;

    /// <summary>
    /// Each set bit in activate adds one trigger in SubscribeActivate, either an event handler or a
    /// polled check on updateAction. The Passive bit adds no trigger; SetAffect passes it on as
    /// _isBase, and the SetItemLimit callbacks use it to fill all stacks at once through
    /// AddAllAffect.
    /// </summary>
    [Header("Condition")]
    public Activate activate;
    /// <summary>
    /// Each set bit in deactivate makes SubscribeDeactivate hook RemoveAllAffect to an end event or
    /// a polled condition, so one such trigger strips every counted stack rather than one.
    /// </summary>
    public Deactivate deactivate;

    /// <summary>
    /// Selects the SetAffect case that fills the apply and revert delegates; a value with no
    /// matching case leaves the delegates as they were.
    /// </summary>
    [Header("Affect")]
    public ItemAffect affect;
    /// <summary>
    /// Only element 0 is read, by the SetAffect closures at the moment they run; they capture the
    /// array itself, so a later edit to its first element reaches later stacks, and an empty array
    /// throws IndexOutOfRangeException on the first apply for any case that reads it.
    /// </summary>
    [Header("Affect Value")]
    public float[] floatValue;
    /// <summary>
    /// Read by SetAffect, which in the ObjectToPlayerPosition case takes its name as poolName; that
    /// case dereferences it during SetAffect, so it has to be assigned whenever affect is
    /// ObjectToPlayerPosition.
    /// </summary>
    public GameObject objectValue;

    // 프리팹 이름 관리
    public string absKey;

    [HideInInspector]
    public ObjectPool objectPool;
    /// <summary>
    /// Pool key for the ObjectToPlayerPosition case, copied from objectValue's name when SetAffect
    /// runs and read by the spawn closures each time they fire.
    /// </summary>
    string poolName;

    [Header("Affect Duplicate")]
    public int duplicatePerCount; // 횟수당 적용될 최대 중첩 횟수.
    /// <summary>
    /// When true, AddAffectPerCount applies stacks without raising m_affectCount, so the cap test
    /// gives the same answer on every pass of its loop, and RemoveAffect and RemoveAllAffect, which
    /// work from the count, do not see those stacks. AddAffect and AddAllAffect count their stacks
    /// regardless of this flag.
    /// </summary>
    public bool limitAffectCountForActive;

    /// <summary>
    /// Starts at 0, which makes MaxDuplicate 0, so no add path applies anything until SetItemCount
    /// sets a positive value.
    /// </summary>
    int m_ItemCount; // 구독전에 최종 재료로 갱신됨.
    /// <summary>
    /// Example: duplicatePerCount 2 and m_ItemCount 3 give a cap of 6 counted stacks across all
    /// triggers.
    /// </summary>
    int MaxDuplicate => duplicatePerCount * m_ItemCount;
    /// <summary>
    /// Number of applied stacks the remove paths will revert; every removeAffect call is paired
    /// with one decrement, and both remove loops stop at 0.
    /// </summary>
    int m_affectCount;

    // Limit Time ("횟수" or "중첩당 한번" 에서만 활성화 됨.)
    [Header("LimitTime")]
    public ItemLimitTime itemLimitTime;
    /// <summary>
    /// Cool-down length written to limitTimer or handed to limitTimeAction after each
    /// AddAffectPerCount call, depending on the itemLimitTime flags.
    /// </summary>
    public float limitTime;
    /// <summary>
    /// Called with limitTime when itemLimitTime has Public and not Private, handing the cool-down
    /// to its subscribers instead of this item's limitTimer; UnSubscribe leaves it in place and
    /// DeepCopy does not copy it.
    /// </summary>
    public Action<float> limitTimeAction;
    /// <summary>
    /// AddAffectPerCount returns early while this is above 0; it starts at -1 and this class only
    /// writes it on the Private path, so a started cool-down lasts until it is lowered to 0 or
    /// below from outside the class.
    /// </summary>
    [HideInInspector] public float limitTimer = -1f;

    //Hold Time
    [Header("HoldTime")]
    public ItemHoldTime itemHoldTime;
    /// <summary>
    /// Hold period written to holdTimer or handed to holdTimeAction after each AddAffectPerCount
    /// call, with Private tested before Public as for limitTime.
    /// </summary>
    public float holdTime;
    /// <summary>
    /// Receives holdTime when itemHoldTime has Public and not Private; UnSubscribe leaves it in
    /// place and DeepCopy does not copy it.
    /// </summary>
    public Action<float> holdTimeAction;
    /// <summary>
    /// Starts at -1 and is set to holdTime on the Private path of AddAffectPerCount; it does not
    /// gate any add path in this class.
    /// </summary>
    [HideInInspector] public float holdTimer = -1f;

    // Sub
    Action addAffect;
    /// <summary>
    /// These apply delegates and addAffect above each apply the effect once; SetAffect assigns them
    /// and the add methods call them with ?.Invoke, so while one is null the add method still runs
    /// its counting and timer logic but changes nothing else.
    /// </summary>
    Action<float> addAffectFloat;
    Action<HitSensor> addAffectObj;
    Action<HitSensor, float> addAffectObjFloat;
    /// <summary>
    /// Reverts one application; RemoveAffect and RemoveAllAffect call it once per counted stack.
    /// Several SetAffect cases leave it unset, and then removal only lowers m_affectCount.
    /// </summary>
    Action removeAffect;
    /// <summary>
    /// Multicast chain of undo actions: each subscription made by SubscribeActivate,
    /// SubscribeDeactivate or SetItemLimit appends the matching -= here, and UnSubscribe runs the
    /// whole chain once and drops it.
    /// </summary>
    Action cancelSubscribe;
    /// <summary>
    /// Starts true, so no add path does anything until SetItemLimit clears it; it blocks adding
    /// only, and the remove methods ignore it.
    /// </summary>
    bool isItemLimit = true;

    /// <summary>
    /// Whoever invokes this delegate drives the InTheAir, OnTheGround, InGauge, GaugeZero and
    /// Reload conditions; every invocation re-checks each appended condition, so a condition that
    /// stays true keeps calling its add or remove on each invocation.
    /// </summary>
    public Action updateAction;

    /// <summary>
    /// Copies only the inspector configuration from _item; runtime state such as m_ItemCount,
    /// m_affectCount, isItemLimit, the timers and all delegates stays as it is on this instance, so
    /// the copy still needs SetItemCount, SetAffect, SetItemLimit and the Subscribe calls before it
    /// acts.
    /// </summary>
    public void DeepCopy(Item _item)
    {
        itemLimit = _item.itemLimit;
        objectType = _item.objectType;

        activate = _item.activate;
        deactivate = _item.deactivate;

        affect = _item.affect;
        // floatValue and objectValue are reference types, so both items share the same array and
        // GameObject afterwards; writing floatValue[0] through one item changes the value read by
        // the other item's closures.
        floatValue = _item.floatValue;
        objectValue = _item.objectValue;

        absKey = _item.absKey;

        duplicatePerCount = _item.duplicatePerCount;
        limitAffectCountForActive = _item.limitAffectCountForActive;

        itemLimitTime = _item.itemLimitTime;
        limitTime = _item.limitTime;

        itemHoldTime = _item.itemHoldTime;
        holdTime = _item.holdTime;
    }

    /// <summary>
    /// Hooks AddAffectPerCount to each equipment event named by activate and appends polled checks
    /// to updateAction. Each call adds a fresh set of handlers without looking for earlier ones, so
    /// calling it twice before UnSubscribe makes every trigger fire twice.
    /// </summary>
    public void SubscribeActivate()
    {
        if (activate.HasFlag(Activate.Active_Weapon) == true)
        {
            // The += converts the method group to the event's delegate type, so the compiler picks
            // whichever AddAffectPerCount overload matches that signature: parameterless, float,
            // HitSensor, or HitSensor and float. That choice decides which apply delegate runs and
            // whether CheckObjectType filters the trigger.
            EquipmentManager.Instance.Ability.Weapon.startWeapon += AddAffectPerCount;
            // The undo builds a new delegate from the same method and instance; delegate equality
            // compares target and method, so this -= removes the handler added just above.
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Weapon.startWeapon -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.Active_Dash) == true)
        {
            EquipmentManager.Instance.Ability.Dash.startDash += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Dash.startDash -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.Active_Move) == true)
        {
            EquipmentManager.Instance.Ability.Move.startMove += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Move.startMove -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.Active_Upward) == true)
        {
            EquipmentManager.Instance.Ability.Upward.startUpward += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Upward.startUpward -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.Active_Shield) == true)
        {
            EquipmentManager.Instance.Ability.Shield.startShield += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Shield.startShield -= AddAffectPerCount; };
        }
        // An end event used as an activation trigger. If deactivate also has Deactive_Dash,
        // endDash carries both AddAffectPerCount and RemoveAllAffect; multicast delegates run in
        // subscription order, so calling SubscribeActivate before SubscribeDeactivate makes the
        // removal run after the add.
        if (activate.HasFlag(Activate.Deactive_Dash) == true)
        {
            EquipmentManager.Instance.Ability.Dash.endDash += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Dash.endDash -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.Deactive_Upward) == true)
        {
            EquipmentManager.Instance.Ability.Upward.endUpward += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Upward.endUpward -= AddAffectPerCount; };
        }
        // EnemyHit, EnemyDamaged and EnemyKilled bind to Ability.Weapon events; where those events
        // carry a HitSensor, the HitSensor overloads run and the trigger is dropped when the
        // sensor's objectType is not in this item's objectType.
        if (activate.HasFlag(Activate.EnemyHit) == true)
        {
            EquipmentManager.Instance.Ability.Weapon.enemyHit += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Weapon.enemyHit -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.EnemyDamaged) == true)
        {
            EquipmentManager.Instance.Ability.Weapon.enemyDamaged += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Weapon.enemyDamaged -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.EnemyKilled) == true)
        {
            EquipmentManager.Instance.Ability.Weapon.enemyKilled += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Weapon.enemyKilled -= AddAffectPerCount; };
        }
        if (activate.HasFlag(Activate.ShieldDamaged) == true)
        {
            EquipmentManager.Instance.Ability.Shield.damageShield += AddAffectPerCount;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Shield.damageShield -= AddAffectPerCount; };
        }
        // Polled triggers do not go through cancelSubscribe; UnSubscribe removes them by setting
        // updateAction to null. While the player stays in the air every invocation of updateAction
        // calls AddAffectPerCount again, so isItemLimit, limitTimer and MaxDuplicate are what keep
        // it from stacking on each poll.
        if (activate.HasFlag(Activate.InTheAir) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.UpwardDevice.isUpward == true)
                {
                    AddAffectPerCount();
                }
            };
        }
        // Same polling as InTheAir with the test inverted; with both flags set in activate, one of
        // the two checks passes on every poll, wherever the player is.
        if (activate.HasFlag(Activate.OnTheGround) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.UpwardDevice.isUpward == false)
                {
                    AddAffectPerCount();
                }
            };
        }
        // Fires while WeaponDevice.Gauge is strictly positive; the GaugeZero removal tests <= 0,
        // so for an ordinary gauge value exactly one of the two conditions holds.
        if (activate.HasFlag(Activate.InGauge) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.WeaponDevice.Gauge > 0)
                {
                    AddAffectPerCount();
                }
            };
        }
    }
    /// <summary>
    /// Hooks RemoveAllAffect to each end event and polled condition named by deactivate. Every
    /// trigger reverts all counted stacks at once, and like SubscribeActivate this appends without
    /// checking for earlier subscriptions.
    /// </summary>
    public void SubscribeDeactivate()
    {
        if (deactivate.HasFlag(Deactivate.Deactive_Weapon) == true)
        {
            // RemoveAllAffect takes no arguments, so each event it is added to must have a
            // parameterless delegate type for the += to compile.
            EquipmentManager.Instance.Ability.Weapon.endWeapon += RemoveAllAffect;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Weapon.endWeapon -= RemoveAllAffect; };
        }
        if (deactivate.HasFlag(Deactivate.Deactive_Dash) == true)
        {
            EquipmentManager.Instance.Ability.Dash.endDash += RemoveAllAffect;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Dash.endDash -= RemoveAllAffect; };
        }
        if (deactivate.HasFlag(Deactivate.Deactive_Move) == true)
        {
            EquipmentManager.Instance.Ability.Move.endMove += RemoveAllAffect;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Move.endMove -= RemoveAllAffect; };
        }
        if (deactivate.HasFlag(Deactivate.Deactive_Upward) == true)
        {
            EquipmentManager.Instance.Ability.Upward.endUpward += RemoveAllAffect;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Upward.endUpward -= RemoveAllAffect; };
        }
        if (deactivate.HasFlag(Deactivate.Deactive_Shield) == true)
        {
            EquipmentManager.Instance.Ability.Shield.endShield += RemoveAllAffect;
            cancelSubscribe += () => { EquipmentManager.Instance.Ability.Shield.endShield -= RemoveAllAffect; };
        }
        // Polled removals: each updateAction invocation while the condition holds calls
        // RemoveAllAffect, which does nothing once m_affectCount is 0.
        if (deactivate.HasFlag(Deactivate.InTheAir) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.UpwardDevice.isUpward == true)
                {
                    RemoveAllAffect();
                }
            };
        }
        if (deactivate.HasFlag(Deactivate.OnTheGround) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.UpwardDevice.isUpward == false)
                {
                    RemoveAllAffect();
                }
            };
        }
        // Removes all stacks whenever Gauge is 0 or below; together with InGauge this keeps stacks
        // only while the gauge has charge.
        if (deactivate.HasFlag(Deactivate.GaugeZero) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.WeaponDevice.Gauge <= 0f)
                {
                    RemoveAllAffect();
                }
            };
        }
        // Any poll that finds WeaponDevice.isReload true strips all counted stacks, including ones
        // added earlier in the same reload.
        if (deactivate.HasFlag(Deactivate.Reload) == true)
        {
            updateAction += () =>
            {
                if (EquipmentManager.Instance.WeaponDevice.isReload == true)
                {
                    RemoveAllAffect();
                }
            };
        }
    }
    /// <summary>
    /// Runs every stored undo and then clears the chain, so a second call has no undo left to
    /// repeat.
    /// </summary>
    public void UnSubscribe()
    {
        cancelSubscribe?.Invoke();
        cancelSubscribe = null;

        // The apply and revert delegates are cleared too, so SetAffect must run again before the
        // item can change anything. Applied stacks stay in place and m_affectCount keeps its
        // value; with removeAffect null, a later RemoveAllAffect only lowers the count.
        addAffect = null;
        addAffectObj = null;
        addAffectFloat = null;
        addAffectObjFloat = null;
        removeAffect = null;

        // Setting updateAction to null is how the polled conditions are dropped, since they were
        // never added to cancelSubscribe.
        updateAction = null;
    }

    /// <summary>
    /// Applies exactly one stack when the item is unlocked and m_affectCount is below MaxDuplicate.
    /// It ignores limitTimer and limitAffectCountForActive, sets no timer, and counts the stack it
    /// applies, so RemoveAffect can undo it.
    /// </summary>
    public void AddAffect()
    {
        // Example: with MaxDuplicate 6 and m_affectCount 6 the call returns without invoking
        // addAffect; at 5 it applies and the count moves to 6.
        if (m_affectCount >= MaxDuplicate || isItemLimit == true)
        {
            return;
        }
        addAffect?.Invoke();
        m_affectCount++;
    }
    /// <summary>
    /// Handler for parameterless events: applies up to m_ItemCount stacks in one call, then starts
    /// the cool-down and hold periods. The three overloads below take the same steps and differ in
    /// the arguments passed to their apply delegate and, for the HitSensor ones, the objectType
    /// check.
    /// </summary>
    public void AddAffectPerCount()
    {
        // limitTimer above 0 means a Private cool-down is still running; at the default -1, or
        // once it has been brought to 0, triggers go through.
        if (isItemLimit == true || limitTimer > 0)
        {
            return;
        }
        // The loop stops after m_ItemCount passes or when the cap is reached. Example: m_ItemCount
        // 3, duplicatePerCount 2 (cap 6), m_affectCount 4: the first pass counts to 5 and applies,
        // the second to 6, and the third test fails, so two stacks land.
        for (int i = 0; i < m_ItemCount && m_affectCount < MaxDuplicate; i++)
        {
            // With limitAffectCountForActive set the count stays put, so when the loop starts
            // below the cap all m_ItemCount passes run and their stacks go uncounted.
            if (limitAffectCountForActive == false)
            {
                m_affectCount++;
            }
            addAffect?.Invoke();
        }
        // The timers are set even when the loop applied nothing, for example when the cap was
        // already reached, so a capped trigger still restarts the cool-down. Private is tested
        // first; with both flags in itemLimitTime only the Private branch runs.
        if (itemLimitTime.HasFlag(ItemLimitTime.Private) == true)
        {
            limitTimer = limitTime;
        }
        else  if (itemLimitTime.HasFlag(ItemLimitTime.Public) == true)
        {
            // On the Public path limitTimer is left unchanged, so this item is not blocked by its
            // own timer; ?.Invoke does nothing when limitTimeAction has no subscribers.
            limitTimeAction?.Invoke(limitTime);
        }
        // The hold period follows the same order: Private writes holdTimer, Public hands holdTime
        // to holdTimeAction, and with neither flag both are left untouched.
        if (itemHoldTime.HasFlag(ItemHoldTime.Private) == true)
        {
            holdTimer = holdTime;
        }
        else if (itemHoldTime.HasFlag(ItemHoldTime.Public) == true)
        {
            holdTimeAction?.Invoke(holdTime);
        }
    }
    /// <summary>
    /// Overload for events that pass a float; the value goes to addAffectFloat, and none of the
    /// addAffectFloat closures built in SetAffect read it, so for those cases this behaves like the
    /// parameterless overload.
    /// </summary>
    public void AddAffectPerCount(float _value)
    {
        if (isItemLimit == true || limitTimer > 0)
        {
            return;
        }
        for (int i = 0; i < m_ItemCount && m_affectCount < MaxDuplicate; i++)
        {
            if (limitAffectCountForActive == false)
            {
                m_affectCount++;
            }
            addAffectFloat?.Invoke(_value);
        }
        if (itemLimitTime.HasFlag(ItemLimitTime.Private) == true)
        {
            limitTimer = limitTime;
        }
        else if (itemLimitTime.HasFlag(ItemLimitTime.Public) == true)
        {
            limitTimeAction?.Invoke(limitTime);
        }
        if (itemHoldTime.HasFlag(ItemHoldTime.Private) == true)
        {
            holdTimer = holdTime;
        }
        else if (itemHoldTime.HasFlag(ItemHoldTime.Public) == true)
        {
            holdTimeAction?.Invoke(holdTime);
        }
    }
    /// <summary>
    /// Overload for events that pass a HitSensor; when CheckObjectType rejects the sensor it
    /// returns before any stack or timer, so a filtered hit does not start the cool-down.
    /// </summary>
    public void AddAffectPerCount(HitSensor _hitSensor)
    {
        // The || chain stops at the first true test, so CheckObjectType is reached only when the
        // item is unlocked and off cool-down.
        if (isItemLimit == true || limitTimer > 0 || CheckObjectType(_hitSensor) == false)
        {
            return;
        }
        for (int i = 0; i < m_ItemCount && m_affectCount < MaxDuplicate; i++)
        {
            if (limitAffectCountForActive == false)
            {
                m_affectCount++;
            }
            // No addAffectObj closure in SetAffect reads _hitSensor; the sensor matters here only
            // for the objectType filter above.
            addAffectObj?.Invoke(_hitSensor);
        }
        if (itemLimitTime.HasFlag(ItemLimitTime.Private) == true)
        {
            limitTimer = limitTime;
        }
        else if (itemLimitTime.HasFlag(ItemLimitTime.Public) == true)
        {
            limitTimeAction?.Invoke(limitTime);
        }
        if (itemHoldTime.HasFlag(ItemHoldTime.Private) == true)
        {
            holdTimer = holdTime;
        }
        else if (itemHoldTime.HasFlag(ItemHoldTime.Public) == true)
        {
            holdTimeAction?.Invoke(holdTime);
        }
    }
    /// <summary>
    /// Overload for events passing a HitSensor and a float. Its apply delegate is the only one
    /// DynamicHealthByEnemyDamaged sets, so that affect acts only through events with this
    /// signature.
    /// </summary>
    public void AddAffectPerCount(HitSensor _hitSensor, float _value)
    {
        if (isItemLimit == true || limitTimer > 0 || CheckObjectType(_hitSensor) == false)
        {
            return;
        }
        for (int i = 0; i < m_ItemCount && m_affectCount < MaxDuplicate; i++)
        {
            if (limitAffectCountForActive == false)
            {
                m_affectCount++;
            }
            // For DynamicHealthByEnemyDamaged each pass calls ChangeHP with _value scaled by
            // floatValue[0], so the change repeats once per pass, up to m_ItemCount times per
            // trigger.
            addAffectObjFloat?.Invoke(_hitSensor, _value);
        }
        if (itemLimitTime.HasFlag(ItemLimitTime.Private) == true)
        {
            limitTimer = limitTime;
        }
        else if (itemLimitTime.HasFlag(ItemLimitTime.Public) == true)
        {
            limitTimeAction?.Invoke(limitTime);
        }
        if (itemHoldTime.HasFlag(ItemHoldTime.Private) == true)
        {
            holdTimer = holdTime;
        }
        else if (itemHoldTime.HasFlag(ItemHoldTime.Public) == true)
        {
            holdTimeAction?.Invoke(holdTime);
        }
    }
    /// <summary>
    /// Fills every remaining stack up to MaxDuplicate at once, as the SetItemLimit callbacks do for
    /// Passive items; it ignores limitTimer, sets no timer, and counts every stack it applies.
    /// </summary>
    public void AddAllAffect()
    {
        if (isItemLimit == true)
        {
            return;
        }
        // Example: a cap of 6 with 2 stacks applied runs four times and leaves m_affectCount at 6;
        // at or above the cap the loop does not run.
        while (m_affectCount < MaxDuplicate)
        {
            addAffect?.Invoke();
            m_affectCount++;
        }
    }
    /// <summary>
    /// Reverts up to _count stacks, one removeAffect call per stack. A _count of zero or less does
    /// nothing, and a _count above m_affectCount stops at zero: m_affectCount 3 and _count 5 give
    /// three reverts.
    /// </summary>
    public void RemoveAffect(int _count)
    {
        for (int i = 0; i < _count && m_affectCount > 0; i++)
        {
            removeAffect?.Invoke();
            m_affectCount--;
        }
    }
    /// <summary>
    /// Reverts every counted stack; deactivate triggers and the SetItemLimit callbacks call this.
    /// It leaves limitTimer and holdTimer alone, so a running cool-down still blocks the next
    /// AddAffectPerCount.
    /// </summary>
    public void RemoveAllAffect()
    {
        while (m_affectCount > 0)
        {
            removeAffect?.Invoke();
            m_affectCount--;
        }
    }
    /// <summary>
    /// None unlocks the item at once, while AllWindItem and AllEarthItem subscribe a callback to
    /// DropTableManager.itemChangeAction that locks or unlocks the item each time that action
    /// fires. For those two the item stays locked until the first firing, and any other itemLimit
    /// value leaves isItemLimit as it is.
    /// </summary>
    public void SetItemLimit()
    {
        switch (itemLimit)
        {
            // None clears the lock immediately but applies nothing itself; unlike the two set
            // cases it does not call AddAllAffect for Passive items.
            case ItemLimit.None:
                isItemLimit = false;
                break;
            case ItemLimit.AllWindItem:
                // The callback needs all four dictionary keys tested below to unlock; losing any
                // one of them locks the item again and strips its counted stacks.
                Action allWindAction = () =>
                {
                    if (DropTableManager.Instance.itemDic.ContainsKey(32) == true &&
                            DropTableManager.Instance.itemDic.ContainsKey(33) == true &&
                            DropTableManager.Instance.itemDic.ContainsKey(34) == true &&
                            DropTableManager.Instance.itemDic.ContainsKey(35) == true)
                    {
                        isItemLimit = false;
                        // Passive items receive all stacks as soon as the four keys are present,
                        // while other items only become able to react to their triggers.
                        // AddAllAffect stops at the cap, so repeated firings while the keys stay
                        // present add nothing more.
                        if (activate.HasFlag(Activate.Passive) == true)
                        {
                            AddAllAffect();
                        }
                    }
                    else
                    {
                        // Locking blocks every add path and RemoveAllAffect reverts what was
                        // counted; repeated firings while a key is missing then find nothing to
                        // revert.
                        isItemLimit = true;
                        RemoveAllAffect();
                    }
                };
                // The lambda is kept in a local so the undo below removes this same delegate
                // instance; a second lambda with the same body would be a different delegate and
                // -= would not find it.
                DropTableManager.Instance.itemChangeAction += allWindAction;
                cancelSubscribe += () =>
                {
                    DropTableManager.Instance.itemChangeAction -= allWindAction;
                };
                break;
            // Same mechanism as AllWindItem, checking a different group of four keys.
            case ItemLimit.AllEarthItem:
                Action allEarthAction = () =>
                {
                    if (DropTableManager.Instance.itemDic.ContainsKey(37) == true &&
                            DropTableManager.Instance.itemDic.ContainsKey(38) == true &&
                            DropTableManager.Instance.itemDic.ContainsKey(39) == true &&
                            DropTableManager.Instance.itemDic.ContainsKey(40) == true)
                    {
                        isItemLimit = false;
                        if (activate.HasFlag(Activate.Passive) == true)
                        {
                            AddAllAffect();
                        }
                    }
                    else
                    {
                        isItemLimit = true;
                        RemoveAllAffect();
                    }
                };
                DropTableManager.Instance.itemChangeAction += allEarthAction;
                cancelSubscribe += () =>
                {
                    DropTableManager.Instance.itemChangeAction -= allEarthAction;
                };
                break;
        }
    }
    /// <summary>
    /// Sets the multiplier behind MaxDuplicate and the number of passes per trigger in
    /// AddAffectPerCount. Lowering it does not remove stacks already above the new cap; the add
    /// paths stop until m_affectCount falls below it.
    /// </summary>
    public void SetItemCount(int _count)
    {
        m_ItemCount = _count;
    }

    /// <summary>
    /// Builds the delegates from the inspector fields, passing the Passive bit of activate as
    /// _isBase.
    /// </summary>
    public void SetAffect()
    {
        SetAffect(floatValue, objectValue, activate.HasFlag(Activate.Passive));
    }
    /// <summary>
    /// Each case assigns only the delegates it supports and leaves the rest as they were, so a
    /// delegate from an earlier SetAffect call with another affect survives unless UnSubscribe
    /// cleared it first. Most cases apply floatValue[0] in all four apply variants and give
    /// removeAffect the negated value, so each revert mirrors one apply.
    /// </summary>
    void SetAffect(float[] _float, GameObject _object, bool _isBase)
    {
        switch (affect)
        {
            // Toggle case: each apply passes false to SetResistanceActivate and each revert passes
            // true; it reads no floatValue, so an empty array is fine here.
            case ItemAffect.ResistanceActivate:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistanceActivate(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistanceActivate(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistanceActivate(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistanceActivate(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistanceActivate(true);
                    };
                    break;
                }
            // _isBase is the Passive bit as it was when SetAffect ran; changing activate
            // afterwards does not change what these closures pass.
            case ItemAffect.Resistance:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistance(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistance(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistance(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetResistance(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        // Example: floatValue[0] 5 and three counted stacks: three applies pass 5
                        // each, and RemoveAllAffect then makes three calls passing -5.
                        EquipmentManager.Instance.Ability.Armor.SetResistance(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // Defense takes only the value, with no _isBase; apply passes floatValue[0] and revert
            // its negation.
            case ItemAffect.Defense:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDefense(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDefense(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDefense(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDefense(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDefense(-1f * _float[0]);
                    };
                    break;
                }
            // PlusHP sends floatValue[0] to SetPlusHP per stack and its negation per revert.
            case ItemAffect.PlusHP:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetPlusHP(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetPlusHP(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetPlusHP(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetPlusHP(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetPlusHP(-1f * _float[0]);
                    };
                    break;
                }
            // absKey is a field read when each closure runs, not a value captured by SetAffect, so
            // changing absKey between an apply and its revert sends the revert under the new key.
            case ItemAffect.AbsoluteHP:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetAbsoluteHP(_float[0], absKey);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetAbsoluteHP(_float[0], absKey);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetAbsoluteHP(_float[0], absKey);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetAbsoluteHP(_float[0], absKey);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetAbsoluteHP(-1f * _float[0], absKey);
                    };
                    break;
                }
            // LimitLeastBarrier sends floatValue[0] per stack and its negation per revert.
            case ItemAffect.LimitLeastBarrier:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLimitLeastBarrier(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLimitLeastBarrier(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLimitLeastBarrier(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLimitLeastBarrier(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLimitLeastBarrier(-1f * _float[0]);
                    };
                    break;
                }
            // DynamicBarrier calls ArmorDevice rather than Ability.Armor and sets no removeAffect,
            // so RemoveAffect and RemoveAllAffect only lower the count and the barrier change
            // stays.
            case ItemAffect.DynamicBarrier:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.ArmorDevice.ChangeBarrier(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.ArmorDevice.ChangeBarrier(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.ArmorDevice.ChangeBarrier(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.ArmorDevice.ChangeBarrier(_float[0]);
                    };
                    break;
                }
            // Only addAffectObjFloat is set, so parameterless, float-only and HitSensor-only
            // triggers apply nothing for this affect while still counting stacks and setting
            // timers.
            case ItemAffect.DynamicHealthByEnemyDamaged:
                {
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        // Example: _value 40 and floatValue[0] 0.25 give ChangeHP(10) for each
                        // pass of the AddAffectPerCount loop.
                        EquipmentManager.Instance.ArmorDevice.ChangeHP(_value * _float[0]);
                    };
                    break;
                }
            // AmplifyBarrier calls SetBarrier with floatValue[0] per stack and its negation per
            // revert.
            case ItemAffect.AmplifyBarrier:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetBarrier(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetBarrier(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetBarrier(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetBarrier(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetBarrier(-1f * _float[0]);
                    };
                    break;
                }
            // DecreaseBarrier sends floatValue[0] to SetDecreaseBarrier per stack and its negation
            // per revert.
            case ItemAffect.DecreaseBarrier:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDecreaseBarrier(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDecreaseBarrier(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDecreaseBarrier(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDecreaseBarrier(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDecreaseBarrier(-1f * _float[0]);
                    };
                    break;
                }
            // LinerDrag sends floatValue[0] to SetLinerDrag per stack and its negation per revert.
            case ItemAffect.LinerDrag:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLinerDrag(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLinerDrag(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLinerDrag(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLinerDrag(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetLinerDrag(-1f * _float[0]);
                    };
                    break;
                }
            // AttackSpeed passes _isBase along with the value, so a Passive item and a triggered
            // item call the setter differently.
            case ItemAffect.AttackSpeed:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackSpeed(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // AttackPower calls SetAmplifyDamage; the case name and the setter name differ, which
            // matters when tracing where damage bonuses come from.
            case ItemAffect.AttackPower:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // ReloadTime passes floatValue[0] and _isBase per stack and the negated value per
            // revert.
            case ItemAffect.ReloadTime:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetReloadTime(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetReloadTime(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // MaxBullet passes the float straight through with no integer cast, unlike the count
            // cases below.
            case ItemAffect.MaxBullet:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetMaxBulletCount(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetMaxBulletCount(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetMaxBulletCount(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetMaxBulletCount(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetMaxBulletCount(-1f * _float[0]);
                    };
                    break;
                }
            // AccelSpeed changes only SetMoveSpeed; the MoveSpeed case below changes both
            // SetMoveSpeed and SetMaxSpeed by the same amount.
            case ItemAffect.AccelSpeed:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // Two setters per apply and two per revert, in the same order, so one revert undoes
            // both changes made by one apply.
            case ItemAffect.MoveSpeed:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                        EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                        EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                        EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_float[0], _isBase);
                        EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(-1f * _float[0], _isBase);
                        EquipmentManager.Instance.Ability.Move.SetMaxSpeed(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // UpwardPower passes floatValue[0] and _isBase per stack and the negated value per
            // revert.
            case ItemAffect.UpwardPower:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardPower(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardPower(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardPower(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardPower(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardPower(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // UpwardCount converts floatValue[0] to an integer before passing it to
            // SetMaxUpwardCount.
            case ItemAffect.UpwardCount:
                {
                    addAffect = () =>
                    {
                        // The (int) cast truncates toward zero: floatValue[0] 2.9 adds 2, and any
                        // value strictly between -1 and 1 adds 0.
                        EquipmentManager.Instance.Ability.Upward.SetMaxUpwardCount((int)_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetMaxUpwardCount((int)_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetMaxUpwardCount((int)_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetMaxUpwardCount((int)_float[0]);
                    };
                    removeAffect = () =>
                    {
                        // The cast happens before the negation, so apply and revert use the same
                        // whole number and cancel exactly: 2.9 gives +2 and then -2.
                        EquipmentManager.Instance.Ability.Upward.SetMaxUpwardCount(-1 * (int)_float[0]);
                    };
                    break;
                }
            // DashPower passes floatValue[0] and _isBase per stack and the negated value per
            // revert.
            case ItemAffect.DashPower:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashPower(_float[0], _isBase);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashPower(_float[0], _isBase);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashPower(_float[0], _isBase);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashPower(_float[0], _isBase);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashPower(-1f * _float[0], _isBase);
                    };
                    break;
                }
            // DashCount truncates floatValue[0] to an integer the same way as UpwardCount, so 1.5
            // adds one dash per stack.
            case ItemAffect.DashCount:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetMaxDashCount((int)_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetMaxDashCount((int)_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetMaxDashCount((int)_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetMaxDashCount((int)_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetMaxDashCount(-1 * (int)_float[0]);
                    };
                    break;
                }
            // DashCoolTime sends floatValue[0] to the dash cooldown setter per stack and its
            // negation per revert, without _isBase.
            case ItemAffect.DashCoolTime:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetCooldownTime(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetCooldownTime(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetCooldownTime(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetCooldownTime(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetCooldownTime(-1f * _float[0]);
                    };
                    break;
                }
            // ShieldCount truncates floatValue[0] to an integer before passing it, as the other
            // count cases do.
            case ItemAffect.ShieldCount:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetMaxShieldCount((int)_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetMaxShieldCount((int)_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetMaxShieldCount((int)_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetMaxShieldCount((int)_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetMaxShieldCount(-1 * (int)_float[0]);
                    };
                    break;
                }
            // ShieldCoolTime sends floatValue[0] to the shield cooldown setter per stack and its
            // negation per revert.
            case ItemAffect.ShieldCoolTime:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTime(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTime(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTime(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTime(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTime(-1f * _float[0]);
                    };
                    break;
                }
            // ShieldScale sends floatValue[0] per stack and its negation per revert.
            case ItemAffect.ShieldScale:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldScale(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldScale(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldScale(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldScale(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldScale(-1f * _float[0]);
                    };
                    break;
                }
            // ShieldHoldTime sends floatValue[0] per stack and its negation per revert.
            case ItemAffect.ShieldHoldTime:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldHoldTime(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldHoldTime(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldHoldTime(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldHoldTime(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldHoldTime(-1f * _float[0]);
                    };
                    break;
                }
            // ShieldRatio sends floatValue[0] per stack and its negation per revert.
            case ItemAffect.ShieldRatio:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldRatio(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldRatio(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldRatio(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldRatio(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldRatio(-1f * _float[0]);
                    };
                    break;
                }
            // DamagedBuff sends floatValue[0] to SetDamagedBuff per stack and its negation per
            // revert.
            case ItemAffect.DamagedBuff:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedBuff(-1f * _float[0]);
                    };
                    break;
                }
            // DamagedDebuff sends floatValue[0] to SetDamagedDebuff per stack and its negation per
            // revert.
            case ItemAffect.DamagedDebuff:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(-1f * _float[0]);
                    };
                    break;
                }
            // The Limit cases toggle an activation flag: each apply passes false and each revert
            // passes true, and the stack count decides how many of each call are made.
            case ItemAffect.LimitAttack:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetAttackActivation(true);
                    };
                    break;
                }
            // LimitMove passes false to SetMoveActivation per apply and true per revert.
            case ItemAffect.LimitMove:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveActivation(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveActivation(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveActivation(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveActivation(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Move.SetMoveActivation(true);
                    };
                    break;
                }
            // LimitUpward passes false to SetUpwardActivation per apply and true per revert.
            case ItemAffect.LimitUpward:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(true);
                    };
                    break;
                }
            // LimitDash passes false to SetDashActivation per apply and true per revert.
            case ItemAffect.LimitDash:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Dash.SetDashActivation(true);
                    };
                    break;
                }
            // LimitShield passes false to SetShieldActivation per apply and true per revert.
            case ItemAffect.LimitShield:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldActivation(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldActivation(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldActivation(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldActivation(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetShieldActivation(true);
                    };
                    break;
                }
            // Spawns a pooled object at the player's position instead of changing an ability; no
            // removeAffect is set, so removals only lower the count and spawned objects stay.
            case ItemAffect.ObjectToPlayerPosition:
                {
                    // 만능 오브젝트 사용.
                    poolName = _object.name;

                    // The player is looked up once, here, by the Player tag; the closures keep
                    // that reference and read its transform.position each time they fire, so a
                    // missing tagged object at SetAffect time leaves player null for every later
                    // spawn.
                    GameObject player = GameObject.FindWithTag("Player");
                    addAffect = () =>
                    {
                        // Each pass of AddAffectPerCount spawns one object, so m_ItemCount 3 below
                        // the cap spawns three at once.
                        ObjectPoolManager.Instance.GetObject(poolName, player.transform.position);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        ObjectPoolManager.Instance.GetObject(poolName, player.transform.position);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        ObjectPoolManager.Instance.GetObject(poolName, player.transform.position);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        ObjectPoolManager.Instance.GetObject(poolName, player.transform.position);
                    };
                    cancelSubscribe += () =>
                    {
                    };
                    break;
                }
            // LimitHealthPotion passes false to SetHealthPoint per apply and true per revert.
            case ItemAffect.LimitHealthPotion:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthPoint(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthPoint(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthPoint(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthPoint(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthPoint(true);
                    };
                    break;
                }
            // LimitBarrierPotion passes false to SetBarrierPotion per apply and true per revert.
            case ItemAffect.LimitBarrierPotion:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierPotion(false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierPotion(false);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierPotion(false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierPotion(false);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierPotion(true);
                    };
                    break;
                }
            // The potion conversion cases invert the toggle pattern: apply passes true and revert
            // passes false.
            case ItemAffect.Potion_HealthToBarrier:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthToBarrier(true);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthToBarrier(true);

                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthToBarrier(true);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthToBarrier(true);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetHealthToBarrier(false);
                    };
                    break;
                }
            // BarrierToHealth follows the same true-on-apply, false-on-revert pattern through
            // SetBarrierToHealth.
            case ItemAffect.Potion_BarrierToHealth:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierToHealth(true);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierToHealth(true);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierToHealth(true);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierToHealth(true);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Consumables.SetBarrierToHealth(false);
                    };
                    break;
                }
            // No removeAffect is set, so each change to the shield cooldown timer stays after
            // removal; the second argument is false on every apply.
            case ItemAffect.ShieldDynamicAbsoluteCoolTime:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTimer(_float[0], false);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTimer(_float[0], false);

                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTimer(_float[0], false);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Shield.SetCooldownTimer(_float[0], false);
                    };
                    break;
                }
            // Shifts running timers by floatValue[0]: the option timers on each device that
            // carries EquipmentOptions, the shield cooldown while a charge is missing, every item
            // object in DropTableManager.itemDic, and the player's debuff timers. No removeAffect
            // is set, so these shifts are not reverted.
            case ItemAffect.DynamicChangeBuffTimer:
                {
                    // Looked up once when SetAffect runs; the closures below keep this reference.
                    GameObject player = GameObject.FindWithTag("Player");
                    addAffect = () =>
                    {
                        // Occupational
                        if (EquipmentManager.Instance.WeaponDevice.TryGetComponent<EquipmentOptions>(out var weaponOption) == true)
                            weaponOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.UpwardDevice.TryGetComponent<EquipmentOptions>(out var upwardOption) == true)
                            upwardOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.DashDevice.TryGetComponent<EquipmentOptions>(out var dashOption) == true)
                            dashOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.ShieldDevice.TryGetComponent<EquipmentOptions>(out var shieldOption) == true)
                            shieldOption.ChangeOptionTimer(_float[0]);
                        Shield EquipmentShield = EquipmentManager.Instance.ShieldDevice;
                        // The shield timer changes only while shieldCount is below MaxShieldCount;
                        // the UI call then redraws the image from CooldownTime minus cooldownTimer
                        // out of CooldownTime, for example 6 of 10 when CooldownTime is 10 and
                        // cooldownTimer is 4.
                        if (EquipmentShield.shieldCount < EquipmentShield.MaxShieldCount)
                        {
                            EquipmentShield.ChangeShieldCoolTimer(_float[0]);
                            EquipmentShield.cooldownUI.CooldownImageSetting(EquipmentShield.CooldownTime - EquipmentShield.cooldownTimer, EquipmentShield.CooldownTime);
                        }

                        // Occasional
                        List<ItemObject> itemObjectList = new List<ItemObject>(DropTableManager.Instance.itemDic.Values);
                        // The loop walks a list copied from itemDic.Values, so it can finish even
                        // if the dictionary changes during ChangeItemTimer.
                        for (int i = 0; i < itemObjectList.Count; i++)
                        {
                            itemObjectList[i].ChangeItemTimer(_float[0]);
                        }
                        // The tagged player has to carry a DebuffController; this call runs last,
                        // after the device, shield and item timers have already been shifted.
                        player.GetComponent<DebuffController>().ChangeDebuffTimer(_float[0]);
                    };
                    // The float, HitSensor and HitSensor-and-float variants repeat the same steps
                    // and ignore their own arguments.
                    addAffectFloat = (float _value) =>
                    {
                        // Occupational
                        if (EquipmentManager.Instance.WeaponDevice.TryGetComponent<EquipmentOptions>(out var weaponOption) == true)
                            weaponOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.UpwardDevice.TryGetComponent<EquipmentOptions>(out var upwardOption) == true)
                            upwardOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.DashDevice.TryGetComponent<EquipmentOptions>(out var dashOption) == true)
                            dashOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.ShieldDevice.TryGetComponent<EquipmentOptions>(out var shieldOption) == true)
                            shieldOption.ChangeOptionTimer(_float[0]);
                        Shield EquipmentShield = EquipmentManager.Instance.ShieldDevice;
                        if (EquipmentShield.shieldCount < EquipmentShield.MaxShieldCount)
                        {
                            EquipmentShield.ChangeShieldCoolTimer(_float[0]);
                            EquipmentShield.cooldownUI.CooldownImageSetting(EquipmentShield.CooldownTime - EquipmentShield.cooldownTimer, EquipmentShield.CooldownTime);
                        }

                        // Occasional
                        List<ItemObject> itemObjectList = new List<ItemObject>(DropTableManager.Instance.itemDic.Values);
                        for (int i = 0; i < itemObjectList.Count; i++)
                        {
                            itemObjectList[i].ChangeItemTimer(_float[0]);
                        }
                        player.GetComponent<DebuffController>().ChangeDebuffTimer(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        // Occupational
                        if (EquipmentManager.Instance.WeaponDevice.TryGetComponent<EquipmentOptions>(out var weaponOption) == true)
                            weaponOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.UpwardDevice.TryGetComponent<EquipmentOptions>(out var upwardOption) == true)
                            upwardOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.DashDevice.TryGetComponent<EquipmentOptions>(out var dashOption) == true)
                            dashOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.ShieldDevice.TryGetComponent<EquipmentOptions>(out var shieldOption) == true)
                            shieldOption.ChangeOptionTimer(_float[0]);
                        Shield EquipmentShield = EquipmentManager.Instance.ShieldDevice;
                        if (EquipmentShield.shieldCount < EquipmentShield.MaxShieldCount)
                        {
                            EquipmentShield.ChangeShieldCoolTimer(_float[0]);
                            EquipmentShield.cooldownUI.CooldownImageSetting(EquipmentShield.CooldownTime - EquipmentShield.cooldownTimer, EquipmentShield.CooldownTime);
                        }

                        // Occasional
                        List<ItemObject> itemObjectList = new List<ItemObject>(DropTableManager.Instance.itemDic.Values);
                        for (int i = 0; i < itemObjectList.Count; i++)
                        {
                            itemObjectList[i].ChangeItemTimer(_float[0]);
                        }
                        player.GetComponent<DebuffController>().ChangeDebuffTimer(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        // Occupational
                        if (EquipmentManager.Instance.WeaponDevice.TryGetComponent<EquipmentOptions>(out var weaponOption) == true)
                            weaponOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.UpwardDevice.TryGetComponent<EquipmentOptions>(out var upwardOption) == true)
                            upwardOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.DashDevice.TryGetComponent<EquipmentOptions>(out var dashOption) == true)
                            dashOption.ChangeOptionTimer(_float[0]);
                        if (EquipmentManager.Instance.ShieldDevice.TryGetComponent<EquipmentOptions>(out var shieldOption) == true)
                            shieldOption.ChangeOptionTimer(_float[0]);
                        Shield EquipmentShield = EquipmentManager.Instance.ShieldDevice;
                        if (EquipmentShield.shieldCount < EquipmentShield.MaxShieldCount)
                        {
                            EquipmentShield.ChangeShieldCoolTimer(_float[0]);
                            EquipmentShield.cooldownUI.CooldownImageSetting(EquipmentShield.CooldownTime - EquipmentShield.cooldownTimer, EquipmentShield.CooldownTime);
                        }

                        // Occasional
                        List<ItemObject> itemObjectList = new List<ItemObject>(DropTableManager.Instance.itemDic.Values);
                        for (int i = 0; i < itemObjectList.Count; i++)
                        {
                            itemObjectList[i].ChangeItemTimer(_float[0]);
                        }
                        player.GetComponent<DebuffController>().ChangeDebuffTimer(_float[0]);
                    };
                    break;
                }
            // HealingRate sends floatValue[0] to SetHealingRate per stack and its negation per
            // revert.
            case ItemAffect.HealingRate:
                {
                    GameObject player = GameObject.FindWithTag("Player");
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetHealingRate(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetHealingRate(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetHealingRate(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetHealingRate(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Armor.SetHealingRate(-1f * _float[0]);
                    };
                    break;
                }
            // PenetratingPower sends floatValue[0] per stack and its negation per revert.
            case ItemAffect.PenetratingPower:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetPenetratingPower(_float[0]);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetPenetratingPower(_float[0]);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetPenetratingPower(_float[0]);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetPenetratingPower(_float[0]);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetPenetratingPower(-1f * _float[0]);
                    };
                    break;
                }
            // BulletRange passes true as the second argument instead of _isBase, so the Passive
            // bit does not change how it is applied.
            case ItemAffect.BulletRange:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], true);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], true);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], true);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletRange(_float[0], true);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletRange(-1f * _float[0], true);
                    };
                    break;
                }
            // BulletSpeed also passes a fixed true rather than _isBase.
            case ItemAffect.BulletSpeed:
                {
                    addAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletSpeed(_float[0], true);
                    };
                    addAffectFloat = (float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletSpeed(_float[0], true);
                    };
                    addAffectObj = (HitSensor _hitSensor) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletSpeed(_float[0], true);
                    };
                    addAffectObjFloat = (HitSensor _hitSensor, float _value) =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletSpeed(_float[0], true);
                    };
                    removeAffect = () =>
                    {
                        EquipmentManager.Instance.Ability.Weapon.SetBulletSpeed(-1f * _float[0], true);
                    };
                    break;
                }
        }
    }

    /// <summary>
    /// Returns whether every bit of the sensor's objectType is set in this item's objectType, as
    /// Enum.HasFlag does. Example: if objectType combines two flags, a sensor carrying either one
    /// passes and a sensor carrying a third does not; a sensor objectType with value zero passes
    /// for any item.
    /// </summary>
    public bool CheckObjectType(HitSensor hitSensor)
    {
        if (objectType.HasFlag(hitSensor.objectType) == true)
        {
            return true;
        }
        return false;
    }
}
