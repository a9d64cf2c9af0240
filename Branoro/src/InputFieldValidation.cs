/*
 * Tints the sibling InputField red on Invalidate, and white again on ResetToNormal or on any text
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldValidation : MonoBehaviour
{
    private InputField field;
    InputField Field
    {
        get {
            if (field == null)
                field = GetComponent<InputField>();
            return field; }
    }

    private void Start()
    {
        Field.onValueChanged.AddListener((text) => {
            // Uses the backing field, which the Field read on the line above has already filled.
            field.image.color = Color.white;
            });
    }

    public void  ResetToNormal()
    {
        Field.image.color = Color.white;
    }

    public void Invalidate()
    {
        Field.image.color = Color.red;
    }
}
