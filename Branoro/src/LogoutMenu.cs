/*
 * Logs out or quits the app, first erasing all user data when the remove toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoutMenu : MonoBehaviour
{
    [SerializeField]
    private UserManager userManager;
    [SerializeField]
    private Toggle removeUserDataToggle;
    public void Logout()
    {
        ClearAll();
        userManager.Logout();
    }

    public void QuitApp()
    {
        ClearAll();
        Application.Quit();
    }

    private void ClearAll()
    {
        if (removeUserDataToggle.isOn)
        {
            userManager.ClearAllUserData();
        }
    }
}
