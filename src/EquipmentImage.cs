/*
 * Asset holding an ordered sprite array, creatable from the editor asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemImageAsset", menuName = "ImageAsset/Equipment/Image")]
public class EquipmentImage : ScriptableObject
{
    public Sprite[] image;
}
