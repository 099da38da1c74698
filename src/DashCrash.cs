/*
 * Deals a single area hit when the dash stops against terrain. Each frame, Update checks the
 * player's CheckLayer contacts. On contact below, left or right, it detaches this object from its
 * parent, shows the particles and calls Attack. Attack is guarded by isActivated, which OnEnable
 * resets, so it hits only once per enable. Each HitSensor in the circle is damaged, knocked back
 * and reported to the EquipmentManager's weapon device and weapon ability as hit, damaged and
 * killed events.
 */
using UnityEngine;

/// <summary>
/// 대쉬 기기를 장착했을 경우 대쉬로 적을 타격하였을 경우 설정
/// </summary>
public class DashCrash : MonoBehaviour { //대쉬로 박치기?
    [SerializeField] private AudioController audioController;

    /// <summary>
    /// Reused hit buffer sized in Awake. OverlapCircleNonAlloc fills at most 30 entries, so
    /// colliders beyond that are not hit.
    /// </summary>
    private Collider2D[] collider2Ds;

    [Header("Attack")]
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private float damage;
    [SerializeField] private float radius;
    [SerializeField] private float knockBackPower;

    [Header("Dash Object")]
    [SerializeField] private GameObject particleObj;
    [SerializeField] private ReturnObject returnObject;
    private Player player;
    private CheckLayer checkLayer;
    private bool isActivated;

    void Awake() {
        collider2Ds = new Collider2D[30];
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        checkLayer = player.gameObject.GetComponent<CheckLayer>();
    }

    private void OnEnable() {
        isActivated = false;
    }

    private void OnDisable() {
        particleObj.SetActive(false);
    }

    void Update() {
        if(checkLayer.isDown || checkLayer.isLeft || checkLayer.isRight) {
            // Unparenting leaves the hit and the particles at the impact point rather than
            // following the parent.
            transform.SetParent(null);
            particleObj.SetActive(true);
            Attack();
        }
    }

    //Dash를 중단하라는 메시지를 받았을 때 => 벽을 만난다, 아래 지형을 만난다.
    void Attack() {
        if(isActivated) {
            return;
        }

        isActivated = true;

        int size = Physics2D.OverlapCircleNonAlloc(transform.position, radius, collider2Ds, layerMask);

        // The sound plays before the empty check, so it plays even when nothing is in range.
        audioController.PlayAudio();

        if(size == 0) {
            return;
        }

        HitSensor hitSensor = null;

        for (int i = 0; i < size; i++) {
            if(collider2Ds[i].TryGetComponent<HitSensor>(out hitSensor)) {
                // The player's damage is scaled by this device's factor, so 10 × 1.5 gives 15. The
                // returned value decides whether the damaged and killed events fire.
                float tmpDmg = hitSensor.Hit(player.Damage * damage, 0, true);
                hitSensor.KnockBack(transform, knockBackPower);

                SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyHit?.Invoke(hitSensor);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitSensor);

                if (tmpDmg > 0) {
                    SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyDamaged?.Invoke(hitSensor, tmpDmg);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitSensor, tmpDmg);

                    // Kill events fire only for robot and disaster monsters whose controller
                    // reports zero HP.
                    if(hitSensor.objectType == ObjectType.RobotMonster || hitSensor.objectType == ObjectType.DisasterMonster) {
                        if(hitSensor.hitObject.GetComponent<MonsterController>().refCollector.isMobHpZero) {
                            SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyKilled?.Invoke(hitSensor, tmpDmg);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitSensor, tmpDmg);
                        }
                    }
                }
            }
        }
    }
}
