/*
 * Plays a ripple animation at a screen point while a scene loads in the background. The scene is
 * activated only after loading reaches 0.9 and one animation clip length has passed. The object
 * survives scene loads so it can finish the transition. When leaving the QRScan scene it first
 * stops the scanner and delays loading by 0.41 seconds so the camera release can complete.
 */
using SceneAgnostic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneIntegration {
}

public class SceneTransition : MonoBehaviour
{
    public UnityEvent OnSceneTransitionBegin;
    public Animator ripple;
    public AnimationClip enlargingAnimation;

    bool enlargingAnimationFinished = false;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }


    public void LoadScene(string sceneName, Vector3 ripplePos)
    {
        if (OnSceneTransitionBegin != null)
            OnSceneTransitionBegin.Invoke();

        // Reset here so each transition waits for its own animation.
        enlargingAnimationFinished = false;

        ripple.transform.position = ripplePos;
        ripple.SetBool("enlarge", true);
        Invoke("OnAnimationFinished", enlargingAnimation.length);

        // If no ScanQR is found, a warning is logged and loading starts without a delay.
        if (SceneManager.GetActiveScene().name == "QRScan")
        {
            ScanQR scan = FindObjectOfType<ScanQR>();
            if (scan == null)
            {
                Debug.LogWarning("Could not find ScanQR");
                StartCoroutine(LoadSceneAsync(sceneName));
            }
            else
            {
                scan.StopScanner();
                StartCoroutine(LoadSceneAsync(sceneName, 0.41f));
            }
        }
        else
        {
            StartCoroutine(LoadSceneAsync(sceneName));
        }
    }

    public void LoadScene(string sceneName)
    {
        LoadScene(sceneName, Input.mousePosition);
    }

    public void LoadScene(StringVariable sceneName)
    {
        LoadScene(sceneName.Value, Input.mousePosition);
    }

    IEnumerator LoadSceneAsync(string sceneName, float wait = 0)
    {
        WaitForEndOfFrame w = new WaitForEndOfFrame();
        if (wait > 0)
            yield return new WaitForSeconds(wait);

        AsyncOperation sceneLoading = SceneManager.LoadSceneAsync(sceneName);

        // While activation is held back, progress stops at 0.9, which is why the loop below waits
        // for 0.9 rather than 1.
        sceneLoading.allowSceneActivation = false;

        while (sceneLoading.progress < 0.9f)
        {
            
            yield return w;
        }

        while (!enlargingAnimationFinished)
        {
            yield return w;
        }
        sceneLoading.allowSceneActivation = true;
        ripple.SetBool("enlarge", false);
    }

    void OnAnimationFinished()
    {
        enlargingAnimationFinished = true;
    }
}
