// Stand-in for the BarcodeScanner plug-in (written for this project): a device camera over
// WebCamTexture and a scanner that decodes its current frame with ZXing.Net.
using System;
using UnityEngine;
using ZXing;

namespace BarcodeScanner.Scanner
{
    public class WebCamera
    {
        public WebCamTexture Texture { get; } = new WebCamTexture();
        public int Width => Texture.width;
        public int Height => Texture.height;
        public void Play() => Texture.Play();
        public void Stop() => Texture.Stop();
        public Vector3 GetEulerAngles() => Vector3.zero;
        public Vector3 GetScale() => Vector3.one;
    }

    public class Scanner
    {
        public WebCamera Camera { get; } = new WebCamera();
        public event EventHandler OnReady;
        readonly IBarcodeReader reader = new BarcodeReader();
        Action<string, string> callback;
        bool ready;

        /// <summary>The callback gets the code's format and text once a frame holds a code.</summary>
        public void Scan(Action<string, string> callback) => this.callback = callback;

        public void Stop() => callback = null;

        public void Update()
        {
            if (!Camera.Texture.isPlaying || CameraFeed.Pixels == null) return;
            if (!ready)
            {
                ready = true;
                OnReady?.Invoke(this, EventArgs.Empty);
            }
            if (callback == null) return;
            var result = reader.Decode(Camera.Texture.GetPixels32(), Camera.Width, Camera.Height);
            if (result != null) callback(result.BarcodeFormat.ToString(), result.Text);
        }

        public void Destroy()
        {
            callback = null;
            Camera.Stop();
        }
    }
}
