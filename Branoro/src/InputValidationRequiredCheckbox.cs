/*
 * Valid only while the referenced toggle is switched on.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputValidationRequiredCheckbox : InputValidationBase
{
    [SerializeField]
    Toggle toggle;
    protected override bool Validate()
    {
        return toggle.isOn;
    }
}
