/*
 * Scene component that registers with its ProjectEvent while enabled and runs its Response
 * UnityEvent on each Raise. Event must be assigned before the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SceneAgnostic
{
    public class ProjectEventListener : MonoBehaviour
    {
        [Tooltip("Event to register with.")]
        public ProjectEvent Event;

        [Tooltip("Response to invoke when Event is raised.")] 
        public UnityEvent Response;

        private void OnEnable()
        {
            Event.RegisterListener(this);
        }

        private void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        public void OnEventRaised()
        {
            Response.Invoke();
        }
    }
}
