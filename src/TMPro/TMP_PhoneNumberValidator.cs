using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// This implementation of an input validator for phone numbers.
    /// Should accept all auto-completion masks.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// Builds "(123) 456-7890" one digit at a time, always appending at the end; the switch is
        /// keyed on the current text length.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Only digits are accepted
            if (ch < '0' || ch > '9')
                return (char)0;

            // The loop runs through i == n; only that iteration edits text, while pos ends at the
            // value of the highest case reached. At 14 or more characters, text is left unchanged
            // and pos ends at 14.
            for (int i = 0, n = text.Length; i < n + 1; i++)
            {
                switch(i)
                {
                    // Empty text gets the opening parenthesis together with the first digit.
                    case 0:
                        if (i == n) // IF new character is added to the end of the string
                            text = "(" + ch;

                        pos = 2;
                        break;

                    case 1:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 2;
                        break;

                    case 2:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 3;
                        break;

                    case 3:
                        // After the third digit, ") " is added and the length jumps to 6, so cases
                        // 4 and 5 only run on text of that length reached another way, and they
                        // add the missing separator.
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch + ')' + ' ';

                        pos = 6;
                        break;

                    case 4:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ") " + ch;

                        pos = 7;
                        break;

                    case 5:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ' ' + ch;

                        pos = 7;
                        break;

                    case 6:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 7;
                        break;
                    
                    case 7:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 8;
                        break;

                    case 8:
                        // Likewise, the dash follows the sixth digit, so case 9 only supplies a
                        // missing dash.
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch + '-';

                        pos = 10;
                        break;

                    case 9:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + '-' + ch;

                        pos = 11;
                        break;

                    case 10:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;
                        
                        pos = 11;
                        break;

                    case 11:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 12;
                        break;

                    case 12:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 13;
                        break;

                    case 13:
                        if (i == n) // IF new character is added to the end of the string
                            text = text + ch;

                        pos = 14;
                        break;
                }
            }

            return ch;
        }
    }
}
