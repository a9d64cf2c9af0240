/*
 * Plays the ripple's enlarge animation at each click position. After one clip length it clears the
 * enlarge flag, then schedules another callback after a second clip length.
 */
using UnityEngine;

public class TestRipple : MonoBehaviour
{
    public Animator ripple;
    public AnimationClip enlargingAnimation;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ripple.transform.position = Input.mousePosition;

            ripple.SetBool("enlarge", true);

            FakeLoad();

            // Clicking again within one clip length queues extra callbacks, and each one clears
            // the flag.
            Invoke("OnAnimationFinished", enlargingAnimation.length);
        }
    }

    void FakeLoad()
    {
    }

    void AnimateBackwards()
    {
    }

    void OnAnimationFinished()
    {
        Debug.Log("Animation Finished");
        ripple.SetBool("enlarge", false);

        Invoke("OnDisappearAnimationFinished", enlargingAnimation.length);
    }

    void OnDisappearAnimationFinished()
    {
    }
}
