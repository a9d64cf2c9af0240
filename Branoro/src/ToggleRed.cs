/*
 * Styles a Toggle as a switch. On moves the handle 28 units right and uses onColor; off puts the
 * handle at the local origin and uses offColor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleRed:MonoBehaviour
{
    [SerializeField] Image background;
    [SerializeField] Transform handle;

    [SerializeField] Color onColor= Color.red;
    [SerializeField] Color offColor = Color.grey;

    void Start()
    {
        var toggle = GetComponent<Toggle>();

        // Applies the current state first, because the listener only fires on later changes.
        SetUI(toggle.isOn);

        toggle.onValueChanged.AddListener(SetUI);
    }

    void SetUI(bool isOn)
    {
        if (isOn)
        {
            background.color = onColor;
            handle.localPosition = Vector3.right * 28;
        }
        else
        {
            background.color = offColor;
            handle.localPosition = Vector3.zero;
        }
    }
}
