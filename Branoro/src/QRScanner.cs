/*
 * Shows the device camera in a RawImage through a WebCamTexture and tries to decode a code with
 * ZXing once a second, starting one second after StartScanning. The first result is written to
 * resultText and ends scanning. StopScanning stops the camera and cancels the timer.
 */
using ZXing;
using System;
using UnityEngine;
using UnityEngine.UI;

public class QRScanner : MonoBehaviour
{
    public bool scanning = false;
    public RawImage camImage;
    public Text resultText;

    WebCamTexture camTexture;

    public void StartScanning()
    {
        camTexture = new WebCamTexture();
        // These sizes are only a request; the feed's real size can differ, and the resize in
        // ScanWithTimeInterval reads the real size.
        camTexture.requestedHeight = Screen.height;
        camTexture.requestedWidth = Screen.width;
        if (camTexture != null)
        {
            RectTransform rt = camImage.GetComponent<RectTransform>();
            Debug.Log(rt.sizeDelta);
            camImage.texture = camTexture;
            camImage.material.mainTexture = camTexture;
            camTexture.Play();
            scanning = true;
            InvokeRepeating("ScanWithTimeInterval", 1f, 1f);
        }
    }

    public void StopScanning()
    {
        if (camTexture != null)
        {
            camTexture.Stop();
        }
        scanning = false;
        // Cancels every pending repeat of the method, including extra ones from repeated
        // StartScanning calls.
        CancelInvoke("ScanWithTimeInterval");
    }

    void ScanWithTimeInterval()
    {
        try
        {
            // Keeps the width and sets the height to the camera aspect, once the feed has its real
            // size: e.g. width 400 with a 1280x720 feed gives 225.
            RectTransform rt = camImage.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, rt.sizeDelta.x * camTexture.height / camTexture.width);
            IBarcodeReader barCodeReader = new BarcodeReader();
            // decode the current frame
            var result = barCodeReader.Decode(camTexture.GetPixels32(), camTexture.width, camTexture.height);
            if (result != null)
            {
                Debug.Log("DECODED TEXT FROM QR: " + result.Text);
                resultText.text = result.Text;
                StopScanning();
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and the repeating call goes on, so the next tick tries
            // again.
            Debug.LogWarning(ex.Message);
        }
    }
}
