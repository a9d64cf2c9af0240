/*
 * Sets the button label to "Login" or "Logout" from the user manager's state, and on click closes
 * the main menu and switches the user canvas to the matching screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class UserButton : MonoBehaviour
{
    Button btn;
    public UserUIs userCanvasSwitcher;
    public MainMenu mainMenu;
    public UserManager userManager;

    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnButtonClick);
    }

    /// <summary>
    /// Uses the button found in Start, so it works only after Start has run.
    /// </summary>
    public void SetLoggedIn()
    {
        if (userManager.LoggedIn)
            btn.GetComponentInChildren<Text>().text = "Logout";
        else
            btn.GetComponentInChildren<Text>().text = "Login";
    }

    void OnButtonClick()
    {
        mainMenu.CloseMenu();
        if (userManager.LoggedIn)
        {
            userCanvasSwitcher.SwitchUI("Logout");
        }
        else
        {
            userCanvasSwitcher.SwitchUI("Login");
        }
    }
}
