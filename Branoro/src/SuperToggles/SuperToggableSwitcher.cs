using UnityEngine;

namespace SuperToggles
{
    /// <summary>
    /// Turns on the child toggable with the given object name and turns the others off.
    /// </summary>
    public class SuperToggableSwitcher : MonoBehaviour
    {
        public void Switch(string toggableName)
        {
            foreach (var toggable in GetComponentsInChildren<SuperToggable>(true))
            {
                toggable.IsOn = toggable.name == toggableName;
            }
        }
    }
}
