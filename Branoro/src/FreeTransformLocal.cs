using UnityEngine;

/// <summary>
/// A transform's local values in a form JsonUtility can write and read.
/// </summary>
[System.Serializable]
public class FreeTransformLocal
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 scale;

    public static implicit operator FreeTransformLocal(Transform transform)
    {
        return new FreeTransformLocal
        {
            position = transform.localPosition,
            rotation = transform.localRotation,
            scale = transform.localScale
        };
    }
}
