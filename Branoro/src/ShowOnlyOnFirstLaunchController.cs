/*
 * On each enable, activates or deactivates every listed object to match the first-launch flag.
 */
using SceneAgnostic;
using System.Collections.Generic;
using UnityEngine;

public class ShowOnlyOnFirstLaunchController : MonoBehaviour
{
	[SerializeField]
	BooleanVariable firstLaunchWorkflow;
	[SerializeField] List<GameObject> showOnlyWhenFirstLaunch = new List<GameObject>();

    void OnEnable()
    {
		showOnlyWhenFirstLaunch.ForEach(g => {
			g.SetActive(firstLaunchWorkflow);
		});
    }
}
