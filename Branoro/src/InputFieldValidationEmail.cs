/*
 * Validates the InputField text as an email: it needs an '@' that is neither first nor last, then
 * a '.' after it with text in between and not at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldValidationEmail : InputFieldValidationBase
{
    protected override bool Validate()
    {
        return VerifyEmailAddress(inputField.text);
    }

    private bool VerifyEmailAddress(string address)
    {
        if (address == null)
            return false;
        int at = address.IndexOf("@");
        if (at < 1 || address.EndsWith("@") )
            return false;
        else
        {
            int dot = address.IndexOf(".", at);
            if (dot > at + 1 && !address.EndsWith("."))
                return true;
            else
                return false;
        }
    }
}
