/*
 * Asset holding the debug flag that DebugOnly reads.
 */
using UnityEngine;

public class AppSettings : ScriptableObject
{
    public bool debugMode = true;
}
