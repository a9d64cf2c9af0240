/*
 * Links a machine to its augmentation and occlusion transforms. The properties format the
 * augmentation's position, scale and rendered size as text for the tweak panel. SendMarker posts
 * the JSON built by modelTransformSaver to apiUrl. It then shows a success or error message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

public class FieraMarkerExperience : MonoBehaviour
{
    public CydazoMachine machine;

    public Transform augmentation;

    public Transform occlusion;

    public string apiUrl;

    public ModelTransformSaver modelTransformSaver;
     
    public string AugmentationLocalPosition
    {
        get {

            if (augmentation == null)
                return "no augmentation";

            // Rounds to two decimals: 1.23456 → Round(123.456) = 123 → 1.23.
            return string.Format("({0},{1},{2})", 
                (Mathf.Round(augmentation.localPosition.x * 100)) / 100f,
                (Mathf.Round(augmentation.localPosition.y * 100)) / 100f,
                (Mathf.Round(augmentation.localPosition.z * 100))/100f);
        }
    }

    public string AugmentationBoundingBox
    {
        get
        {

            if (augmentation == null)
                return "no augmentation";

            // A new Bounds sits at the origin with zero size; moving its centre to the first
            // renderer keeps the origin from being included. With no renderers the result is
            // (0,0,0).
            Bounds bounds = new Bounds();

            Renderer[] renderers = augmentation.GetComponentsInChildren<Renderer>();

            if (renderers.Length > 0)
            {
                bounds.center = renderers[0].bounds.center;
                foreach (Renderer render in renderers)
                {
                    bounds.Encapsulate(render.bounds);
                }
            }
            return string.Format("({0},{1},{2})",
                 (Mathf.Round(bounds.size.x * 100)) / 100f,
                 (Mathf.Round(bounds.size.y * 100)) / 100f,
                 (Mathf.Round(bounds.size.z * 100)) / 100f);
        }
    }

    public string AugmentationLocalScale
    {
        get
        {

            if (augmentation == null)
                return "no augmentation";
            // Only x is shown, since the tweak panel scales all axes by the same amount.
            return ((Mathf.Round(augmentation.localScale.x * 100)) / 100f).ToString();
        }
    }

    public void SendMarker()
    {
        StartCoroutine(SendMarkerCoroutine());
    }

    IEnumerator SendMarkerCoroutine()
    {
        string jsonToSend = modelTransformSaver.JSON;

        Debug.Log("User credetnials: " + jsonToSend);

        // This constructor attaches no download handler, so the response body is not kept; only
        // status and error are used.
        UnityWebRequest www = new UnityWebRequest(apiUrl, "POST");
        byte[] bodyRaw = Encoding.UTF8.GetBytes(jsonToSend);
        www.uploadHandler = new UploadHandlerRaw(bodyRaw);
        www.SetRequestHeader("Content-Type", "application/json");

        yield return www.SendWebRequest();

        // Both transport failures and HTTP error codes go to the error message.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            MessagesManager.OpenMessage(new MessageBody() { title = "Error", message = www.error});
        }
        else
            MessagesManager.OpenMessage(new MessageBody() { title = "Success", message = "Marker " + name + " has been sent" });
        // Releases the request's native resources after either outcome.
        www.Dispose();
    }
}
