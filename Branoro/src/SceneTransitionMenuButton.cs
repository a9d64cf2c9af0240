/*
 * Switches a menu button between an enabled and a disabled look. Enabled makes it interactable,
 * with a white icon and a black label at full opacity. Disabled blocks clicks and halves the alpha
 * of both.
 */
using SceneAgnostic;
using UnityEngine;
using UnityEngine.UI;
using Branoro.Popups;

public class SceneTransitionMenuButton : MonoBehaviour
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text label;
    [SerializeField]
    private Button btn;
    public string permissionLevel = "p";


    /// <summary>
    /// BtnOn and BtnOff can also be run from the inspector context menu.
    /// </summary>
    public void EnableButton(bool _enable)
    {
        if (_enable)
        {
            BtnOn();
        }
        else
        {
            BtnOff();
        }
    }

    [ContextMenu("Enable")]
    private void BtnOn()
    {
        btn.interactable = true;
        icon.color = new Color(1, 1, 1, 1f);
        label.color = new Color(0, 0, 0, 1f);
    }
    [ContextMenu("Disable")]
    private void BtnOff()
    {
        btn.interactable = false;
        icon.color = new Color(1, 1, 1, 0.5f);
        label.color = new Color(0, 0, 0, 0.5f);
    }
}
