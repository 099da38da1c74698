/*
 * Points a LocalizeStringEvent at a fixed string table and a caller-given entry key, so skill and
 * equipment names and descriptions come from the localization tables. Each method pairs one table
 * name with the key it receives and passes the key through unchanged. Callers must therefore use
 * the same key format as the tables.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Tables;

public class InventoryLocalization : MonoBehaviour
{
    /// <summary>
    /// Names come from the Inven_SkillName table. Passing "5" reads entry "5" there.
    /// </summary>
    public void SetSkillName(LocalizeStringEvent _localizeStringEvent, string _skillIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Inven_SkillName";
        _localizeStringEvent.StringReference.TableEntryReference = _skillIndex;
    }

    /// <summary>
    /// Uses the same key on the description table, so calling both methods with one key gives a
    /// matching name and description pair.
    /// </summary>
    public void SetSkillInfo(LocalizeStringEvent _localizeStringEvent, string _skillIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Inven_SkillInfo";
        _localizeStringEvent.StringReference.TableEntryReference = _skillIndex;
    }

    /// <summary>
    /// Weapon name and info use the Equipment_ prefix, unlike the Inven_ skill tables.
    /// </summary>
    public void SetWeaponName(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_WeaponName";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    public void SetWeaponInfo(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_WeaponInfo";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    /// <summary>
    /// The parameter is named _weaponIndex, but here it is the shield entry key.
    /// </summary>
    public void SetShieldName(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_ShieldName";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    public void SetShieldInfo(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_ShieldInfo";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    /// <summary>
    /// Dash entries follow the same name and info split as weapons and shields.
    /// </summary>
    public void SetDashName(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_DashName";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    public void SetDashInfo(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_DashInfo";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    /// <summary>
    /// Jump uses the Equipment_JumpName and Equipment_JumpInfo tables, keyed the same way.
    /// </summary>
    public void SetJumpName(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_JumpName";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }

    public void SetJumpInfo(LocalizeStringEvent _localizeStringEvent, string _weaponIndex)
    {
        _localizeStringEvent.StringReference.TableReference = "Equipment_JumpInfo";
        _localizeStringEvent.StringReference.TableEntryReference = _weaponIndex;
    }
}
