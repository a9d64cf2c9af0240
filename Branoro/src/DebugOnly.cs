/*
 * On start, shows or hides the linked objects by the AppSettings debug flag, using its own object
 * when none are linked.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugOnly : MonoBehaviour
{
    [SerializeField]
    private AppSettings appSettings;
    [SerializeField]
    private List<GameObject> debugGameObject;

    private void Start()
    {
        if (debugGameObject.Count == 0)
        {
            //No game objects linked, adding self
            debugGameObject.Add(gameObject);
        }
        debugGameObject.ForEach(go => go.SetActive(appSettings.debugMode));
    }
}
