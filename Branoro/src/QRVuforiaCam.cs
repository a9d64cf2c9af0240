/*
 * Polls the Vuforia camera once a second, starting a second after StartScanning, and decodes a
 * grayscale frame with ZXing. The first decoded text stops the polling and is sent through
 * OnQrReady.
 */
using ZXing;
using System;
using Vuforia;
using UnityEngine;
using UnityEngine.Events;

public class QRVuforiaCam : MonoBehaviour
{
    public StringUnityEvent OnQrReady;

    [ContextMenu("StartScanning()")]
    public void StartScanning()
    {
        InvokeRepeating("ScanWithTimeInterval", 1f, 1f);
    }

    [ContextMenu("StopScanning()")]
    public void StopScanning()
    {
        CancelInvoke("ScanWithTimeInterval");
    }

    void ScanWithTimeInterval()
    {
        try
        {
            // decode the current frame

            BarcodeReader barcodeReader = new BarcodeReader();
            barcodeReader.AutoRotate = true;

            // enable getting the image
            CameraDevice.Instance.SetFrameFormat(Image.PIXEL_FORMAT.GRAYSCALE, true);

            // get the image from camera
            Image cameraImage = CameraDevice.Instance.GetCameraImage(Image.PIXEL_FORMAT.GRAYSCALE);
            // Pixels are read as 8-bit gray. A null image makes this line throw, and the catch
            // logs it so the next tick tries again.
            var result = barcodeReader.Decode(cameraImage.Pixels, cameraImage.Width, cameraImage.Height, RGBLuminanceSource.BitmapFormat.Gray8);

            if (result != null)
            {
                Debug.Log("DECODED TEXT FROM QR: " + result.Text);
                // Stopped before the event, so a listener that calls StartScanning again is not
                // cancelled.
                StopScanning();
                OnQrReady.Invoke(result.Text);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
    }
}
