using UnityEngine;
using ZXing;

namespace Example
{
    /// <summary>
    /// Puts a QR code made from the given text in front of the phone's camera, 6 pixels a module.
    /// </summary>
    static class QR
    {
        public static void Show(string text)
        {
            var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 0, 0);
            int scale = 6, size = matrix.Width * scale;
            var pixels = new Color32[size * size];
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    byte v = matrix[x / scale, y / scale] ? (byte)0 : (byte)255;
                    pixels[y * size + x] = new Color32(v, v, v, 255);
                }
            CameraFeed.Show(pixels, size, size);
        }
    }
}
