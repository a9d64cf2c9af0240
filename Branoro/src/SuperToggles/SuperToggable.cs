using UnityEngine;

namespace SuperToggles
{
    /// <summary>
    /// A view that is turned on or off by showing or hiding its own object.
    /// </summary>
    public class SuperToggable : MonoBehaviour
    {
        public bool IsOn
        {
            get => gameObject.activeSelf;
            set => gameObject.SetActive(value);
        }
    }
}
