/*
 * Editor tool that moves b3 by the world offset from marker to reference.
 */
using UnityEngine;

public class MarkerOffsetShifter : MonoBehaviour
{
    public Transform reference;
    public Transform marker;
    public Transform b3;
    [ContextMenu ("ccc")]
    private void ShiftByMarkerOffset()
    {
        // Reference at (1,0,0) and marker at (0,0,0) move b3 by +1 on x.
        Vector3 relativeDistance = reference.position - marker.position;
        
        b3.position = b3.position +  relativeDistance;
    }
}
