/*
 * Checks the registration fields in a fixed order when SignIn is called, and invokes onFormValid
 * only if all of them pass. The first failure ends the check with a popup message, and for most
 * fields also with a red tint and a scroll back to the top. VerifyEmailAddress is shared with the
 * login and password recovery screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Branoro.Popups;

public class RegistrationForm : MonoBehaviour
{
    public InputField emailInput;
    public InputField passwordInput;
    public InputField passwordRepeatInput;
    public Dropdown countryDropdown;
    public InputField nameInput;
    public InputField surnameInput;
    public InputField companyNameInput;
    public InputField companyRoleInput;
    public PopupsManager popupsManager;
    public ScrollRect scrollRect;

    public UnityEvent onFormValid;


    public void SignIn()
    {
        // Every earlier red tint is cleared first, so only the current failure stays marked.
        foreach (InputFieldValidation iv in GetComponentsInChildren<InputFieldValidation>())
        {
            iv.ResetToNormal();
        }
        if (!VerifyEmailAddress(emailInput.text))
        {
            popupsManager.DisplayPopup("invalid email");
            emailInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            // 1 scrolls the view to its top.
            scrollRect.verticalNormalizedPosition = 1f;
            return;
        }
        // At least 3 characters are needed: "abc" passes, "ab" fails.
        if (passwordInput.text.Length < 3)
        {
            popupsManager.DisplayPopup("Password is too short");
            passwordInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            scrollRect.verticalNormalizedPosition = 1f;

            return;
        }
        // Compared exactly, so case and spaces count.
        if (passwordInput.text != passwordRepeatInput.text)
        {
            popupsManager.DisplayPopup("password confirm does not match");
            passwordRepeatInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            scrollRect.verticalNormalizedPosition = 1f;

            return;
        }
        if (nameInput.text.Length < 1)
        {
            popupsManager.DisplayPopup("name is too short");
            nameInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            scrollRect.verticalNormalizedPosition = 1f;

            return;
        }
        if (surnameInput.text.Length < 1)
        {
            popupsManager.DisplayPopup("surname is too short");
            surnameInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            return;
        }
        if (companyNameInput.text.Length < 1)
        {
            popupsManager.DisplayPopup("company name is too short");
            Debug.Log("company name is too short");
            return;
        }

        if (onFormValid != null)
            onFormValid.Invoke();
    }

    public static bool VerifyEmailAddress(string address)
    {
        if (address == null)
            return false;
        int at = address.IndexOf("@");
        if (at < 1 || address.EndsWith("@"))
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
