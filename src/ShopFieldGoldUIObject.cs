/*
 * Shows an integer amount on a world-space TextMeshPro label and can hide its own object.
 */
using UnityEngine;
using TMPro;

public class ShopFieldGoldUIObject : MonoBehaviour
{
    [SerializeField] TextMeshPro text;

    public void InputMoney(int _money)
    {
        text.text = _money.ToString();
    }

    public void OffUI()
    {
        gameObject.SetActive(false);
    }
}
