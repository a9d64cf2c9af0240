/*
 * Asset-based event that keeps its registered listeners in memory, not in the saved asset, and
 * calls each of them when Raise is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SceneAgnostic
{
    [CreateAssetMenu(fileName = "Project Event", menuName = "SceneAgnostic/Project Event")]
    public class ProjectEvent : ScriptableObject
    {
        private readonly List<ProjectEventListener> eventListeners =
            new List<ProjectEventListener>();

        public void Raise()
        {
            // Goes backwards so a listener that unregisters during its response does not make the
            // loop skip another one.
            for (int i = eventListeners.Count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised();
        }

        public void RegisterListener(ProjectEventListener listener)
        {
            // Duplicates are ignored, so a listener is called once per Raise.
            if (!eventListeners.Contains(listener))
                eventListeners.Add(listener);
        }

        public void UnregisterListener(ProjectEventListener listener)
        {
            if (eventListeners.Contains(listener))
                eventListeners.Remove(listener);
        }
    }
}
