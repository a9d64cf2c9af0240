// Stand-in for the Unity engine (written for this project, not Unity's code): plain physics with
// axis-aligned boxes, the camera, renderers, animators, audio and the device camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>An axis-aligned box around the transformed corners of its local box.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => Box.Around(transform, center, size);
    }

    static class Box
    {
        internal static Bounds Around(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
    }

    public class Collision { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Colliders() =>
            Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);

        /// <summary>The nearest box that the ray enters within maxDistance; a box around the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hit = default(RaycastHit);
            if (ray.direction == Vector3.zero) return false;
            float best = maxDistance;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var b = c.bounds;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near <= 0 || near > best) continue;
                best = near;
                hit = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c =>
            {
                var b = c.bounds;
                var closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
    }

    /// <summary>A perspective camera looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The ray starts at the camera's position, not on the near clip plane as in Unity. It
        /// spans the whole screen using the vertical field of view, with no camera viewport rect.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var dir = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var o) ? o : Vector2.zero;
    }

    /// <summary>Draws nothing; its bounds are those of a unit cube under its transform.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material ownMaterial;
        public Material material { get => ownMaterial ?? (ownMaterial = new Material()); set => ownMaterial = value; }
        public Bounds bounds => Box.Around(transform, Vector3.zero, Vector3.one);
    }

    public class MeshRenderer : Renderer { }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>Plays nothing: it keeps its parameters and records the state it was asked to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string playedState { get; private set; }
        public void SetBool(string parameter, bool value) => bools[parameter] = value;
        public bool GetBool(string parameter) => bools.TryGetValue(parameter, out var v) && v;
        public void Play(string stateName)
        {
            playedState = stateName;
            Console.WriteLine("animator " + name + " plays " + stateName);
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only prints a line, and no clip is played.
        /// </summary>
        public void Play() => Console.WriteLine("audio " + name + " plays");
    }

    /// <summary>What is in front of the phone's camera: the host puts a frame there (top row first).</summary>
    public static class CameraFeed
    {
        public static Color32[] Pixels { get; private set; }
        public static int Width { get; private set; }
        public static int Height { get; private set; }
        public static void Show(Color32[] pixels, int width, int height) { Pixels = pixels; Width = width; Height = height; }
        public static void Clear() { Pixels = null; Width = Height = 0; }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>
        /// The requested size is never read. The texture takes its size from the frame in
        /// CameraFeed while playing, and is otherwise 16 by 16.
        /// </summary>
        public int requestedWidth, requestedHeight;
        public bool isPlaying { get; private set; }
        bool HasFrame => isPlaying && CameraFeed.Pixels != null;
        public override int width => HasFrame ? CameraFeed.Width : 16;
        public override int height => HasFrame ? CameraFeed.Height : 16;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>The current frame with its rows bottom-up, as Unity gives them.</summary>
        public Color32[] GetPixels32()
        {
            if (!HasFrame) return new Color32[width * height];
            var result = new Color32[width * height];
            for (int y = 0; y < height; y++)
                Array.Copy(CameraFeed.Pixels, (height - 1 - y) * width, result, y * width, width);
            return result;
        }
    }
}
