/*
 * Handles Back in the AR 3D selector. A menu that was opened directly closes its own toggle;
 * otherwise Back turns on the scene transition toggle.
 */
using SceneAgnostic;
using SuperToggles;
using UnityEngine;

public class Ar3DSelectorMenu : MonoBehaviour
{
    public BooleanVariable openedDirectly;
    public SuperToggable ownToggable;
    public SuperToggable sceneTransitionToggable;
    public void Back()
    {
        if (openedDirectly.Value)
        {
            ownToggable.IsOn =false;
        }
        else
        {
            sceneTransitionToggable.IsOn = true;
        }
        // Reset on every Back, so the next Back takes the transition path unless the flag is set
        // again.
        openedDirectly.Value = false;
    }
}
