/*
 * Declares a ScriptableObject type with no fields or methods.
 */
using UnityEngine;

public class SceneTransitionData : ScriptableObject
{

}
