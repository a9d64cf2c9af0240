using UnityEngine;

/// <summary>
/// Stretches along x so the rubber keeps reaching its reference point.
/// </summary>
public class ScalableRubber : MonoBehaviour
{
    [SerializeField]
    private Transform referense;

    /// <summary>
    /// Starts at 1 so Update never divides by zero if Init bails out early.
    /// </summary>
    private float defaultDistance = 1;

    private void Start()
    {
        InitWithPointReference();
    }


    private void Update()
    {
        float currentDistance = Vector3.Distance(transform.position, referense.position);

        // Example: rest length 0.5 and current distance 0.75 give x scale 1.5.
        transform.localScale = new Vector3(currentDistance / defaultDistance, 1, 1);
    }


    [ContextMenu("Init")]
    private void InitWithPointReference()
    {
        if (referense == null)
        {
            Debug.LogError("No reference");
            return;
        }

        // Scales reset first so the rest length and bounds are measured unscaled.
        transform.localScale = Vector3.one;

        // Requires at least one child; GetChild(0) throws otherwise.
        Transform center = transform.GetChild(0);

        center.localScale = Vector3.one;
        defaultDistance = Vector3.Distance(transform.position, referense.position);
        // Calculate the ball bounds size
        Bounds bounds = new Bounds();
        bounds.center = transform.position;
        foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>())
        {
            bounds.Encapsulate(childRenderer.bounds);
        }

        // The bounds are already in world space, with the transform's scale in them; the size x is
        // used as the child's rest width to fit its length to the rest distance.
        float restWidth = bounds.size.x;

        center.localScale = new Vector3(defaultDistance/restWidth, 1, 1);
    }
}
