/*
 * Drops pooled potions and money around a point. For each of five count/percentage lists, a random
 * roll against cumulative percentages picks one entry. That entry's count of objects is taken from
 * ObjectPoolManager and pushed outward in a fan centred on the spawner-to-player direction. A
 * linecast to the Ground layer can pull the drop point back to ground. The public Spawn overload
 * lets other code trigger a drop at any position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsumableSpawner: MonoBehaviour
{
    [Header("SpawnType")]
    [SerializeField]
    private bool isMonster;
    [SerializeField]
    private bool deactiveSpawn;
    [SerializeField]
    private bool isCheckGround;
    [Header("Potion")]
    [SerializeField]
    private List<CountPercentage> healthPotionList;
    [SerializeField]
    private List<CountPercentage> barrierPotionList;
    [Header("Money")]
    [SerializeField]
    private List<CountPercentage> smallMoneyList;
    [SerializeField]
    private List<CountPercentage> middleMoneyList;
    [SerializeField]
    private List<CountPercentage> bigMoneyList;
    private Transform player;
    /// <summary>
    /// Half-width, in degrees, of the fan the drops spread over.
    /// </summary>
    private const float RandomAngle = 30f;

    [System.Serializable]
    private struct CountPercentage
    {
        public int count;
        public float percentage;
    }

    void Awake()
    {
        player = GameObject.FindWithTag("Player").transform;
    }

    private void Start()
    {
        // deactiveSpawn blocks both paths. A monster drops when the parent MonsterController runs
        // its death-start callbacks; anything else drops once here.
        if (isMonster && !deactiveSpawn)
        {
            transform.parent.GetComponent<MonsterController>().refCollector.funcsRunWhenDeathStart += Spawn;
        }
        else if (!isMonster && !deactiveSpawn)
        {
            Spawn();
        }
    }

    private void Spawn()
    {
        InstantiateConsumables(healthPotionList, "HealthPotion", transform.position);
        InstantiateConsumables(barrierPotionList, "BarrierPotion", transform.position);
        InstantiateConsumables(smallMoneyList, "SmallMoney", transform.position);
        InstantiateConsumables(middleMoneyList, "MiddleMoney", transform.position);
        InstantiateConsumables(bigMoneyList, "BigMoney", transform.position);
    }

    public void Spawn(Vector3 _position)
    {
        InstantiateConsumables(healthPotionList, "HealthPotion", _position);
        InstantiateConsumables(barrierPotionList, "BarrierPotion", _position);
        InstantiateConsumables(smallMoneyList, "SmallMoney", _position);
        InstantiateConsumables(middleMoneyList, "MiddleMoney", _position);
        InstantiateConsumables(bigMoneyList, "BigMoney", _position);
    }

    private void InstantiateConsumables(List<CountPercentage> _list, string _key, Vector3 _position)
    {
        if(_list.Count == 0)
        {
            return;
        }

        float percentage = Random.Range(0f, 1f);
        int index = 0;

        // With percentages 0.5, 0.3, 0.2, the cumulative bounds are 0.5, 0.8 and 1.0. A roll of
        // 0.65 picks index 1, and a roll of 0.9 reaches the last entry through the second check.
        for (int i = 0; i < _list.Count; ++i)
        {
            if(i == 0 && percentage < GetPercentage(_list, i))
            {
                index = i;
                break;
            }

            if(i == _list.Count - 1 && percentage > GetPercentage(_list, i - 1))
            {
                index = i;
                break;
            }

            // For i = 0, GetPercentage(_list, -1) sums nothing and returns 0. A roll exactly equal
            // to a bound matches no branch and leaves index at 0.
            if (percentage > GetPercentage(_list, i - 1) && percentage < GetPercentage(_list, i))
            {
                index = i;
                break;
            }
        }

        // Casts from the player to the drop point. With isCheckGround, a hit moves the spawn point
        // to where the line first meets ground.
        RaycastHit2D hit = Physics2D.Linecast(player.position, _position, 1 << LayerMask.NameToLayer("Ground"));
        Vector3 spawnPosition;

        if (isCheckGround && hit.collider != null)
        {
            spawnPosition = hit.point;
        }
        else
        {
            spawnPosition = _position;
        }

        float plusAngle = 1;

        // Spreads the drops evenly across twice RandomAngle. With three drops the step is 60 / 2 =
        // 30, giving offsets 0, 30 and 60.
        if(_list[index].count >= 2)
        {
            plusAngle = (RandomAngle * 2) / (_list[index].count - 1);
        }

        for (int i = 0; i < _list[index].count; ++i)
        {
            GameObject obj = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(_key, 0, spawnPosition, null);
            // A single drop goes to the fan's centre.
            AddForceRandomDirection(obj, 3f, _list[index].count >= 2 ? i * plusAngle : RandomAngle);
        }
    }

    private float GetPercentage(List<CountPercentage> _list, int _count)
    {
        float accum = 0;

        // Sums entries 0 through _count, stopping at the list end; a negative _count returns 0.
        for(int i = 0; i <=_count && i < _list.Count; ++i)
        {
            accum += _list[i].percentage;
        }

        return accum;
    }

    private void AddForceRandomDirection(GameObject _obj, float _power, float _plusAngle)
    {
        // Subtracting RandomAngle maps offsets 0..60 onto -30..+30 degrees about Z. The base
        // direction uses transform.position even when Spawn(Vector3) supplied another point.
        Vector3 direction = Quaternion.AngleAxis(-RandomAngle + _plusAngle, Vector3.forward) * (player.position - transform.position).normalized;
        Rigidbody2D rigid = _obj.GetComponent<Rigidbody2D>();
        
        // Clearing velocity first makes the impulse alone decide the object's motion.
        rigid.velocity = Vector2.zero;
        rigid.AddForce(direction * _power, ForceMode2D.Impulse);
    }
}
