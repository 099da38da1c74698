using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TMPro
{
    /// <summary>
    /// Sample custom user input validator which accepts only valid integer numbers.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Appends at the end regardless of pos; returning char 0 rejects the character.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }
        
            return (char)0;
        }
    }
}
