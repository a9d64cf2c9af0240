/*
 * Shows a scanner UI and decodes QR codes from Vuforia camera frames on the main thread.
 * OpenScanner shows the UI and calls EnableQRDecoding, which grabs a first frame and sets
 * enabledDecoding. Update then copies a new grayscale frame each frame and tries ZXing on it. A
 * decoded text goes to StopQR, which calls CancelQRREading to end decoding and hide the UI, then
 * reports the text through OnQrReady, the stored callback and the debug text. StringUnityEvent is
 * the string event type the QR classes share.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class qrCam : MonoBehaviour
{
    public StringUnityEvent OnQrReady;
    Thread qrThread;
    sbyte[] pixels;
    private int width, height;
    
    bool enabledDecoding = false;
    bool enablerFromOtherthread = false;
    Object thisLock = new Object();
    private string lastResult;
    private bool enabledOnce;
    
    [SerializeField] private Button scanAgainButton;

    [SerializeField] GameObject UI;

    [SerializeField] private bool debugOn;
    [SerializeField] private Text debugResultText;

    public void OpenScanner(bool startDecoding = true)
    {
        UI.SetActive(true);
        EnableQRDecoding();
    }

    /// <summary>
    /// Set only by the callback overload of OpenScanner and kept until that overload is called
    /// again, so later scans also report to it.
    /// </summary>
    System.Action<string> callback;
    
    public void OpenScanner(System.Action<string> _callback)
    {
        this.callback = _callback;
        UI.SetActive(true);
        EnableQRDecoding();
    }

    public void CloseScanner()
    {
        UI.SetActive(false);
    }

    void Awake()
    {
        if (OnQrReady == null) OnQrReady = new StringUnityEvent();
    }

    public void EnableQRDecoding()
    {
        // This runs even when a scan is already going and the call returns early.
        scanAgainButton.interactable = false;
        // Blocks a second start while a scan runs; CancelQRREading resets it.
        if (enabledOnce)
        {
            return;
        }
        enabledOnce = true;
        GetCameraImage();

        enablerFromOtherthread = true;
        enabledDecoding = true;
    }

    private void StopQR()
    {
        CancelQRREading();
        Debug.Log("QR: " + lastResult);
        if (OnQrReady != null)
            OnQrReady.Invoke(lastResult);
        callback?.Invoke(lastResult);

        debugResultText.text = lastResult;
        enabledOnce = false;
    }

    public void CancelQRREading()
    {
        enabledDecoding = false;
        pixels = null;
        scanAgainButton.interactable = true;
        enabledOnce = false;
        CloseScanner();
    }

    void OnDestroy()
    {
    }

    void Start()
    {
        scanAgainButton.interactable = true;
        debugResultText.gameObject.SetActive(debugOn);
        scanAgainButton.gameObject.SetActive(debugOn);
    }

    private void GetCameraImage()
    {
        Vuforia.CameraDevice.Instance.SetFrameFormat(Vuforia.Image.PIXEL_FORMAT.GRAYSCALE, true);
        Vuforia.Image image = Vuforia.CameraDevice.Instance.GetCameraImage(Vuforia.Image.PIXEL_FORMAT.GRAYSCALE);

        // When no frame is ready, pixels, width and height keep their last values, or pixels stays
        // null after a cancel.
        if (image != null)
        {
            // Copies the grayscale bytes as sbyte, the type this reader's decode takes; width and
            // height come from the same frame.
            pixels = new sbyte[image.Pixels.Length];
            for (int i = 0; i < image.Pixels.Length; i++)
            {
                // The cast keeps the bit pattern, so byte 200 becomes -56.
                pixels[i] = (sbyte) image.Pixels[i];
            }
            width = image.Width;
            height = image.Height;
        }
    }

    private void Update()
    {
        if (enabledDecoding)
        {
            GetCameraImage();
            // No frame has been copied yet, so this waits for the next Update.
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
                // A ReaderException means no code was found in this frame; decoding stays on and
                // the next frame is tried.
                Debug.Log(ex.Message);
            }
        }
    }

    private void DecodeQR()
    {
        // Decodes the shared pixel buffer under thisLock until enabledDecoding turns false. Any
        // exception is dropped and the loop tries again.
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

[System.Serializable]
public class StringUnityEvent : UnityEngine.Events.UnityEvent<string>
{
}
