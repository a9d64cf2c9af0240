// Stand-ins for the Java-style com.google.zxing port and the Unity build of ZXing.Net (written for this
// project): both hand the decoding to ZXing.Net.
using UnityEngine;
using ZXing.Common;

namespace com.google.zxing
{
    public class ReaderException : System.Exception
    {
        public ReaderException(string message) : base(message) { }
    }

    public class Result
    {
        public string Text { get; internal set; }
    }
}

namespace com.google.zxing.qrcode
{
    public class QRCodeReader
    {
        /// <summary>Decodes a grayscale frame; throws ReaderException when it holds no QR code.</summary>
        public Result decode(sbyte[] gray, int width, int height)
        {
            if (gray == null) throw new ReaderException("No image");
            var bytes = new byte[gray.Length];
            System.Buffer.BlockCopy(gray, 0, bytes, 0, gray.Length);
            var source = new ZXing.RGBLuminanceSource(bytes, width, height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
            var result = new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new HybridBinarizer(source)));
            if (result == null) throw new ReaderException("No QR code found");
            return new Result { Text = result.Text };
        }
    }
}

namespace ZXing
{
    public static class Color32BarcodeReader
    {
        /// <summary>The Unity build's Decode(Color32[], width, height): rows come bottom-up, as Unity gives them.</summary>
        public static Result Decode(this IBarcodeReader reader, Color32[] pixels, int width, int height)
        {
            var rgba = new byte[pixels.Length * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    rgba[i] = p.r; rgba[i + 1] = p.g; rgba[i + 2] = p.b; rgba[i + 3] = p.a;
                }
            return reader.Decode(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}
