/*
 * Declares a component whose Start and Update hooks are empty, so it adds no behaviour.
 */
using UnityEngine;

public class CopyCanvasElement : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
