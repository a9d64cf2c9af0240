/*
 * Turns a part between two stored world rotations over a set number of frames. The two rotations
 * are captured in the editor from the current pose through the context menu. Animate starts a
 * coroutine that sets one slerped rotation per frame, snaps to the end pose and then calls the
 * callback. The sign of direction chooses forward or reverse.
 */
using System; 
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;

public class BendedPart : MonoBehaviour
{
    [SerializeField]
    private int animationFrames = 30;

    [SerializeField]
    private Quaternion initialRotation;
    [SerializeField]
    private Quaternion bendedRotation;
     
    [ContextMenu("Set Initial Rotation")]
    private void SetInitialRotation()
    {
        // These store world rotations, so Reset and the animation set transform.rotation, not the
        // local rotation.
        initialRotation = transform.rotation;
    }

    [ContextMenu("Set Bended Rotation")]
    private void SetBendedRotation()
    {
        bendedRotation = transform.rotation;
    }

    public void Animate(Action done, int direction = 1)
    {
         StartCoroutine(Animating(done, direction));
    }

    [ContextMenu("Reset to initial")]
    public void ResetToInitial()
    {
        transform.rotation = initialRotation;
    }
     

    [ContextMenu("Animate")]
    private void AnimateTest()
    { 
        StartCoroutine(Animating(() =>
        {
            Debug.Log("Test Finished");
        }));
    }

    [ContextMenu("Animate Reversed")] 
    private void AnimateTestReversed()
    {
        StartCoroutine(Animating(() =>
        {
            Debug.Log("Test Finished");
        }, -1));
    }

    /// <summary>
    /// Calls done once the final pose is set, in either direction.
    /// </summary>
    private IEnumerator Animating(Action done, int direction = 1)
    {
        // Mathf.Sign returns 1 for zero, so a direction of 0 animates forward.
        if (Mathf.Sign(direction) > 0)
        {
            //Forward animation
            for (int frame = 0; frame < animationFrames; frame++)
            {
                // Yielding first means the first pose appears one frame after Animate is called.
                yield return null;
                Debug.Log("Animating...");
                // With 30 frames, t runs 0, 1/30 … 29/30; the exact bended pose is set after the
                // loop.
                transform.rotation = Quaternion.Slerp(initialRotation, bendedRotation, (float)frame / animationFrames);
            }
            transform.rotation = bendedRotation;
            done();
        }
        else {

            //Backwards animation
            for (int frame = animationFrames; frame > 0; frame--)
            {
                yield return null;
                Debug.Log("Animating...");
                // Reverse runs t from 30/30 down to 1/30, then snaps to the initial rotation.
                transform.rotation = Quaternion.Slerp(initialRotation, bendedRotation, (float)frame / animationFrames);
            }
            transform.rotation = initialRotation;
            done();
        }
    }

}
