/*
 * Transform helpers for turning toward a target without tilting, and for applying a stored local
 * position, rotation and scale.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void LookAtOtherOnSameLevel(this Transform origin, Transform other)
    {
        // The target is moved to the origin's own height, so the transform turns only about the
        // vertical axis.
        origin.LookAt(new Vector3(other.position.x, origin.position.y, other.position.z));
    }
    public static void LookAtOtherOnSameLevel(this Transform origin, Vector3 other)
    {
        origin.LookAt(new Vector3(other.x, origin.position.y, other.z));
    }

    public static void SetTransform(this Transform transform, FreeTransformLocal local)
    {
        transform.localPosition = local.position;
        transform.localRotation = local.rotation;
        transform.localScale = local.scale;
    }
}
