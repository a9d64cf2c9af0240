/*
 * Shows a validator's result as the InputField tint, first when editing ends and then on every
 * change after that.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public abstract class InputFieldValidationBase : InputValidationBase
{
    protected InputField inputField;
    bool editValidationAddedOnce = false;
    private void Awake()
    {
        inputField = GetComponent<InputField>();
        inputField.onEndEdit.AddListener(ShowValid);
    }

  

    void ShowValid(string val)
    {
        // The flag keeps the change listener from being added again each time editing ends.
        if (!editValidationAddedOnce)
        {
            inputField.onValueChanged.AddListener(ShowValid);
            editValidationAddedOnce = true;
        }
        inputField.image.color = IsValid? Color.white : Color.red;
    }
}
