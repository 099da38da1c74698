using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack of one collectible: counts copies up to limitCount and owns the shared timers and
/// effects of its items.
/// </summary>
[Serializable]
public class ItemObject
{
    public int itemCode;                        // SO에서 accCode를 받아옴.
    public int limitCount;                      // SO에서 Item 획득 시 획득제한수치을 받아옴.
    [HideInInspector] public int m_count;            // 획득될때마다 증가, 삭제될때마다 감소

    [Space(8)]
    public Item[] items;    // 기능 아이템을 묶음으로 처리.

    /// <summary>
    /// -1 means the timer is not running; the timers only tick while above zero.
    /// </summary>
    [HideInInspector] public float publicLimitTimer = -1f;
    [HideInInspector] public float publicHoldTimer = -1f;

    #region 메서드
    /// <summary>
    /// 아이템 타이머 계산.
    /// </summary>
    public void ItemCustomUpdate(float _deltaTime)
    {
        // 서브타이머를 돌림.
        if (publicLimitTimer > 0) publicLimitTimer -= _deltaTime;
        // The shared timers are ticked before the loop because Public items copy them within it.
        if (publicHoldTimer > 0) publicHoldTimer -= _deltaTime;

        for (int i = 0; i < items.Length; i++)
        {
            // 여기서 action 감독하고, 타이머 돌림.
            items[i].updateAction?.Invoke();

            // 패시브일 경우, 시간 계산을 하지 않음.
            if (items[i].activate.HasFlag(Activate.Passive)) continue;

            // 개인 타이머를 돌림. 
            // Limit
            if (items[i].itemLimitTime.HasFlag(ItemLimitTime.Private) && items[i].limitTimer > 0)
                items[i].limitTimer -= _deltaTime;
            else if (items[i].itemLimitTime.HasFlag(ItemLimitTime.Public))
                items[i].limitTimer = publicLimitTimer;

            // Hold
            if (items[i].itemHoldTime.HasFlag(ItemHoldTime.Private) && items[i].holdTimer > 0)
            {
                items[i].holdTimer -= _deltaTime;
                // Hold expiry removes the item's effects. Public items copy the shared timer,
                // which already sits at -1 when unset, so they also reach this removal.
                if (items[i].holdTimer <= 0)
                    items[i].RemoveAllAffect();
            }
            else if (items[i].itemHoldTime.HasFlag(ItemHoldTime.Public))
            {
                items[i].holdTimer = publicHoldTimer;
                if (items[i].holdTimer <= 0)
                    items[i].RemoveAllAffect();
            }

        }
    }

    #endregion

    #region 시침핀
    /// <summary>
    /// 쿨타임 늘리기 
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeItemTimer(float _value)
    {
        // 서브타이머를 돌림.
        if (publicLimitTimer > 0) publicLimitTimer -= _value;
        // Despite the doc comment, a positive _value shortens the timers, while a negative one
        // lengthens them. Otherwise this mirrors ItemCustomUpdate with _value in place of the
        // frame time.
        if (publicHoldTimer > 0) publicHoldTimer -= _value;

        for (int i = 0; i < items.Length; i++)
        {
            // 여기서 action 감독하고, 타이머 돌림.
            items[i].updateAction?.Invoke();

            // 패시브일 경우, 시간 계산을 하지 않음.
            if (items[i].activate.HasFlag(Activate.Passive)) continue;

            // 개인 타이머를 돌림. 
            // Limit
            if (items[i].itemLimitTime.HasFlag(ItemLimitTime.Private) && items[i].limitTimer > 0)
                items[i].limitTimer -= _value;
            else if (items[i].itemLimitTime.HasFlag(ItemLimitTime.Public))
                items[i].limitTimer = publicLimitTimer;

            // Hold
            if (items[i].itemHoldTime.HasFlag(ItemHoldTime.Private) && items[i].holdTimer > 0)
            {
                items[i].holdTimer -= _value;
                if (items[i].holdTimer <= 0)
                    items[i].RemoveAllAffect();
            }
            else if (items[i].itemHoldTime.HasFlag(ItemHoldTime.Public))
            {
                items[i].holdTimer = publicHoldTimer;
                if (items[i].holdTimer <= 0)
                    items[i].RemoveAllAffect();
            }

        }
    }

