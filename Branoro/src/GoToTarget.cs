using UnityEngine;

/// <summary>
/// Has no behaviour; TTT only holds a reference to it.
/// </summary>
public class GoToTarget : MonoBehaviour
{
}
