/*
 * Places the two sliders each frame, in edit mode too, half the distance to each side of this
 * object's local origin. The context menu reads the current gap back into distance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CompassMachine : MonoBehaviour
{
    [SerializeField]
    [Range(1.1f,2.2f)]
    private float distance = 1.43f;
    [SerializeField]
    private Transform leftSlider;
    [SerializeField]
    private Transform rightSlider;

    private void Start()
    {
    }

    private void Update()
    {
        leftSlider.localPosition = Vector3.left * distance/2;
        rightSlider.localPosition = Vector3.right * distance/2;
    }


    [ContextMenu("sss")]
    private void CalculateDistance()
    {
        // Measured in world space, while Update sets local positions, so a scaled parent makes the
        // two differ.
        distance = Vector3.Distance(leftSlider.position, rightSlider.position);
    }
}
