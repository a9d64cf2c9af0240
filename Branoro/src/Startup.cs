/*
 * Raises the OnStartUp event once, from Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class Startup : MonoBehaviour {

	public UnityEvent OnStartUp;

    void Start() {
        if(OnStartUp!=null)
            OnStartUp.Invoke();
    }
}
