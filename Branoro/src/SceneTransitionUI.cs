/*
 * Loads sceneName through the first SceneTransition found, with the ripple at the mouse position.
 */
using UnityEngine;

public class SceneTransitionUI : MonoBehaviour
{
    public string sceneName;
    public void StartTransition()
    {
        FindObjectOfType<SceneTransition>().LoadScene(sceneName);
    }
}
