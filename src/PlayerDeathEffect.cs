using UnityEngine;

public class PlayerDeathEffect : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // 0 : Default
        // 1 : Miniboss
        // 2 : Boss
        // 3 : Untouchable
        MonsterController target;
        // Only monsters of the Ordinary species are removed; other species are left alone.
        if (other.TryGetComponent(out target) && target.refCollector.getMobStat.species == MobSpecies.Ordinary)
        {
            MobLevelStatCollect.RemoveMob(target.gameObject);
        }
    }
}
