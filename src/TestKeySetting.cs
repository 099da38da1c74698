/*
 * At start, stores testKey as the string variable "InteractionKey" in a localization variables
 * group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class TestKeySetting : MonoBehaviour
{
    public VariablesGroupAsset variablesGroupAsset;
    public string testKey;
    private void Start()
    {
        KeyChange("InteractionKey", testKey);
    }
    /// <summary>
    /// Compares the stored variable's string form with the new key. If they are equal, nothing
    /// changes; if they differ, the old entry is removed and a fresh StringVariable is stored. A
    /// missing name is simply added.
    /// </summary>
    private void KeyChange(string _name, string _key)
    {
        StringVariable stringVariable = new StringVariable { Value = _key };
        if(variablesGroupAsset.ContainsKey(_name))
        {
            Debug.Log(_name + "존재함");
            if (variablesGroupAsset[_name].ToString() == _key)
            {
                Debug.Log(_name + "같은 값. 유지");
                return;
            }
            else
            {
                Debug.Log(_name + "다른 값. 변경");
                variablesGroupAsset.Remove(_name);
            }
        }
        else
        {
            Debug.Log(_name +  "존재하지 않음");
        }
        variablesGroupAsset[_name] = stringVariable;
    }
}
