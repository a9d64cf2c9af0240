/*
 * Each frame, in edit mode too, sets the compass pose from distance. The sliders are spread evenly
 * about the origin. The laser box goes to the apex of an isosceles triangle whose legs are the
 * branch length. The branches are then turned toward it. The context menus measure branch length,
 * z offset, starting distance and centre from the current scene pose.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CompassTriangle : MonoBehaviour
{
    [SerializeField]
    private Transform leftSlider;
    [SerializeField]
    private Transform leftBranch;
    [SerializeField]
    private Transform rightSlider;
    [SerializeField]
    private Transform rightBranch;
    [SerializeField]
    private Transform laserBox;
    [Space]
    [SerializeField]
    private Transform branchConnectionPoint;

    [SerializeField]
    private Transform secondaryBranch;

    [SerializeField]
    private Transform secondaryBranchLookPoint;

    [Space]
    [SerializeField]
    private Transform leftRubber;
    [SerializeField]
    private Transform rubberRight;

    [SerializeField]
    private float rightRubberMin = 1.06f;
    [SerializeField]
    private float rightRubberMax = 1.06f;
    [SerializeField]
    private float leftRubberMin = 1.06f;
    [SerializeField]
    private float leftRubberMax = 1.06f;

    [SerializeField]
    [Range(0.24f, 0.52f)]
    private float distance = 0.30f;
    private float distanceMin = 0.24f;
    private float distanceMax = 0.52f;
    [SerializeField]
    private float branchLenght = 1.216f;
    [SerializeField]
    private float zOffset = 0.28348f;
    
    private void Update()
    {
        float halfDistance = distance / 2;

        leftSlider.localPosition = Vector3.left * halfDistance;
        rightSlider.localPosition = Vector3.right * halfDistance;

        // Pythagoras with legs of branchLenght and half the slider gap: 1.216 and 0.15 give
        // sqrt(1.478656 - 0.0225) ≈ 1.2067. halfDistance must not exceed branchLenght, or the root
        // is NaN.
        float zDiff = Mathf.Sqrt((branchLenght * branchLenght - halfDistance * halfDistance));
        // The box sits on local -z at that depth plus zOffset; its x and y stay as they were.
        laserBox.localPosition = new Vector3(laserBox.localPosition.x, laserBox.localPosition.y, -1 * (zDiff + zOffset));

        float angle = Mathf.Rad2Deg * Mathf.Cos(zDiff/branchLenght);

        leftBranch.LookAtOtherOnSameLevel(laserBox);
        rightBranch.LookAtOtherOnSameLevel(laserBox);
        if(secondaryBranch)
            secondaryBranch.LookAtOtherOnSameLevel(secondaryBranchLookPoint);
    }

    [ContextMenu("CalculateInitialDistance()")]
    private void CalculateInitialDistance()
    {
        distance = Vector3.Distance(leftSlider.position, rightSlider.position);
    }

    [ContextMenu("Calculate middle point")]
    private void CalculateMiddlePoint()
    {
        transform.position = Vector3.Lerp(leftSlider.position, rightSlider.position, 0.5f);
    }

    [ContextMenu("CalculateBranchLenght()")]
    private void CalculateBranchLenght()
    {
        // World distance from the left branch pivot to the point where the branches meet.
        branchLenght = Vector3.Distance(leftBranch.position, branchConnectionPoint.position);
    }

    [ContextMenu("CalculateZOffset()")]
    private void CalculateZOffset()
    {
        // Used as a positive extra depth, because Update negates zDiff + zOffset.
        zOffset = leftBranch.localPosition.z;
    }
}
