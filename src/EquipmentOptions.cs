/*
 * Runs a set of equipment options serialized on this object. When the equipment manager reports
 * that instantiation is complete, each option computes its result and subscribes its activate and
 * deactivate hooks, and passive options apply their effect at once. A loop then runs every frame:
 * it calls each option's update action and counts down the limit and hold timers of non-passive
 * options. ChangeOptionTimer counts those timers down by any amount in one step, and destruction
 * removes effects, unsubscribes and destroys pools.
 */
using System.Collections;
using UnityEngine;

public class EquipmentOptions : MonoBehaviour
{
    #region Field Methods
    
    [SerializeField] private Option[] options;

    #endregion

    #region Unity Methods

    /// <summary>
    /// Setup runs as a coroutine because it has to wait for the equipment manager before it can
    /// touch any option.
    /// </summary>
    private void Start()
    {
        StartCoroutine(SetOptions());
    }

    private void OnDestroy()
    {
        RemoveOptions();
    }
    
    #endregion

    #region Coroutine Methods

    /// <summary>
    /// Makes one pass per frame (yield return null) and never exits by itself, so it ends only when
    /// this component's coroutines stop.
    /// </summary>
    private IEnumerator OptionUpdate()
    {
        while (true)
        {
            for (int i = 0; i < options.Length; ++i)
            {
                // The update action runs for every option, passive ones included, because it comes
                // before the passive skip.
                options[i].updateAction?.Invoke();
                
                if (options[i].activate.HasFlag(Activate.Passive))
                    continue;

                // 시간 제한형 : 특정 시간이 지나면 디버프 리셋
                if (options[i].isLimitTime && options[i].limitTimer > 0)
                {
                    // A timer is only ticked while it is above zero, so it stops on its first
                    // value at or below zero; 0.01 left with deltaTime 0.016 ends at -0.006.
                    options[i].limitTimer -= Time.deltaTime;
                }

                // 지속형 : 일정 시간동안 조건 부여
                if (options[i].isHoldTime && options[i].holdTimer > 0)
                {
                    options[i].holdTimer -= Time.deltaTime;
                    // Because of the >0 guard, RemoveAllAffect runs once per countdown, on the
                    // frame the timer first crosses zero.
                    if (options[i].holdTimer <= 0)
                    {
                        options[i].RemoveAllAffect();
                    }
                }
            }
            
            yield return null;
        }
    }

    private IEnumerator SetOptions()
    {
        yield return new WaitUntil(() => SingletonBehaviour<EquipmentManager>.Instance.IsInstantiateComplete);
        
        for (int i = 0; i < options.Length; ++i)
        {
            // The result is computed before the hooks are subscribed, so an activation never sees
            // an option that has not been set up.
            options[i].SetResult();
            
            options[i].SubscribeActivate();
            options[i].SubscribeDeactivate();

            if (options[i].activate.HasFlag(Activate.Passive))
            {
                options[i].AddAffect();
            }
        }
        
        // The per-frame loop starts only after every option has been set up.
        StartCoroutine(OptionUpdate());
    }
    
    #endregion

    #region Extra Methods

    /// <summary>
    /// Same countdown as OptionUpdate, but by _value at once; with holdTimer 3 and _value 5 it
    /// becomes -2 and effects are removed immediately.
    /// </summary>
    public void ChangeOptionTimer(float _value)
    {
        for (int i = 0; i < options.Length; ++i)
        {
            if (options[i].activate.HasFlag(Activate.Passive))
                continue;
            
            // 시간 제한형 : 특정 시간이 지나면 디버프 리셋
            if (options[i].isLimitTime && options[i].limitTimer > 0)
            {
                options[i].limitTimer -= _value;
            }

            // 지속형 : 일정 시간동안 조건 부여
            if (options[i].isHoldTime && options[i].holdTimer > 0)
            {
                options[i].holdTimer -= _value;
                if (options[i].holdTimer <= 0)
                {
                    options[i].RemoveAllAffect();
                }
            }
        }
    }

    private void RemoveOptions()
    {
        for (int i = 0; i < options.Length; ++i)
        {
            // If the manager singleton is already gone, this option and all later ones are left as
            // they are.
            if (SingletonBehaviour<EquipmentManager>.Instance == null)
                return;

            options[i].RemoveAllAffect();
            options[i].UnSubscribe();
            
            if (options[i].objectPool != null)
                Destroy(options[i].objectPool);
        }
    }
    
    #endregion
}
