/*
 * Shared asset holding the active marker experience; its auto-property is not serialized.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Cydazo/CurrentMarkerXP")]
public class CurrentMarkerXP : ScriptableObject
{  
    public FieraMarkerExperience CurrentXP
    {
        get;set;
    } 
}
