/*
 * At start, prefills the ID field from a stored value when one is set. It then shows either the
 * status view, switched to its running state, or the register view, depending on a registration
 * flag kept in player prefs.
 */
using SceneAgnostic;
using SuperToggles;
using UnityEngine;
using UnityEngine.UI;

public class OPS : MonoBehaviour
{
    public StringVariable callerScene, opsID;
    /// <summary>
    /// Depends only on whether the key exists, not on its stored value; setting false deletes the
    /// key.
    /// </summary>
    public bool RegisteredWorking
    {
        get
        {
            return PlayerPrefs.HasKey("opw_work");
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("opw_work", 1);
            else
                PlayerPrefs.DeleteKey("opw_work");
        }
    }

    [Space]
    public SuperToggable statusView;
    public SuperToggable registerView;

    [Space]
    public SuperToggableSwitcher statusSwitcher;

    [Header("UI")]
    public InputField idInput;

    void Start()
    {
        if(!string.IsNullOrEmpty(opsID.Value))
        {
            idInput.text = opsID.Value;
        }
        if (RegisteredWorking)
        {
            statusView.IsOn = true;
            statusSwitcher.Switch("OPS Running");
        }
        else
        {
            registerView.IsOn = true;
        }
    }

    public void ScanQR()
    {
        callerScene.Value = "OPS";
    }

}
