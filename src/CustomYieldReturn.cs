/*
 * Yield instructions for Unity coroutines: Unity reads keepWaiting each frame and resumes the
 * coroutine once it returns false. Instances are built empty and configured through static Assigh
 * methods that store delegates and return the same object, so one instance can be yielded
 * repeatedly. The timed variants add Time.deltaTime to refTime on each poll and reset it to 0 when
 * they finish, ready for the next yield.
 */
using UnityEngine;
using System;

internal class CustomYieldReturn 
{
}

public class CustomWaitUntil : CustomYieldInstruction
{
    public Func<bool> m_predicate;

    /// <summary>
    /// Keeps the coroutine suspended until the predicate returns true.
    /// </summary>
    public override bool keepWaiting => !m_predicate();

    /// <summary>
    /// Inside this class, Func&lt;bool&gt; resolves to this nested delegate rather than
    /// System.Func. A parameterless lambda returning bool converts to it, and T plays no part in
    /// the signature.
    /// </summary>
    public delegate bool Func<T>();

    public CustomWaitUntil(Func<bool> _predicate)
    {
        this.m_predicate = _predicate;
    }
    /// <summary>
    /// The predicate stays null here; AssighCondition must run before the instance is yielded,
    /// because keepWaiting calls it directly.
    /// </summary>
    public CustomWaitUntil()
    {

    }
    public static CustomWaitUntil AssighCondition(CustomWaitUntil _this, Func<bool> _predicate)
    {
        _this.m_predicate = _predicate;
        return _this;
    }


}
public class CustomWaitWhile : CustomYieldInstruction
{
    Func<bool> m_predicate;

    public override bool keepWaiting => m_predicate();

    public delegate bool Func<T>();

    public CustomWaitWhile(Func<bool> _predicate)
    {
        this.m_predicate = _predicate;
    }
    public CustomWaitWhile()
    {

    }
    public static CustomWaitWhile AssighCondition(CustomWaitWhile _this, Func<bool> _predicate)
    {
        _this.m_predicate = _predicate;
        return _this;
    }


}
public class CustomWaitForSeconds : CustomYieldInstruction
{
    public delegate float Func();
    public Func m_predicate;
    
    float refTime = 0;
    public CustomWaitForSeconds()
    {
        
    }

    public override bool keepWaiting 
    { get 
        {
            refTime += Time.deltaTime;
            // The delay is re-read on every poll, so it can change mid-wait. With 0.5 seconds at
            // 60 frames per second, about 30 polls pass before false is returned.
            if (refTime < m_predicate())
            {
                return true;
            }
            refTime = 0;
            return false;
        }
    }
    public static CustomWaitForSeconds AssighDelayTime(CustomWaitForSeconds _this, float _time)
    {
        _this.m_predicate = () => _time;
        return _this;
    }
    public static CustomWaitForSeconds AssighDelayTime(CustomWaitForSeconds _this,Func _predicate)
    {
        _this.m_predicate = _predicate;
        return _this;
    }

}

public class WaitUntillorSeconds : CustomYieldInstruction
{
    public Func<bool> m_predicate;
    float delayTime = 0;
    float refTime = 0;

    public delegate bool Func<T>();
    public WaitUntillorSeconds()
    {

    }

    public override bool keepWaiting
    {
        get
        {
            // Elapsed time is checked first, so once delayTime is exceeded the predicate is not
            // called for that poll.
            refTime += Time.deltaTime;
            // ture가 종료를 시키는 트리거
            if (refTime > delayTime || m_predicate() == true)
            {
                refTime = 0;
                return false;
            }
            return true;
        }
    }
    public static WaitUntillorSeconds AssighDelayTime(WaitUntillorSeconds _this,Func<bool> predicate, float _time)
    {
        _this.m_predicate = predicate;
        _this.delayTime = _time;
        return _this;
    }
}

public class CustomRepeatForWaitSeconds<T> : CustomYieldInstruction
{
    public delegate T RepeatFunc();
    RepeatFunc refFuncRepeater = null;
    
    float delayTime = 0;
    float refTime = 0;

    public CustomRepeatForWaitSeconds()
    {

    }

    public override bool keepWaiting
    {
        get
        {
            // The repeater runs on every poll before the time check, including the final one; its
            // return value is discarded.
            refFuncRepeater();
            refTime += Time.deltaTime;
            if (refTime > delayTime)
            {
                refTime = 0;
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// 한계 시간에 도달할 때까지 반복 루틴을 지속합니다
    /// </summary>
    /// CustomRepeatForWaitSeconds<>._this와 같이 자료형에 혼입하는 형식으로 집어넣어주셔야 합니다.
    public static CustomRepeatForWaitSeconds<T> AssighDelayTime(CustomRepeatForWaitSeconds<T> _this,RepeatFunc _funcRepeated, float _time)
    {
        _this.delayTime = _time;
        _this.refFuncRepeater = _funcRepeated;
        return _this;
    }

}

public class CustomRepeatForAnotherFunc<T> : CustomYieldInstruction
{
    public delegate T RepeatFunc();
    RepeatFunc refFuncRepeater = null;
    public delegate bool CheckFunc();
    CheckFunc refCheckFunc = null;
    

    
    public CustomRepeatForAnotherFunc()
    {

    }

    public override bool keepWaiting
    {
        get
        {
            // The repeater runs before the check, so it executes at least once even when the check
            // already passes.
            refFuncRepeater();
            if (refCheckFunc() == true)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// 파라메터에 대입된 함수가 True를 반환할 때까지 반복 루틴을 지속합니다
    /// </summary>
    /// CustomRepeatForWaitSeconds<>._this와 같이 자료형에 혼입하는 형식으로 집어넣어주셔야 합니다.
    public static CustomRepeatForAnotherFunc<T> AssighDelayTime(CustomRepeatForAnotherFunc<T> _this, RepeatFunc _funcRepeated, CheckFunc _funcChecked)
    {
        _this.refFuncRepeater = _funcRepeated;
        _this.refCheckFunc = _funcChecked;
        return _this;
    }

}
