/*
 * Shows the ammo count as an image fill and as text. Call MaxAmmoSetting before AmmoRefresh,
 * because the fill divides by maxAmmo.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AmmoUI : MonoBehaviour
{
    [SerializeField]
    private Image ammoImage;
    [SerializeField]
    private TextMeshProUGUI currentAmmoText;
    [SerializeField]
    private float maxAmmo;

    public float testCurrentAmmo;

    public void MaxAmmoSetting(float _maxAmmo)
    {
        maxAmmo = _maxAmmo;
    }

    public void AmmoRefresh(float _currentAmmo)
    {
        CurrentAmmoImageSetting(_currentAmmo);
        CurrentAmmoTextSetting(_currentAmmo);
    }

    private void CurrentAmmoImageSetting(float _currentAmmo)
    {
        // The ammo ratio fills only the upper half of the image. With maxAmmo 30, 15 rounds gives
        // 15/30/2+0.5 = 0.75, and zero rounds leaves it at 0.5.
        ammoImage.fillAmount = _currentAmmo / maxAmmo / 2 + 0.5f;
    }
    private void CurrentAmmoTextSetting(float _currentAmmo)
    {
        currentAmmoText.text = _currentAmmo.ToString();
    }
}
