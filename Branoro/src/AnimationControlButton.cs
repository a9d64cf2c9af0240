/*
 * Pauses and resumes an Animator by toggling its enabled flag. It keeps the button image in step:
 * the pause sprite while the Animator runs, the play sprite while it is stopped.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AnimationControlButton : MonoBehaviour
{
    [SerializeField] private Image btnImage;
    [SerializeField] private Animator anim;

    [SerializeField] private Sprite playSprite;
    [SerializeField] private Sprite pauseSprite;

    private void Start()
    {
        // Matches the icon to whatever enabled state the Animator starts in.
        SetSprite();
    }

    public void PlayPauseAnimation()
    {
        anim.enabled = !anim.enabled;
        SetSprite();
    }

    private void SetSprite()
    {
        btnImage.sprite = anim.enabled ? pauseSprite : playSprite;
    }
}
