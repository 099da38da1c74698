/*
 * Drives two UI panels: a tooltip moved to a given position and labelled with a device name, and
 * an info panel whose text is replaced each time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceToolTip : MonoBehaviour
{
    public GameObject device_ToolTip;

    public Text text;

    public GameObject device_Info;

    public Text deviceInfo_Text;

    public void ShowToolTip(string _deviceName, Vector3 _pos)
    {
        device_ToolTip.SetActive(true);

        device_ToolTip.transform.position = _pos;

        text.text = _deviceName;
    }

    public void HideToolTip()
    {
        device_ToolTip.SetActive(false);
    }

    public void ShowDeviceInfo(string _deviceInfo)
    {
        // The active check only avoids a redundant SetActive call, and the text is written either
        // way.
        if (!device_Info.activeSelf) device_Info.SetActive(true);

        deviceInfo_Text.text = _deviceInfo;
    }

    public void HideDeviceInfo()
    {
        device_Info.SetActive(false);
    }
}
