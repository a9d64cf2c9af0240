using System.Text;
using UnityEngine.Networking;

public static class WWWHelper
{
    /// <summary>
    /// A POST with the JSON as its body; the response is kept for reading when withDownloadHandler
    /// is true.
    /// </summary>
    public static UnityWebRequest JsonPost(string url, string json, bool withDownloadHandler)
    {
        UnityWebRequest www = new UnityWebRequest(url, "POST");
        www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
        if (withDownloadHandler)
            www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        return www;
    }
}
