/*
 * Fills the login fields from stored user vars and checks the email and the password length. On
 * success it writes the entered values back and raises onStartLogin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoginForm : MonoBehaviour
{
    public UnityEvent onStartLogin;
    public InputField emailInput;
    public InputField passwordInput;
    public Toggle remembermeToggle;
    public UserData userData;


    // Start is called before the first frame update
    void Start()
    {
        remembermeToggle.isOn = userData.UserVars.rememberme;
        emailInput.text = userData.UserVars.email;
        passwordInput.text = userData.UserVars.password;
    }

    public bool ValidateForm()
    {
        // Checking stops at the first failing check and tints only that field; the tint clears
        // when the field's text changes.
        if (!RegistrationForm.VerifyEmailAddress(emailInput.text))
        {
            Debug.Log("invalid email");
            emailInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            return false;
        }
        if (passwordInput.text.Length < 3)
        {
            Debug.Log("min 3 characters for password");
            passwordInput.GetOrAddComponent<InputFieldValidation>().Invalidate();
            return false;
        }
        return true;
    }

    public void Login()
    {
        if (ValidateForm())
        {
            // Values are stored only after validation passes, so a failed attempt leaves the saved
            // ones unchanged.
            userData.UserVars.rememberme.Value = remembermeToggle.isOn;
            userData.UserVars.email.Value = emailInput.text;
            userData.UserVars.password.Value = passwordInput.text;
            if (onStartLogin != null)
                onStartLogin.Invoke();
        }
    }
}
