using UnityEngine;

/// <summary>
/// A dash spawns a pooled DashCrash object on the player 0.2 seconds after it starts.
/// </summary>
public class Option_DashCrash : MonoBehaviour
{
    private Transform player;
    
    /// <summary>
    /// 로직 세팅
    /// </summary>
    private void Awake()
    {
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash += InvokeActivateCrashObject;
        // Needs a Player-tagged object to exist at Awake.
        player = GameObject.FindWithTag("Player").transform;
    }

    /// <summary>
    /// 로직 제거
    /// </summary>
    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance != null)
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.startDash -= InvokeActivateCrashObject;
        }
    }

    /// <summary>
    /// 풀매니저에서 Crash 객체 가져오기
    /// </summary>
    private void ActivateCrashObject()
    {
        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DashCrash", -1, player.position, player);
    }

    /// <summary>
    /// 실행시 0.2초 지연
    /// </summary>
    private void InvokeActivateCrashObject()
    {
        // Invoke calls by method name, so renaming ActivateCrashObject breaks this silently.
        Invoke("ActivateCrashObject", 0.2f);
    }
}
