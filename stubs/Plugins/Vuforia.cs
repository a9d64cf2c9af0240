// Stand-in for the Vuforia camera plug-in (written for this project): the camera image in grayscale.
using UnityEngine;

namespace Vuforia
{
    public class Image
    {
        public enum PIXEL_FORMAT { UNKNOWN_FORMAT, RGB565, RGB888, GRAYSCALE, RGBA8888 }
        public byte[] Pixels { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }

    public class CameraDevice
    {
        public static CameraDevice Instance { get; } = new CameraDevice();
        bool grayscale;

        public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
        {
            if (format == Image.PIXEL_FORMAT.GRAYSCALE) grayscale = enabled;
            return format == Image.PIXEL_FORMAT.GRAYSCALE;
        }

        /// <summary>The frame in front of the camera, or null before there is one or when the format is off.</summary>
        public Image GetCameraImage(Image.PIXEL_FORMAT format)
        {
            var frame = CameraFeed.Pixels;
            if (frame == null || !grayscale || format != Image.PIXEL_FORMAT.GRAYSCALE) return null;
            var gray = new byte[frame.Length];
            for (int i = 0; i < frame.Length; i++)
                gray[i] = (byte)((frame[i].r * 299 + frame[i].g * 587 + frame[i].b * 114) / 1000);
            return new Image { Pixels = gray, Width = CameraFeed.Width, Height = CameraFeed.Height };
        }
    }
}
