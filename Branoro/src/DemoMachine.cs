/*
 * Public hooks that turn the Animator's play bool on or off and reveal the monitor button; nothing
 * here hides the button again.
 */
using UnityEngine;

public class DemoMachine : MonoBehaviour
{
    [SerializeField]
    GameObject monitorButton;

    [SerializeField]
    Animator animator;

    public void DisableCycling()
    {
        animator.SetBool("play", false);
    }

    public void ShowMonitorButton()
    {
        monitorButton.SetActive(true);
    }

    public void StartPlaying()
    {
        animator.SetBool("play", true);
    }
}
