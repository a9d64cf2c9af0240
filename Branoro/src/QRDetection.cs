/*
 * Decodes QR codes from Vuforia camera frames both in Update and on a worker thread.
 * EnableQRDecoding grabs a frame, replaces any earlier worker and starts DecodeQR, which keeps
 * decoding the shared pixels buffer that Update refreshes each frame. Whichever side decodes first
 * stores lastResult and clears enablerFromOtherthread. Update sees the cleared flag and calls
 * StopQR, which aborts the worker, ends decoding and raises OnQrReady with the text.
 */
using System.Threading;
using UnityEngine;

public class QRDetection : MonoBehaviour
{
    public StringUnityEvent OnQrReady;

    public bool enabledDecoding = false;
    Thread qrThread;
    sbyte[] pixels;
    private int width, height;
    Object thisLock = new Object();
    /// <summary>
    /// Cleared by whichever side decodes a code; Update reads it as the signal to stop.
    /// </summary>
    bool enablerFromOtherthread = false;
    private string lastResult;
    private bool enabledOnce;

    [ContextMenu("Start Scanning()")]
    public void StartScanning()
    {
        EnableQRDecoding();
    }

    public void EnableQRDecoding()
    {
        // Ignores a start while a scan is running; StopQR and CancelQRREading reset the flag.
        if (enabledOnce)
        {
            return;
        }
        enabledOnce = true;
        GetCameraImage();
        if (qrThread != null)
        {
            qrThread.Abort();
        }
        // Set before the worker starts, so its loop does not end at once.
        enablerFromOtherthread = true;
        enabledDecoding = true;
        qrThread = new Thread(DecodeQR);
        qrThread.Start();
    }

    void Update()
    {
        if (enabledDecoding)
        {
            // The worker found a code since the last frame, so the scan finishes here on the main
            // thread.
            if (!enablerFromOtherthread)
            {
                StopQR();
                return;
            }



            GetCameraImage();
            if (pixels == null || pixels.Length == 0)
            {
                return;
            }

            try
            {
                lastResult = new com.google.zxing.qrcode.QRCodeReader().decode(pixels, width, height).Text;
                enablerFromOtherthread = false;
                StopQR();
            }
            catch (com.google.zxing.ReaderException ex)
            {
                Debug.Log(ex.Message);
            }


        }
    }

    [ContextMenu("StopQR()")]
    public void StopQR()
    {
        if (qrThread != null)
        {
            qrThread.Abort();
        }
        CancelQRREading();
        Debug.Log("QR: " + lastResult);
        if (OnQrReady != null)
            OnQrReady.Invoke(lastResult);
        enabledOnce = false;
    }


    public void CancelQRREading()
    {
        // Turning this off ends both the Update decoding and the worker's while loop.
        enabledDecoding = false;
        pixels = null;
        enabledOnce = false;

    }

    /// <summary>
    /// Ends the worker's loop, so it does not outlive the scanner.
    /// </summary>
    void OnDestroy()
    {
        CancelQRREading();
    }

    private void GetCameraImage()
    {
        Vuforia.CameraDevice.Instance.SetFrameFormat(Vuforia.Image.PIXEL_FORMAT.GRAYSCALE, true);
        Vuforia.Image image = Vuforia.CameraDevice.Instance.GetCameraImage(Vuforia.Image.PIXEL_FORMAT.GRAYSCALE);

		if (image != null) 
		{
            pixels = new sbyte[image.Pixels.Length];
            for (int i = 0; i < image.Pixels.Length; i++)
            {
                // The cast keeps the bit pattern, so byte 200 becomes -56.
                pixels[i] = (sbyte)image.Pixels[i];
            }
            width = image.Width;
            height = image.Height;
        }

 
    }

    private void DecodeQR()
    {
		// Reads enabledDecoding on each pass, so CancelQRREading ends the loop after the current
		// attempt.
		while (enabledDecoding) 
		{
            try
            {
                lock (thisLock)
                {

                    lastResult = new com.google.zxing.qrcode.QRCodeReader().decode(pixels, width, height).Text;
                    enablerFromOtherthread = false;
                }

            }
            catch
            {

            }
		}
    }
}
