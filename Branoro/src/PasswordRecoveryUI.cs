using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The submit button is enabled only while the first email is valid and the second matches it
/// exactly.
/// </summary>
public class PasswordRecoveryUI : MonoBehaviour
{
    [SerializeField]
    private InputField email1;
    [SerializeField]
    private InputField email2;
    [SerializeField]
    private Button btn;
    [Space]
    [SerializeField]
    private UserManager userManager;


    // Start is called before the first frame update
    void Start()
    {
        btn.onClick.AddListener(OnSubmit);
    }

    // Update is called once per frame
    void Update()
    {
        bool valid1 = RegistrationForm.VerifyEmailAddress(email1.text);
        btn.interactable = valid1 && email1.text == email2.text;
    }

    public void OnSubmit()
    {
        userManager.RequestPasswordReminder(email1.text);

    }
}
