using UnityEngine;

/// <summary>
/// Has no behaviour; OrbitCamera only holds a reference to it.
/// </summary>
public class GoToTarget : MonoBehaviour
{
}
