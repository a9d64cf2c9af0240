/*
 * Valid while this field's text equals the other field's text, including when both are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldValidationSamePassword : InputFieldValidationBase
{
    [SerializeField]
    InputField other;
    protected override bool Validate()
    {
        return other.text == inputField.text;
    }
}
