/*
 * Tests the TextMeshPro input validators by calling Validate directly, one character at a time,
 * with the text and caret passed by reference; Type replays a whole string from an empty field.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class ValidatorTests : World
{
    private static string Type(TMP_InputValidator _validator, string _typed)
    {
        // Each call may change both the text and the caret, so later characters see the
        // validator's own edits.
        string text = "";
        int pos = 0;
        foreach (char ch in _typed)
            _validator.Validate(ref text, ref pos, ch);
        return text;
    }

    [Fact]
    public void TheDigitValidatorKeepsOnlyDigits()
    {
        var validator = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        string text = "12";
        int pos = 0;

        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'x'));
        Assert.Equal('7', validator.Validate(ref text, ref pos, '7'));
        Assert.Equal("127", text);
        // The caret moves from 0 to 1, even though the digit is appended after "12".
        Assert.Equal(1, pos);
    }

    [Fact]
    public void ThePhoneNumberValidatorFormatsTenDigitsAndStopsAtFourteenCharacters()
    {
        var validator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();

        // Twelve digits go in, but only ten appear: the letter and the final two digits are
        // dropped.
        Assert.Equal("(555) 123-4567", Type(validator, "555a123456789"));
    }

    [Fact]
    public void ThePhoneNumberValidatorAddsAMissingSeparator()
    {
        var validator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        string text = "(555";
        int pos = 4;

        validator.Validate(ref text, ref pos, '2');
        Assert.Equal("(555) 2", text);
        Assert.Equal(7, pos);
    }
}
