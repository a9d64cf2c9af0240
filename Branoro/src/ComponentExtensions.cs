/*
 * Returns the component's sibling of type T, and adds one to its GameObject only when none is
 * found.
 */
using UnityEngine;

public static class ComponentExtensions
{
    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        T existing = component.GetComponent<T>();
        return existing ? existing : component.gameObject.AddComponent<T>();
    }
}
