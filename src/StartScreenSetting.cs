/*
 * On start-up, applies a one-time full-screen-window resolution, then selects a localization
 * locale from a saved index.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using UnityEngine.Localization.Components;
using UnityEngine.EventSystems;

public class StartScreenSetting : MonoBehaviour
{
    private void Awake()
    {
        
        // GetInt returns 0 for a missing key, so this runs on first launch; the stored 1 stops it
        // later. The resolution used is the last entry of Screen.resolutions.
        if(PlayerPrefs.GetInt("lastResoulution") <= 0)
        {
            PlayerPrefs.SetInt("lastResoulution",1);

            Resolution res = Screen.resolutions[Screen.resolutions.Length-1];
            Screen.SetResolution(res.width, res.height, FullScreenMode.FullScreenWindow, res.refreshRate);
        }
         

       
        if (!PlayerPrefs.HasKey("languagetype"))
        {
            // 만약 없다면 임시로 만들어줌
            PlayerPrefs.SetInt("languagetype", 0);
            StartLanguageSetting();
        }
        else
        {
            //있다면 저장된 것으로 가져옴
            LoadLanguageSetting(PlayerPrefs.GetInt("languagetype"));
        }
        
    }
    

    private void StartLanguageSetting()
    {
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
    }

    private void LoadLanguageSetting(int _index)
    {
        // The saved index goes straight into the locales list, so it must be within that list's
        // count.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[_index];
    }

}
