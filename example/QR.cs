using UnityEngine;
using ZXing;
using ZXing.Common;

namespace Example
{
    /// <summary>
    /// Puts a QR code made from the given text in front of the phone's camera.
    /// </summary>
    static class QR
    {
        public static void Show(string text)
        {
            var writer = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 240, Height = 240, Margin = 4 } };
            var image = writer.Write(text);
            var pixels = new Color32[image.Width * image.Height];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = new Color32(image.Pixels[i * 4 + 2], image.Pixels[i * 4 + 1], image.Pixels[i * 4], 255);
            CameraFeed.Show(pixels, image.Width, image.Height);
        }
    }
}
