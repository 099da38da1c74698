using UnityEngine;

/// <summary>
/// Holds the shared ability objects the equipment options change.
/// </summary>
public class ItemAbility : MonoBehaviour
{
    public ExtraAbility Consumables { get { return consumables; } }
    public WeaponAbility Weapon { get { return weapon; } }                  // 무기 에이블
    public MoveAbility Move { get { return move; } }                        // 이동 에이블
    public UpwardAbility Upward { get { return upward; } }                  // 상승 에이블
    public ArmorAbility Armor { get { return armor; } }                      // 체력 에이블
    public DashAbility Dash { get { return dash; } }                        // 대시 에이블
    public ShieldAbility Shield { get { return shield; } }                  // 방패 에이블

    private ExtraAbility consumables = new ExtraAbility();                 // 소비 아이템 에이블
    private WeaponAbility weapon = new WeaponAbility();                     // 무기 에이블
    private MoveAbility move = new MoveAbility();                           // 이동 에이블
    private UpwardAbility upward = new UpwardAbility();                     // 상승 에이블
    private ArmorAbility armor = new ArmorAbility();                    // 체력 에이블
    private DashAbility dash = new DashAbility();                           // 대시 에이블
    private ShieldAbility shield = new ShieldAbility();                     // 방패 에이블

    /// <summary>
    /// 모든 장비 활성&비활성
    /// </summary>
    /// <param name="isEnabled"></param>
    public void AllEquipmentEnabled(bool isEnabled)
    {
        weapon.SetAttackActivation(isEnabled);
        move.SetMoveActivation(isEnabled);
        upward.SetUpwardActivation(isEnabled);
        dash.SetDashActivation(isEnabled);
        shield.SetShieldActivation(isEnabled);
    }

    // 스태틱 담는 공간 비우기
    private void OnDestroy()
    {
        consumables = null;
        weapon = null;
        move = null;
        upward = null;
        armor = null;
        dash = null;
        shield = null;
    }
}
