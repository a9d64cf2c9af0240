/*
 * JSON shape pairing a marker id with a transform, built by ModelTransformSaver.
 */
using UnityEngine;

[System.Serializable]
public class ModelDataContract 
{
    public string marker_id;
    public FreeTransformLocal transform;
}
