/*
 * When the object wakes, fills four dropdowns with image-only options taken from four sprite
 * assets. Four methods then ask EquipmentManager to create equipment of a fixed type from an
 * index. Each dropdown pairs with one asset and one Apply method of the same category, so option
 * order follows sprite order in the asset.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TestCodeEquipmentSpawner : MonoBehaviour
{
    [Header("EquipmentImage")]
    [SerializeField] private EquipmentImage weaponImage;
    [SerializeField] private EquipmentImage jumpImage;
    [SerializeField] private EquipmentImage dashImage;
    [SerializeField] private EquipmentImage shieldImage;

    [Header("Boxes")]
    [SerializeField] private TMP_Dropdown weaponDropDown;
    [SerializeField] private TMP_Dropdown jumpDropDown;
    [SerializeField] private TMP_Dropdown dashDropDown;
    [SerializeField] private TMP_Dropdown shieldDropDown;



    private void Awake()
    {
        WeaponDropDownInput();
        JumpDropDownInput();
        DashDropDownInput();
        ShieldDropDownInput();
    }

    /// <summary>
    /// Appends one option per sprite after any options the dropdown already has, so sprite i
    /// matches option i only when the list starts empty. The jump, dash and shield fill methods
    /// repeat this for their own asset and dropdown.
    /// </summary>
    private void WeaponDropDownInput()
    {
        for (int i = 0; i < weaponImage.image.Length; i++)
        {
            TMP_Dropdown.OptionData testData = new TMP_Dropdown.OptionData();
            testData.image = weaponImage.image[i];
            weaponDropDown.options.Add(testData);
        }
    }
    private void JumpDropDownInput()
    {
        for (int i = 0; i < jumpImage.image.Length; i++)
        {
            TMP_Dropdown.OptionData testData = new TMP_Dropdown.OptionData();
            testData.image = jumpImage.image[i];
            jumpDropDown.options.Add(testData);
        }
    }
    private void DashDropDownInput()
    {
        for (int i = 0; i < dashImage.image.Length; i++)
        {
            TMP_Dropdown.OptionData testData = new TMP_Dropdown.OptionData();
            testData.image = dashImage.image[i];
            dashDropDown.options.Add(testData);

        }
    }
    private void ShieldDropDownInput()
    {
        for (int i = 0; i < shieldImage.image.Length; i++)
        {
            TMP_Dropdown.OptionData testData = new TMP_Dropdown.OptionData();
            testData.image = shieldImage.image[i];
            shieldDropDown.options.Add(testData);

        }
    }

    /// <summary>
    /// Passes the index unchanged along with the weapon type; the jump, dash and shield methods
    /// differ only in the type they pass.
    /// </summary>
    public void Apply_Weapon(int x)
    {
        EquipmentManager.Instance.Instantiate(x, EquipmentType.WeaponDevice);
    }

    public void Apply_Jump(int x)
    {
        EquipmentManager.Instance.Instantiate(x, EquipmentType.UpwardDevice);
    }

    public void Apply_Dash(int x)
    {
        EquipmentManager.Instance.Instantiate(x, EquipmentType.DashDevice);
    }

    public void Apply_Shield(int x)
    {
        EquipmentManager.Instance.Instantiate(x, EquipmentType.ShieldDevice);
    }
}
