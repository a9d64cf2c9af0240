/*
 * Enables the menu's module buttons according to the user's permission level. Each time the menu
 * is enabled it applies partial permission and subscribes to UserManager.StateChanged. A level of
 * "c" enables all modules, and any other level disables the modules whose own permissionLevel is
 * "c". SetPermission lets other code choose directly, and OpenMenu and CloseMenu swap the button
 * colors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private List<SceneTransitionMenuButton> appModules = new List<SceneTransitionMenuButton>();

    public Image menuButtonBackground, menuButton;

    private void OnEnable()
    {
        SetPartialPermission();
        // Unsubscribed in OnDisable, so a hidden menu ignores state changes and resets to partial
        // permission when shown again.
        UserManager.StateChanged += UserManager_StateChanged;
    }
    private void OnDisable()
    {
        UserManager.StateChanged -= UserManager_StateChanged;
    }

    private void UserManager_StateChanged(string permissionLevel)
    {
        if (permissionLevel == "c")
        {
            SetCompletePermission();
        }
        else
        {
            SetPartialPermission();
        }
    }


    public void SetPermission(bool complete)
    {
        if (complete)
        {
            SetCompletePermission();
        }
        else
        {
            SetPartialPermission();
        }
    }

    public void OpenMenu()
    {
        menuButton.color = Color.red;
        menuButtonBackground.color = Color.white;
    }

    public void CloseMenu()
    {
        menuButton.color = Color.white;
        menuButtonBackground.color = Color.red;
    }

    [ContextMenu("SetCompletePermission()")]
    private void SetCompletePermission()
    {
        Debug.Log("Setting complete permissions");
        appModules.ForEach(m => m.EnableButton(true));
    }

    [ContextMenu("SetPartialPermission()")]
    private void SetPartialPermission()
    {
        Debug.Log("Setting partial permissions");
        // Buttons marked "c" are disabled; all others are enabled.
        appModules.ForEach(m => m.EnableButton(m.permissionLevel != "c"));
    }
}
