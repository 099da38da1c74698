/*
 * Declares an empty component with no fields or behavior.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class LETEST : MonoBehaviour
{

}