    /// <summary>
    /// 아이템 깊은 복사
    /// </summary>
    /// <param name="_object"></param>
    public void DeepCopy(ItemObject _object)
    {
        // 전체값 복사부터.
        itemCode = _object.itemCode;
        limitCount = _object.limitCount;
        // The count starts at 0 so that the first AddCount after copying runs the one-time setup.
        m_count = 0;        // 나중에 따로 추가하기 때문에 0으로 해둬도 됨.
        publicLimitTimer = -1;
        publicHoldTimer = -1;

        // 서브아이템 복사
        // 먼저 배열을 만들어 줌.
        items = new Item[_object.items.Length];

        // Each Item is copied separately so that stacks share no Item instances.
        for (int i = 0; i < items.Length; i++)
        {
            // 각 배열당 값을 복사.
            items[i] = new Item();
            items[i].DeepCopy(_object.items[i]);
        }
    }

    /// <summary>
    /// 아이템 추가
    /// </summary>
    public bool AddCount()
    {
        // 아이템 갯수 제한시 리턴
        if (m_count >= limitCount) return false;

        // Setup runs only for the first copy. It binds each item's timer callbacks to this stack's
        // shared timers and subscribes the activations.
        if (m_count == 0)
        {
            // 복사 완료된 데이터를 하드 베이스 코딩.
            for (int i = 0; i < items.Length; i++)
            {
                // 제한 설정하는 바인딩.
                items[i].limitTimeAction = time => { publicLimitTimer = time; };
                items[i].holdTimeAction = time => { publicHoldTimer = time; };

                // 세팅.
                items[i].SetItemLimit();
                items[i].SetAffect();
                items[i].SubscribeActivate();
                items[i].SubscribeDeactivate();
            }
        }

        // m_count를 올림.
        m_count++;
        // The UI receives the count after the increment, for example 1 for the first copy.
        SingletonBehaviour<DropTableManager>.Instance.PushItemUI(itemCode, m_count);

        // Passive items add one copy's effect. Other items drop their effects and wait to be
        // activated again.
        for (int i = 0; i < items.Length; i++)
        {
            // 아이템 갯수 추가(개수만 적용 카운트는 n=1)
            items[i].SetItemCount(m_count);

            // 패시브 아이템일 경우 정보 갱신.
            if (items[i].activate.HasFlag(Activate.Passive)) items[i].AddAffect();

            // Next가 있으면 다음 아이템 체크를 못하니까 바꾸는 작업.
            else items[i].RemoveAllAffect();
        }

        // ui 갱신
        SingletonBehaviour<DropTableManager>.Instance.itemChangeAction?.Invoke();

        // Returns false without changes once limitCount is reached.
        return true;
    }

    /// <summary>
    /// 아이템 제거
    /// </summary>
    public void RemoveCount(int count)
    {
        // 보유 개수를 넘지 않게 차감
        m_count -= ((m_count > count) ? count : m_count);
        // The subtraction is capped at the current count, so m_count never goes negative. With 2
        // held and count 5, m_count becomes 0.
        SingletonBehaviour<DropTableManager>.Instance.PushItemUI(itemCode, m_count);

        // 아이템이 없으면 딕셔너리에서 지움.
        if (m_count <= 0 && SingletonBehaviour<DropTableManager>.Instance.itemDic.ContainsKey(itemCode))
            SingletonBehaviour<DropTableManager>.Instance.itemDic.Remove(itemCode);

        // Passive items are given the requested count, not the amount actually subtracted, so a
        // count larger than the stack is passed through unchanged.
        for (int i = 0; i < items.Length; i++)
        {
            // 패시브 아이템일 경우 정보 갱신.
            if (items[i].activate.HasFlag(Activate.Passive)) items[i].RemoveAffect(count);

            // Next가 있으면 다음 아이템 체크를 못하니까 바꾸는 작업.
            else items[i].RemoveAllAffect();

            // 제거
            items[i].SetItemCount(m_count);
        }

        // ui 갱신
        SingletonBehaviour<DropTableManager>.Instance.itemChangeAction?.Invoke();

        // m_count가 0이면 특별한 기능을 해제한다.
        if (m_count <= 0)
        {
            // Cleanup runs only when the stack is empty. It destroys each item's pool and
            // unsubscribes, so adding again rebinds from scratch.
            for (int i = 0; i < items.Length; i++)
            {
                // 오브젝트 풀 지워주기.
                if (items[i].objectPool != null) GameObject.Destroy(items[i].objectPool);

                // 회수되는 기능은 끈만큼 정보 삭제.
                items[i].UnSubscribe();
            }
        }
    }

    #endregion
}
