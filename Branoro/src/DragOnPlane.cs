/*
 * Drags an object across a plane found by raycasting against dragPlaneLayer, keeping the point
 * where it was grabbed under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragOnPlane : MonoBehaviour, IDragHandler, IBeginDragHandler
{

    private Vector3 offset;

    private LayerMask dragPlaneLayer = 2;

    public void OnBeginDrag(PointerEventData eventData)
    {

        RaycastHit dragCast;

        var ray = eventData.enterEventCamera.ScreenPointToRay(eventData.position);
        // If the ray misses the plane, offset keeps its last value.
        if (Physics.Raycast(ray, out dragCast, Mathf.Infinity, dragPlaneLayer))
        {
            // The horizontal offset is measured from the UI raycast hit, and the vertical part is
            // replaced below by the height above the plane. An object 1 unit above a plane at y 0
            // therefore stays 1 unit above it.
            offset = transform.position - eventData.pointerCurrentRaycast.worldPosition;

            // Keep the offset vertical, in line with the drag plane.
            offset.y = transform.position.y - dragCast.point.y;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

        RaycastHit dragCast;

        var ray = eventData.enterEventCamera.ScreenPointToRay(eventData.position);
        if (Physics.Raycast(ray, out dragCast, Mathf.Infinity, dragPlaneLayer))
        {
            // When the ray misses the plane, the object does not move.
            transform.position = dragCast.point + offset;
        }
    }
}
