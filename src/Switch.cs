/*
 * Fires bursts of pooled projectiles at a fixed interval. Update adds up time, and every time
 * seconds it takes count objects from the named pool at this position, turns them to this object's
 * rotation and pushes them along its right axis. Disabling resets the timer, so a re-enabled
 * switch waits a full interval before its next burst.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    private float timer = 0;
    [SerializeField] private string poolName;
    [SerializeField] private float time;
    [SerializeField] private int count;

    [SerializeField] private float bulletSpeed = 10;

    private void OnDisable()
    {
        timer = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= time)
        {
            Inst(count);
            // Reset to 0 rather than reduced by time, so leftover frame time is dropped and each
            // interval runs slightly long.
            timer = 0;
        }
    }

    private void Inst(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            GameObject bullet = ObjectPoolManager.Instance.GetObject(string.Format(poolName), transform.position, null);
            bullet.transform.localEulerAngles = transform.localEulerAngles;
            // An impulse of bulletSpeed along this object's right axis, so each pooled object
            // needs a Rigidbody2D.
            bullet.GetComponent<Rigidbody2D>().AddForce(transform.right * bulletSpeed, ForceMode2D.Impulse);
        }
    }
}
