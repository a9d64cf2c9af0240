/*
 * Shows a scanner's camera texture in a RawImage with the camera's rotation and scale applied, and
 * resizes the rect so it keeps the camera's aspect at the current width.
 */
using UnityEngine;
using UnityEngine.UI;
using static BarcodeScanner.Scanner.WebCamera;

public class QRImage : MonoBehaviour
{
    public RawImage image;
    public RectTransform rectTransform;

    public void SetQRScanner(BarcodeScanner.Scanner.Scanner scanner)
    {
        image.transform.localEulerAngles = scanner.Camera.GetEulerAngles();
        image.transform.localScale = scanner.Camera.GetScale();
        image.texture = scanner.Camera.Texture;

        // Keeps the camera aspect at a fixed width; for example, width 600 with a 1280x720 feed
        // gives 600 × 720 / 1280 = 337.5.
        float height = (rectTransform.sizeDelta.x * scanner.Camera.Height) / scanner.Camera.Width;

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }

    public void ResetImage()
    {
        image.texture = null;
    }
}
