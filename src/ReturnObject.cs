/*
 * Sends a pooled instance back when its animation ends, when its particle system has run its
 * duration plus maximum start lifetime, or when Return is called. SetReturnCode, called from
 * ObjectPool.GetObject, arms it with the queue index and key. Return disarms it, so it reports at
 * most once per handout.
 */
using UnityEngine;

public class ReturnObject : MonoBehaviour
{
    enum ReturnType { None, Animation, Particle }

    [Header("ReturnType")]
    [SerializeField] ReturnType returnType;
    [SerializeField] GameObject poolingObject;
    [SerializeField] string poolingKey;

    [Header("Components")]
    [SerializeField] Animator anim;
    [SerializeField] ParticleSystem particle;

    float timer;

    int prefabCode;
    bool isActive;

    void Update()
    {
        if (isActive)
        {
            if (returnType == ReturnType.Animation)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    Return();
                }
            }

            if (returnType == ReturnType.Particle && particle.gameObject.activeSelf)
            {
                timer += Time.deltaTime;

                // Example: a duration of 2 s and a startLifetime of up to 1.5 s trigger the return
                // after 3.5 s of active time.
                if (timer >= particle.main.duration + particle.main.startLifetime.constantMax)
                {
                    timer = 0;
                    Return();
                }
            }
        }
    }
    //싱글톤 매니저가 실행한다.
    public void Return()
    {
        if (!isActive)
        {
            return;
        }

        isActive = false;

        if(SingletonBehaviour<ObjectPoolManager>.Instance != null)
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnObject(poolingKey, poolingObject, prefabCode);
    }

    public void SetReturnCode(int _prefabCode, string _key)
    {
        isActive = true;

        prefabCode = _prefabCode;
        poolingKey = _key;
    }
}
