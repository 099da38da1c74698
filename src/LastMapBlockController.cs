/*
 * Ties a group of block animators to a monster fight. Awake makes the monster's hit sensors ignore
 * hits and knockback and registers a death-start callback. When the player enters the trigger, the
 * intro animation starts, the sensors are re-armed and the monster is told it sees the player.
 * When the monster's death starts, the animators switch to their death state and movingObject is
 * activated.
 */
using UnityEngine;

public class LastMapBlockController : MonoBehaviour
{
    [SerializeField]
    Animator[] blockAnimators;
    [SerializeField]
    MonsterController monsterController;
    [SerializeField]
    HitSensor[] monsterHitSensor;
    [SerializeField]
    GameObject movingObject;

    void Awake()
    {
        if(monsterHitSensor != null)
        {
            for(int i = 0; i < monsterHitSensor.Length; ++i)
            {
                monsterHitSensor[i].isHit = false;
                monsterHitSensor[i].isKnockBack = false;
            }
        }

        if(monsterController != null)
        {
            monsterController.refCollector.funcsRunWhenDeathStart += () =>
            {
                for (int i = 0; i < blockAnimators.Length; ++i)
                    blockAnimators[i].SetBool("readyForDeath", true);

                if(movingObject != null)
                    movingObject.SetActive(true);
            };
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
            return;

        // Runs on every player entry; repeated entries set the same values again.
        for(int i = 0; i < blockAnimators.Length; ++i)        
            blockAnimators[i].SetBool("readyForIntro", true);

        if(monsterHitSensor != null)
        {
            for (int i = 0; i < monsterHitSensor.Length; ++i)
            {
                monsterHitSensor[i].isHit = true;
                monsterHitSensor[i].isKnockBack = true;
            }
        }

        if(monsterController != null)
        {
            monsterController.isPlayerInSight = true;
        }
    }
}
