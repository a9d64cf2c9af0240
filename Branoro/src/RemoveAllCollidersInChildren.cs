/*
 * Editor context-menu action that immediately destroys every collider on this object and its
 * active children.
 */
using UnityEngine;

public class RemoveAllCollidersInChildren : MonoBehaviour
{
    [ContextMenu("RemoveAllCollidersInChildren")]
    void RemoveAllColliders()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider col in colliders)
        {
            DestroyImmediate(col);
        }
    }
}
