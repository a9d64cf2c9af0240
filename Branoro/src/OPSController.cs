/*
 * Sends a scanned QR code, together with the stored user email and password, as a JSON POST, then
 * shows the UI with the code filled in. OnQrResult starts the send coroutine, and ScanAgain hides
 * the UI and restarts the scanner. The URL is switched to HTTPS before sending.
 */
using UnityEngine;
using UnityEngine.UI;
using Branoro.Popups;
using System.Collections;
using SceneAgnostic;
using UnityEngine.Networking;

public class OPSController : MonoBehaviour
{
    public GameObject UI;
    public InputField qrID;
    public StringVariable qrResult;
    public ScanQR scanQR;
    public PopupsManager popupsManager;
    public UserData userData;

    public string url = "https://gate.example/api/QRCode/SendQRCode";

    public void OnQrResult()
    {
        StartCoroutine(SendQR());
    }

    public void ScanAgain()
    {
        UI.SetActive(false);
        scanQR.InitScan();
    }

    IEnumerator SendQR()
    {
        Debug.Log(userData.UserVars.email);

        // JsonUtility serializes public fields by name, so ApiSend's field names become the JSON
        // keys.
        ApiSend jsonStruct = new ApiSend()
        {
            username = userData.UserVars.email.Value,
            password = userData.UserVars.password.Value,
            QRCode = qrResult.Value
        };

        string json = JsonUtility.ToJson(jsonStruct);
        UnityWebRequest www = WWWHelper.JsonPost(WithHttps(url), json, true);

        yield return www.SendWebRequest();
        Debug.Log(www.downloadHandler.text);
        // A reply that fails to parse is only logged; the code is still shown in the UI below.
        try
        {
            ApiResult result = JsonUtility.FromJson<ApiResult>(www.downloadHandler.text);
            if (result.Valid)
            {
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
        www.Dispose();
        
        qrID.text = qrResult.Value;
        UI.SetActive(true);
    }

    /// <summary>
    /// An http address becomes https. If it used the default port 80, setting Port to -1 drops the
    /// explicit port so the https default applies; a non-default port such as 8080 is kept.
    /// </summary>
    private static string WithHttps(string address)
    {
        var builder = new System.UriBuilder(address);
        if (builder.Scheme == System.Uri.UriSchemeHttp)
        {
            bool defaultPort = builder.Uri.IsDefaultPort;
            builder.Scheme = System.Uri.UriSchemeHttps;
            if (defaultPort)
                builder.Port = -1;
        }
        return builder.Uri.AbsoluteUri;
    }

    public struct ApiResult
    {
        public bool Valid;
        public object Error;
    }

    public struct ApiSend{
        public string username, password, QRCode;
    }

}
